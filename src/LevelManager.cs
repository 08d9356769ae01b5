using UnityEngine;

/// <summary>
/// Rule values of the Game scene that the level data does not carry, and the block types of the
/// board: the starting layout (with the fixed tutorial layouts), the refill after every pop and
/// the animal blocks. The static instance is set in Awake, because BlockManager.Start asks for
/// the first board.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager instance = null;

	/// <summary>
	/// An in-game tutorial overlay is running. Not the same flag as TutorialMenu._tutorial.
	/// </summary>
	public static bool _tutorial = false;
	/// <summary>
	/// The basic tutorial's board: short chains are refused and the start layout is fixed.
	/// </summary>
	public static bool _tutorialBlock = false;
	/// <summary>
	/// The animal-exit tutorial (TutorialFP) board. Used once by RequestStartBlock, then cleared.
	/// </summary>
	public static bool _tutorialBlockExit = false;

	public float hintTime = 5.0f;
	public float feverDelta = 5.0f;
	public float comboDelta = 2.0f;
	public float comboDeltaAdd = 0.1f;
	// At most 7: the basic tutorial's 7-block chain must leave a bomb.
	public int bombMake = 7;
	public float blockSelecterSize = 0.05f;
	public int blockCherryBonus = 4;
	public float rainbowChangeSpeed = 10.0f;
	public float gameEndTime_ItemSecond_Nor = 10.0f;
	public float gameEndTime_ItemSecond_Pre = 13.0f;

	// Kill count for which the boss-key roll was last made, so each kill rolls once.
	int _bossKeyRollKill = 0;

	// Basic tutorial (Tutorial.cs): a 3-chain of blockA, then a 7-chain of blockB that ends in a
	// bomb. Cells are {x, y}.
	static readonly int[,] _tutorialBasicA = new int[,] { {0,4}, {1,4}, {2,5} };
	static readonly int[,] _tutorialBasicB = new int[,] { {2,3}, {3,3}, {4,4}, {5,4}, {6,5}, {6,4}, {6,3} };

	// Animal-exit tutorial (TutorialFP.cs): the rabbit at (3,5) drops one step with each of the
	// three chains until it leaves at the bottom.
	static readonly int[,] _tutorialExitA = new int[,] { {3,2}, {3,3}, {3,4} };
	static readonly int[,] _tutorialExitB = new int[,] { {1,2}, {2,2}, {3,1} };
	static readonly int[,] _tutorialExitC = new int[,] { {2,0}, {3,0}, {4,1} };

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Same rule as NormalGameVerifier: n * n * pangScore, times 1.5 for 6 to 8 blocks and 2 for 9
	/// or more.
	/// </summary>
	public int GetPangScore(int in_pangNum)
	{
		float bonus = 1f;
		if (in_pangNum >= 6 && in_pangNum <= 8) {
			bonus = Global.pangScoreScale1;
		} else if (in_pangNum >= 9) {
			bonus = Global.pangScoreScale2;
		}
		return (int)(in_pangNum * in_pangNum * Global.pangScore * bonus);
	}

	/// <summary>
	/// Fills every cell of BlockManager._blockType ([row, column]) for the first board.
	/// </summary>
	public void RequestStartBlock()
	{
		bool basic = _tutorial && _tutorialBlock;
		bool exit = _tutorial && _tutorialBlockExit;
		// TutorialFP sets the flag again when it ends; only the game it runs in uses it.
		_tutorialBlockExit = false;

		for (int y = 0; y < Global._blockHeightCount; ++y) {
			for (int x = 0; x < Global._blockWidthCount; ++x) {
				if (basic) {
					BlockManager._blockType[y, x] = (BlockType)Random.Range((int)BlockType.blockC, (int)BlockType.blockE + 1);
				} else if (exit) {
					BlockManager._blockType[y, x] = (BlockType)Random.Range((int)BlockType.blockD, (int)BlockType.blockE + 1);
				} else {
					BlockManager._blockType[y, x] = GetRandomColor();
				}
			}
		}

		if (basic) {
			SetPreset(_tutorialBasicA, BlockType.blockA);
			SetPreset(_tutorialBasicB, BlockType.blockB);
		} else if (exit) {
			SetPreset(_tutorialExitA, BlockType.blockA);
			SetPreset(_tutorialExitB, BlockType.blockB);
			SetPreset(_tutorialExitC, BlockType.blockC);
			BlockManager._blockType[5, 3] = BlockType.blockRabbit1;
		} else if (Global._itemAddRainbow && !Global.IsBonusStage() && !Global.IsCreditStage()) {
			// The rainbow item starts the game with two rainbow blocks.
			for (int i = 0; i < 2; ++i) {
				int x = Random.Range(0, Global._blockWidthCount);
				int y = Random.Range(0, Global._blockHeightCount);
				BlockManager._blockType[y, x] = Global._specialDoubleRainbow ? BlockType.blockRainbowDouble : BlockType.blockRainbow;
			}
		}
		// The first animal's block drops in once play has begun (the exit tutorial lays its own);
		// each attack then asks for the next one (AnimalManager.RemoveIcon).
		if (!exit) BlockManager.instance.requestAnimalBlock = true;
	}

	void SetPreset(int[,] cells, BlockType type)
	{
		for (int i = 0; i < cells.GetLength(0); ++i) {
			BlockManager._blockType[cells[i, 1], cells[i, 0]] = type;
		}
	}

	/// <summary>
	/// After a pop BlockManager has shifted the column types down; every cell left at none gets a
	/// new type here. At most one boss key is placed per boss kill, by the bossKeyMake chance.
	/// </summary>
	public void RequestBlock()
	{
		bool makeKey = false;
		if (!Global.IsBossStage() && !Global.IsBonusStage() && !Global.IsCreditStage() &&
		    !_tutorial && Global._bossKillCount > _bossKeyRollKill) {
			_bossKeyRollKill = Global._bossKillCount;
			int index = Mathf.Min(Global._bossKillCount, Global.bossKeyMake.Length) - 1;
			int chance = Global.bossKeyMake[index];
			makeKey = !BlockManager.instance.getBossKey && chance > 0 && Random.Range(0, 100) < chance;
		}

		for (int y = 0; y < Global._blockHeightCount; ++y) {
			for (int x = 0; x < Global._blockWidthCount; ++x) {
				if (BlockManager._blockType[y, x] != BlockType.none) continue;

				if (makeKey) {
					makeKey = false;
					BlockManager._blockType[y, x] = BlockType.blockKeyBoss;
					BlockManager.instance.HelpKey();
				} else if (Global._ed > 0 && !_tutorial && Random.Range(0, 100) == 0) {
					// Event ball while the ball event runs.
					BlockManager._blockType[y, x] = BlockType.blockBall;
				} else {
					BlockManager._blockType[y, x] = GetRandomColor();
				}
			}
		}
	}

	/// <summary>
	/// Five colours, or four with the colour-removal item and in the credit stage.
	/// </summary>
	BlockType GetRandomColor()
	{
		if (Global._itemRemoveColor || Global.IsCreditStage()) {
			return (BlockType)Random.Range((int)BlockType.blockA, (int)BlockType.blockD + 1);
		}
		return (BlockType)Random.Range((int)BlockType.blockA, (int)BlockType.blockE + 1);
	}

	/// <summary>
	/// Animal block for the call queue: one of the player's slot animals, the boss ally, or on a
	/// boss stage one of the support picks. none when there is nothing to call.
	/// </summary>
	public BlockType GetRandomAnimal()
	{
		System.Collections.Generic.List<BlockType> list = new System.Collections.Generic.List<BlockType>();
		foreach (AnimalSlotData data in Global.instance._animalSlotData) {
			if (data._index >= 0) {
				list.Add(Global.instance._animalLevelData[data._index]._type);
			}
		}
		if (Global.bossSlot > 0 && Global.bossSlot <= Global._bossCount) {
			list.Add(BlockType.eMonsterFriend);
		}
		if (Global.IsBossStage()) {
			for (int i = 0; i < PopupSupport.selectId.Length; ++i) {
				if (PopupSupport.selectId[i] >= 0) {
					list.Add(Global.instance._animalLevelData[PopupSupport.selectId[i]]._type);
				}
			}
		}
		if (list.Count == 0) {
			return BlockType.none;
		}
		return list[Random.Range(0, list.Count)];
	}
}
