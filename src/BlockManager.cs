/*
 * Runs a board of blocks laid out in staggered columns. It builds the board in Start, grows a drag
 * chain from touch input, resolves the finished chain and runs the special-block effects. A touch
 * moves through StartBlockSelect, DragBlockSelect and then EndBlockSelect or CancleBlockSelect. A
 * resolved chain sets block states to popped, updates the combo and score, and ends in
 * BlockUpdata. BlockUpdata compacts each column, refills freed blocks from the static _blockType
 * table and schedules a deferred recount of poppable groups, which the hint code reads. State is
 * shared through the static tables, many Global fields, the canSelectBlock gate that the bomb,
 * rainbow, lucky, fever and paint effects clear while they run, and per-block State, Type and
 * search flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Diagnostics;

public class BlockManager : MonoBehaviour
{
    /// <summary>
    /// Input gate read by StartBlockSelect, DragBlockSelect and EndBlockSelect. Effect coroutines
    /// clear it and set it back before their final board update. The star and fever timers in
    /// Update only count down while it is true.
    /// </summary>
    private static bool _canSelectBlock = false;
    /// <summary>
    /// Number of distinct poppable groups found by the last UpdataCanPangCount, where each rainbow
    /// or bomb block counts as its own group. GetHintNew offers no hint while this is zero.
    /// </summary>
    private int _canPangCount = 0;
    /// <summary>
    /// Total number of blocks in those groups. For example, one group of 4 plus one bomb gives 5.
    /// </summary>
    private int _canPangAllBlockCount;
    /// <summary>
    /// Frame countdown that defers the group recount. BlockUpdata sets it to 2; Update then
    /// decrements it and runs UpdataCanPangCount when it reaches 1, so the recount lands on the
    /// next play frame. While it is non-zero, GetHintNew treats the flags as stale and shows
    /// nothing.
    /// </summary>
    private int _call_UpdataCanPangCount = 0;
    public static BlockManager instance = null;
    /// <summary>
    /// Board-wide type table indexed [row, column], the reverse of _blockList's [column][row].
    /// BlockUpdata writes current types into it after compaction and later refills blocks of type
    /// none from it. Being static, it outlives this component, which is why Awake clears it.
    /// </summary>
    public static BlockType[,] _blockType = new BlockType[Global._blockHeightCount, Global._blockWidthCount];
    /// <summary>
    /// Per-cell attribute tables with the same [row, column] indexing, reset to eNone in Awake.
    /// </summary>
    public static BlockAttribute1[,] _blockAttr1 = new BlockAttribute1[Global._blockHeightCount, Global._blockWidthCount];
    public static BlockAttribute2[,] _blockAttr2 = new BlockAttribute2[Global._blockHeightCount, Global._blockWidthCount];
    /// <summary>
    /// One list per column, where list position is the row: index 0 is the lowest and
    /// CloseBlock.eUp moves to the next index. BlockUpdata moves popped blocks to the end of their
    /// column list and rewrites _indexY so that _indexY keeps matching list position.
    /// </summary>
    private List<Block>[] _blockList = new List<Block>[Global._blockWidthCount];
    /// <summary>
    /// The chain being dragged, in selection order. Entry 0 fixes the type later blocks must match,
    /// and the last entry is the block a new one must be adjacent to.
    /// </summary>
    private List<Block> _selectBlocks = new List<Block>();
    /// <summary>
    /// Connector line objects drawn between chained blocks. They are destroyed whenever the chain
    /// ends or is cancelled.
    /// </summary>
    private List<GameObject> _blockConnect = new List<GameObject>();
    /// <summary>
    /// Six combo lamps: the scene's _blockCombo plus five clones made in Start. ScoreUpdata lights
    /// at most six of them, because reaching a seventh step starts fever before the lamps are lit.
    /// </summary>
    private UITexture[] _blockComboList = new UITexture[6];
    public Block _objBlock;
    public UISprite _objBlockConnect;
    public BlockBack _objBlockBack;
    public UITexture _blockBackGround;
    public UITexture _blockCombo;
    public UIPanel _panelBlock;
    public UIPanel _panelGame;
    public Camera _blockCamera;
    public EffectAttack _objEffectAttackNormal;
    public EffectAttack _objEffectAttackStar;
    public EffectLuckyAttack _objLuckyEffect;
    public EffectSprite _objEffectPangNormal;
    public GameObject _objEffectPangKey;
    public GameObject _objEffectEventBall;
    public GameObject _objThunderboltPang;
    public GameObject _objRewardCherry;
    public GameObject _objRewardKey;
    public GameObject _objRewardAnimalTicket;
    public GameObject _objRewardGem;
    public GameObject _objBlockStone;
    public BlockAnimalIcon _objBlockAnimalIcon;
    public ItemCherry _objItemCherry;
    public ItemItem _objItemRdTime;
    public ItemItem _objItemRdCherry;
    public ItemItem _objItemRdGem;
    public ItemItem _objItemRdKey;
    public ItemItem _objItemRdAnimalTicket;
    public GameObject _objLuckyBlock;
    public Rainbow _objRainbow;
    public GameObject _objExitBlockGuide;
    public GameObject _objIceBreakEffect;
    /// <summary>
    /// Every block exactly once, in an order shuffled in Start. The random pickers below start at a
    /// random index here and walk forward, wrapping around to 0.
    /// </summary>
    private Block[] _randomBlocks = null;
    private bool _requestAnimalBlock = false;
    /// <summary>
    /// Countdown that gates animal insertion in BlockUpdata. It only runs down while
    /// requestAnimalBlock is set and selection is allowed. After an animal is placed it resets to 3
    /// seconds, or 1 on boss stages.
    /// </summary>
    private float _timerAnimalAdd = 1f;
    /// <summary>
    /// Seconds until the next spin item may appear. It is set in Start and after each paint item,
    /// counted down in Update and tested in BlockUpdata.
    /// </summary>
    private float timeSpinItem = 0f;
    /// <summary>
    /// Paint spin items still to spawn: 2 when that spin item is active, otherwise 0.
    /// </summary>
    private int makeSpinItem_paint = 0;
    private bool makeSpinItem_star = false;
    private bool makeSpinItem_bluetime = false;
    /// <summary>
    /// Queue of selection sounds. Update plays the head of the queue at most once per 0.07 seconds
    /// of Global._deltaTimeNoScale, so a fast drag spreads its sounds out instead of stacking them
    /// in one frame.
    /// </summary>
    [NonSerialized]
    public List<AudioClip> _selectBlockAudio = new List<AudioClip>();
    private float _selectBlockAudioTimer = 0f;
    public GameObject _objIceBlock;
    [NonSerialized]
    public Texture textureThrow = null;
    /// <summary>
    /// Blocks currently marked as the hint. Update calls HintHide on whatever this list holds, so
    /// it must still hold the shown blocks when the hint is hidden.
    /// </summary>
    private List<Block> _hintBlock = new List<Block>();
    /// <summary>
    /// Scratch list shared by GetHint and UpdataCanPangCount; each clears it before use.
    /// </summary>
    private List<Block> tempHintList = new List<Block>();
    /// <summary>
    /// Popped blocks gathered during a BlockUpdata pass in which a rainbow is due. One of them is
    /// picked at random to become the rainbow.
    /// </summary>
    private List<Block> _tempBlock = new List<Block>();
    /// <summary>
    /// Armed by SetTimeBonusItem. BlockUpdata consumes one flag per call once the remaining time
    /// drops under 30, 20 and 10 seconds.
    /// </summary>
    private bool makeTimeBonusItem0 = false;
    private bool makeTimeBonusItem1 = false;
    private bool makeTimeBonusItem2 = false;
    public AudioSource bgmStarMode;
    public AudioClip audio_ItemSelect;
    public AudioClip audio_ItemPaint;
    public AudioClip audio_ItemStar;
    private bool _getBossKey = false;
    public Thunderbolt _objThunderbolt;
    /// <summary>
    /// One walker per direction for CoBombBlock. Its length of 6 must be at least CloseBlock.eNum,
    /// since the walker loop indexes it by direction.
    /// </summary>
    private Block[] _bombList = new Block[6];
    public static bool canSelectBlock
    {
        get
        {
            return _canSelectBlock;
        }
        set
        {
            _canSelectBlock = value;
        }
    }
    public List<Block>[] blockList
    {
        get
        {
            return _blockList;
        }
    }
    public int canPangCount
    {
        get
        {
            return _canPangCount;
        }
        set
        {
            _canPangCount = value;
        }
    }
    public int canPangAllBlockCount
    {
        get
        {
            return _canPangAllBlockCount;
        }
        set
        {
            _canPangAllBlockCount = value;
        }
    }
    public int call_UpdataCanPangCount
    {
        get
        {
            return _call_UpdataCanPangCount;
        }
        set
        {
            _call_UpdataCanPangCount = value;
        }
    }
    public List<Block> selectBlocks
    {
        get
        {
            return _selectBlocks;
        }
    }
    public Block[] randomBlocks
    {
        get
        {
            return _randomBlocks;
        }
    }
    public bool requestAnimalBlock
    {
        get
        {
            return _requestAnimalBlock;
        }
        set
        {
            _requestAnimalBlock = value;
        }
    }
    public bool getBossKey
    {
        get
        {
            return _getBossKey;
        }
        set
        {
            _getBossKey = value;
        }
    }
    private bool _isTimesUp = false;
    public bool isTimesUp
    {
        get
        {
            return _isTimesUp;
        }
        set
        {
            _isTimesUp = value;
        }
    }
    //범위 적으로 터트린 블록의 수
    private int _totalPangCount = 0;
    public int totalPangCount
    {
        get
        {
            return _totalPangCount;
        }
    }
    //지금까지 발생시킨 폭탄블록의 수
    private int _superBombCreatedCount = 0;
    public int superBombCreatedCount
    {
        get
        {
            return _superBombCreatedCount;
        }
    }

    /// <summary>
    /// Minimum chain length EndBlockSelect accepts. The chain block at index pangRule - 1 is the
    /// one AttackEnemy fires from, and chain blocks beyond pangRule pop with a delay.
    /// </summary>
    public static int pangRule = 3;
    // Reset properties in order to register a new play record for the next play.
    public void Reset()
    {
        getBossKey = false;
        _totalPangCount = 0;
        _superBombCreatedCount = 0;
    }

    /// <summary>
    /// Publishes the singleton and resets the static tables. Static fields keep their values from
    /// the previous scene, because loading a new scene does not reset them.
    /// </summary>
    private void Awake()
    {
        instance = this;
        for (int i = 0; i < Global._blockHeightCount; ++i)
        {
            for (int j = 0; j < Global._blockWidthCount; ++j)
            {
                _blockType[i, j] = BlockType.none;
                _blockAttr1[i, j] = BlockAttribute1.eNone;
                _blockAttr2[i, j] = BlockAttribute2.eNone;
            }
        }
    }

    private float _makeStartX = 0f;
    /// <summary>
    /// Static, so the count of stages until lucky blocks are armed again carries across scene
    /// loads. A value of -1 means no count has been rolled yet.
    /// </summary>
    private static int luckyMakeStageCount = -1;
    /// <summary>
    /// Lucky-block plan for this stage: luckyMakeNum is how many lucky blocks may still be granted,
    /// luckyMakeMakeTime is the remaining-time threshold below which chaining can earn one, and
    /// luckyMakeBlockCount is how many chain steps are still needed before the next one.
    /// </summary>
    private int luckyMakeNum = 0;
    private float luckyMakeMakeTime = 0f;
    private int luckyMakeBlockCount = 0;
    private RaycastHit _lastHitBlock;
    private float _hintTimer = 0f;
    private bool _hintShow = false;
    [NonSerialized]
    public float _daltaBlockReposition;

    // Use this for initialization
    private void Start()
    {
        // Clears the static lucky-block reference left from an earlier scene before any chain can
        // test it.
        Block._objLucky = null;
        LevelManager.instance.RequestStartBlock();
        // Random is seeded from Global.GetTime so each run gets a different board and rolls.
        UnityEngine.Random.seed = Global.GetTime();

        ////////////////////////////////////////////////////////////////////
        // Load a different asset depending on whether the game is in boss stage.
        ////////////////////////////////////////////////////////////////////
        if (Global.IsBossStage())
        {
            // On boss stages, the thrown texture is loaded by boss level formatted as three digits
            // (level 7 gives ".../m007"). This component's own audio clip is also swapped, and
            // StartFever plays that clip as fever music.
            this.textureThrow = Resources.Load("Texture/ThrowShop/m" + string.Format("{0:D3}", Global.bossBlockLevel)) as Texture;
            this.audio.clip = Resources.Load("Audio/feverBgmBoss") as AudioClip;
        }
        else
        {
            this.textureThrow = Resources.Load("Texture/Throw/" + string.Format("{0:D3}", Global._userUpgrade)) as Texture;
        }

        // Half the board width, used to centre the columns on x = 0. With 7 columns and an offset
        // of 100 this gives 300, placing the columns at -300, -200, and so on up to 300.
        this._makeStartX = (Global._blockWidthCount - 1) * 0.5f * Global._blockOffsetX;
        int _totalCount = 0;
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            float plusX = 0f;
			// Even columns start half a vertical offset higher than odd ones, which staggers the
			// columns.
			if (x % 2 == 0)
			{
				plusX = Global._blockOffsetY * 0.5f;
			}
            this._blockList[x] = new List<Block>();
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                GameObject _temp = NGUITools.AddChild(this._panelBlock.gameObject, this._objBlock.gameObject);
                Block block = _temp.GetComponent<Block>();
                block.Create(y, x);
                this._blockList[x].Add(block);
                // Blocks are created above the visible rows, at row heightCount + y + 0.5. With a
                // height of 6, block y = 0 starts 6.5 offsets above _blockStartY plus the column
                // shift. BlockStart then calls Reposition on every block.
                float height = Global._blockStartY + Global._blockOffsetY * (Global._blockHeightCount + y + 0.5f) + plusX;
                _temp.transform.localPosition = new Vector3(-_makeStartX + Global._blockOffsetX * x, height, -3f);
                // Remembers the column's x so block code can return to it.
                block._firstPosX = -_makeStartX + Global._blockOffsetX * x;
                _totalCount++;
            }
        }
        this._randomBlocks = new Block[_totalCount];
        for (int x = 0; x < _totalCount; ++x)
        {
            this.randomBlocks[x] = null;
        }
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                // Shuffle: each block rolls a random slot and probes forward, wrapping around, to
                // the next empty slot, so every block lands in exactly one slot. For example, with
                // 4 slots where 2 and 3 are taken, a roll of 2 probes to 3 and then wraps to 0.
                int startIndex = UnityEngine.Random.Range(0, _totalCount);
                for (int i = 0; i < _totalCount; ++i)
                {
                    if (this.randomBlocks[startIndex] == null)
                    {
                        this.randomBlocks[startIndex] = this._blockList[x][y];
                        break;
                    }
                    startIndex++;
                    if (startIndex >= _totalCount)
                    {
                        startIndex = 0;
                    }
                }
            }
        }
        // Widgets are gathered after the blocks exist so that SetColor tints them too. Anything
        // added to the panel later is not in the list.
        MakeWidgetList(this._panelBlock.gameObject);
        // Computes the initial groups so hints work before the first pop.
        UpdataCanPangCount();
        this._blockComboList[0] = this._blockCombo;
        // The extra lamps are copies of the first, stacked upward one block offset apart with the
        // same scale.
        for (int i = 1; i < this._blockComboList.Length; ++i)
        {
            GameObject _temp = Instantiate(this._blockCombo.gameObject) as GameObject;
            _temp.transform.parent = this._blockCombo.transform.parent;
            _temp.transform.localPosition = this._blockCombo.transform.localPosition + Vector3.up * Global._blockOffsetY * i;
            _temp.transform.localScale = this._blockCombo.transform.localScale;
            this._blockComboList[i] = _temp.GetComponent<UITexture>();
        }
        // Bonus stages keep the lamps visible and pulsing (see Update). Elsewhere they stay hidden
        // until a combo lights them.
        if (Global.IsBonusStage())
        {
        }
        else
        {
            for (int i = 0; i < this._blockComboList.Length; ++i)
            {
                this._blockComboList[i].gameObject.SetActive(false);
            }
        }

        UnityEngine.Random.seed = Global.GetTime();
        // The first stage since launch rolls a starting count in [0, _luckBlockMakeMax).
        if (luckyMakeStageCount == -1)
        {
            luckyMakeStageCount = UnityEngine.Random.Range(0, Global._luckBlockMakeMax);
        }
        //임의의 텀으로 랜덤블록 나오도록 하기
        if (!Global.IsBonusStage() && !Global.IsCreditStage() && Global._level >= 5)
        {
            // On an eligible stage (not bonus or credit, level 5 or above), the count is rerolled
            // and lucky blocks are armed when it reaches zero. Lower levels use ranges shifted
            // down. With min 5 and max 9, level 20 and above rolls 5–8, levels below 20 roll 4–7
            // and levels below 10 roll 3–6, because the integer Range excludes its maximum.
            if (luckyMakeStageCount <= 0)
            {
                luckyMakeStageCount = UnityEngine.Random.Range(Global._luckBlockMakeMin, Global._luckBlockMakeMax);
                if (Global._level < 10)
                {
                    luckyMakeStageCount = UnityEngine.Random.Range(Global._luckBlockMakeMin - 2, Global._luckBlockMakeMax - 2);
                }
                else if (Global._level < 20)
                {
                    luckyMakeStageCount = UnityEngine.Random.Range(Global._luckBlockMakeMin - 1, Global._luckBlockMakeMax - 1);
                }
                // Grants one lucky block, or two on a one-in-three roll. The chain-step target
                // truncates a float roll in 4–10, so it is mostly 4–9. The time gate is 20–30
                // seconds of remaining time.
                luckyMakeNum = 1;
                if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    luckyMakeNum = 2;
                }
                luckyMakeBlockCount = (int)UnityEngine.Random.Range(4f, 10f);
                luckyMakeMakeTime = UnityEngine.Random.Range(20f, 30f);
            }
            else
            {
                luckyMakeStageCount--;
            }
        }
        //스핀 아이템 개수 정하기
        makeSpinItem_paint = 0;
        makeSpinItem_star = false;
        makeSpinItem_bluetime = false;
        // Only one spin item kind is prepared, tested in the order paint, star, blueberry. Paint
        // gets two spawns and the others one. The first spawn becomes possible after a random
        // 10–20, 10–30 or 10–15 seconds of play.
        if (Global._itemSpin_paint)
        {
            timeSpinItem = UnityEngine.Random.Range(10f, 20f);
            makeSpinItem_paint = 2;
        }
        else if (Global._itemSpin_star)
        {
            timeSpinItem = UnityEngine.Random.Range(10f, 30f);
            makeSpinItem_star = true;
        }
        else if (Global._itemSpin_blueberry)
        {
            timeSpinItem = UnityEngine.Random.Range(10f, 15f);
            makeSpinItem_bluetime = true;
        }

        ////////////////////////////////////////////////////////////////////////////////
        // 럭키 블록이 나오지 않도록 강제한다.
        if (Global._luckBlockMakeMin <= 0)
        {
            luckyMakeNum = 0;
            luckyMakeMakeTime = 0f;
            luckyMakeBlockCount = 0;
        }
    }
    /// <summary>
    /// Calls Reposition on every block with a value that rises 0.12 per row, so row 0 gets 1.0 and
    /// row 5 gets 1.6, staggering the rows at the start.
    /// </summary>
    public void BlockStart()
    {
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                this._blockList[x][y].Reposition(1f + y * 0.12f);
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
        // 연타가 안되고 넘어가는 경우가 가끔 있어서 Pause시 연타 중지
        if (pause)
        {
            CancleBlockSelect();
        }
    }

    /// <summary>
    /// Only applies on bonus stages with 10 seconds or less left. It turns on the blueberry event,
    /// which DragBlockSelect combines with _checkItemBlueBerry. While _isBonusBlueBerrySnd is still
    /// false, it also raises the game music pitch to 1.2 and plays the start sound, then sets the
    /// flag so this happens only once.
    /// </summary>
    private void EnableBlueberry()
    {
        if (Global.IsBonusStage() && Global._leftGameTime <= 10f)
        {
            Global._gameEventBlueberry = true;
            if (Global._isBonusBlueBerrySnd == false)
            {
                GameManager.instance.audio.pitch = 1.2f;

                Global.AudioPlay(Global.instance._audioBlueberryStart);
                Global._isBonusBlueBerrySnd = true;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // The sound queue drains before the tutorial check, so queued sounds still play during
        // tutorials.
        this._selectBlockAudioTimer -= Global._deltaTimeNoScale;
        if (this._selectBlockAudioTimer <= 0f && this._selectBlockAudio.Count > 0)
        {
            this._selectBlockAudioTimer = 0.07f;
            Global.AudioPlay(this._selectBlockAudio[0]);
            this._selectBlockAudio.RemoveAt(0);
        }
        if (LevelManager._tutorial == true)
        {
            return;
        }
        if (GameManager.instance.State == GameState.ePlay)
        {
            // Counts down for the whole play state; BlockUpdata only acts on it after a pop.
            this.timeSpinItem -= Global._deltaTime;
            //Star모드 인 경우
            if (Global._starMode == true)
            {
                // Star and fever timers only advance while selection is allowed, so time spent in
                // bomb, rainbow or lucky animations does not shorten them.
                if (BlockManager.canSelectBlock == true)
                {
                    Global._starModeTimer -= Global._deltaTime;
                }
                for (int i = 0; i < this._blockComboList.Length; ++i)
                {
                    // Star lamps flicker, each with a phase offset taken from its index.
                    this._blockComboList[i].color = new Color(1f, 1f, 1f, Mathf.Cos((i + Time.time) * 10f) * 0.5f + 0.5f);
                }
                if (Global._starModeTimer <= 0f)
                {
                    this.EndStarMode();
                }
            }

            //피버타임인 경우
            if (Global._fever == true)
            {
                if (BlockManager.canSelectBlock == true)
                {
                    Global._feverTimer -= Global._deltaTime;
                }
                float _a = Mathf.Abs(Mathf.Cos(Time.time * 7f));
                for (int i = 0; i < this._blockComboList.Length; ++i)
                {
                    this._blockComboList[i].color = new Color(1f, 1f, 1f, _a);
                }
                if (Global._feverTimer <= 0f)
                {
                    this.EndFever();
                }
            }
            else if (Global._comboCount >= 1 && Global._comboTimer < 0f)
            {
                // Outside fever, a combo whose timer has gone negative drops both counters and
                // hides the lamps.
                Global._comboCount = 0;
                Global._feverCount = 0;
                for (int i = 0; i < this._blockComboList.Length; ++i)
                {
                    this._blockComboList[i].gameObject.SetActive(false);
                }
            }
            else if (Global.IsBonusStage())
            {
                float _a = Mathf.Abs(Mathf.Cos(Time.time * 4f));
                for (int i = 0; i < this._blockComboList.Length; ++i)
                {
                    this._blockComboList[i].color = new Color(1f, 1f, 1f, _a);
                }
            }

            
            // With the value 2 that BlockUpdata sets, the first check lowers it to 1 and the
            // second runs the recount in the same frame. A larger value waits one extra frame per
            // extra step.
            if (this.call_UpdataCanPangCount != 0)
            {
                this.call_UpdataCanPangCount--;
            }
            if (this.call_UpdataCanPangCount == 1)
            {
                this.call_UpdataCanPangCount = 0;
                this.UpdataCanPangCount();
            }
            if (BlockManager.canSelectBlock == true && this.requestAnimalBlock == true)
            {
                this._timerAnimalAdd -= Global._deltaTime;
            }

            // The hint timer only grows while no touch is active, and StartBlockSelect and
            // EndBlockSelect reset it. Once it passes LevelManager.hintTime, the hint is computed
            // once and shown. When the timer falls back below that time, the same blocks are
            // hidden.
            if (Global._touching == false)
            {
                this._hintTimer += Global._deltaTime;
            }
            if (this._hintTimer >= LevelManager.instance.hintTime)
            {
                if (this._hintShow == false)
                {
                    this._hintShow = true;
                    if (this.GetHintNew() == true)
                    {
                        foreach (Block it in this._hintBlock)
                        {
                            it.HintShow();
                        }
                    }
                }
                if (this._hintShow == true)
                {
                }
            }
            else
            {
                if (this._hintShow == true)
                {
                    foreach (Block it in this._hintBlock)
                    {
                        it.HintHide();
                    }
                    this._hintShow = false;
                }
            }
        }
    }
    //맵 블록 전체를 보여주기
    public void ShowAllBlocks()
    {
        // randomBlocks holds every block once, so this loop covers the whole board.
        for(int i = 0; i < randomBlocks.Length; ++i)
        {
            randomBlocks[i]._spriteBody.enabled = true;
        }
    }
    //맵 블록 전체를 숨기기
    public void HideAllBlocks()
    {
        for (int i = 0; i < randomBlocks.Length; ++i)
        {
            randomBlocks[i]._spriteBody.enabled = false;
        }
    }
    /// <summary>
    /// Tints every widget collected by MakeWidgetList. The effect coroutines use it to dim the
    /// board to 0.7 or 0.4 grey and then restore white.
    /// </summary>
    public void SetColor(Color in_color)
    {
        foreach (UIWidget it in this._listWidget)
        {
            it.color = in_color;
        }
    }
    private List<UIWidget> _listWidget = new List<UIWidget>();
    /// <summary>
    /// Depth-first walk of the hierarchy, adding each UIWidget it finds. It is called once from
    /// Start, so the list reflects the panel as it was then.
    /// </summary>
    public void MakeWidgetList(GameObject in_obj)
    {
        UIWidget _temp = in_obj.GetComponent<UIWidget>();
        if (_temp != null)
        {
            this._listWidget.Add(_temp);
        }
        for (int i = 0; i < in_obj.transform.childCount; ++i)
        {
            this.MakeWidgetList(in_obj.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Moves the block to the rainbow bar's world position, keeping its own z, before
    /// RepositionRainbow, so the block travels back from the bar. It also empties the rainbow
    /// meter.
    /// </summary>
    public void MakeRainbow(Block in_block)
    {
        Vector3 targetPos = UIManager.instance.RainbowBar.transform.position;
        targetPos.z = in_block._transform.position.z;
        in_block._transform.position = targetPos;
        in_block.Type = BlockType.blockRainbow;
        Global.AudioPlay(Global.instance._audioBlockRainbowGet);
        in_block.RepositionRainbow();
        Global._rainbowPoint = 0;
    }
    /// <summary>
    /// Picks a random eligible block (idle, with a type between none and blockRewardCherry in enum
    /// order) and turns it into a bomb that starts from a fixed local position. The probe looks at
    /// up to Length + 1 slots, so the start slot is seen twice before giving up. If no block
    /// qualifies, nothing changes.
    /// </summary>
    public void MakeBomb()
    {
        int _checkCount = this.randomBlocks.Length;
        int _indexStart = UnityEngine.Random.Range(0, this.randomBlocks.Length);
        while (true)
        {
            if (this.randomBlocks[_indexStart].Type > BlockType.none && this.randomBlocks[_indexStart].Type < BlockType.blockRewardCherry && this.randomBlocks[_indexStart].State == BlockState.eIdle)
            {
                Vector3 targetPos = this.randomBlocks[_indexStart]._transform.localPosition;
                targetPos.x = 93f;
                targetPos.y = 757f;
                this.randomBlocks[_indexStart].Type = BlockType.blockBomb;
                Global.AudioPlay(Global.instance._audioBlockRainbowGet);
                this.randomBlocks[_indexStart]._transform.localPosition = targetPos;
                this.randomBlocks[_indexStart].RepositionRainbow();
                break;
            }
            _indexStart++;
            if (_indexStart >= this.randomBlocks.Length)
            {
                _indexStart = 0;
            }
            _checkCount--;
            if (_checkCount < 0)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Same pick and starting position as MakeBomb, but creates a thunder block and plays no sound.
    /// </summary>
    public void MakeThunder()
    {
        int _checkCount = this.randomBlocks.Length;
        int _indexStart = UnityEngine.Random.Range(0, this.randomBlocks.Length);
        while (true)
        {
            if (this.randomBlocks[_indexStart].Type > BlockType.none && this.randomBlocks[_indexStart].Type < BlockType.blockRewardCherry && this.randomBlocks[_indexStart].State == BlockState.eIdle)
            {
                Vector3 targetPos = this.randomBlocks[_indexStart]._transform.localPosition;
                targetPos.x = 93f;
                targetPos.y = 757f;
                this.randomBlocks[_indexStart].Type = BlockType.blockThunder;
                this.randomBlocks[_indexStart]._transform.localPosition = targetPos;
                this.randomBlocks[_indexStart].RepositionRainbow();
                break;
            }
            _indexStart++;
            if (_indexStart >= this.randomBlocks.Length)
            {
                _indexStart = 0;
            }
            _checkCount--;
            if (_checkCount < 0)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Rewards only for animal call counts 2, 4 and 6. Count 2 gives a cherry; count 4 gives a
    /// cherry, key or animal ticket with equal chance; count 6 adds a gem as a fourth option. With
    /// one second or less left, no block is changed.
    /// </summary>
    public void MakeRewardItem()
    {
        BlockType type = BlockType.none;
        if (Global._callAnimalCount == 2 ||
            Global._callAnimalCount == 4 ||
            Global._callAnimalCount == 6)
        {
            if (Global._callAnimalCount == 2)
            {
                type = BlockType.blockRewardCherry;
            }
            else if (Global._callAnimalCount == 4)
            {
                int _temp = UnityEngine.Random.Range(0, 3);
                if (_temp == 0)
                {
                    type = BlockType.blockRewardCherry;
                }
                else if (_temp == 1)
                {
                    type = BlockType.blockRewardKey;
                }
                else if (_temp == 2)
                {
                    type = BlockType.blockRewardAnimalTicket;
                }
            }
            else if (Global._callAnimalCount == 6)
            {
                int _temp = UnityEngine.Random.Range(0, 4);
                if (_temp == 0)
                {
                    type = BlockType.blockRewardCherry;
                }
                else if (_temp == 1)
                {
                    type = BlockType.blockRewardKey;
                }
                else if (_temp == 2)
                {
                    type = BlockType.blockRewardAnimalTicket;
                }
                else if (_temp == 3)
                {
                    type = BlockType.blockRewardGem;
                }
            }

            if (Global._leftGameTime > 1f)
            {
                int _checkCount = this.randomBlocks.Length;
                int _indexStart = UnityEngine.Random.Range(0, this.randomBlocks.Length);
                while (true)
                {
                    if (this.randomBlocks[_indexStart].Type > BlockType.none && this.randomBlocks[_indexStart].Type < BlockType.blockRewardCherry && this.randomBlocks[_indexStart].State == BlockState.eIdle)
                    {
                        Vector3 targetPos = this.randomBlocks[_indexStart]._transform.localPosition;
                        targetPos.x = 93f;
                        targetPos.y = 757f;
                        MyDebugLogger.Log(type);
                        this.randomBlocks[_indexStart].Type = type;
                        this.randomBlocks[_indexStart]._transform.localPosition = targetPos;
                        this.randomBlocks[_indexStart].RepositionRainbow();
                        break;
                    }
                    _indexStart++;
                    if (_indexStart >= this.randomBlocks.Length)
                    {
                        _indexStart = 0;
                    }
                    _checkCount--;
                    if (_checkCount < 0)
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the animal property to a special block type and starts the repeating generator with a
    /// 30-second interval. For any other value it logs an error naming this method, and the
    /// generator is started all the same.
    /// </summary>
    public void StartGeneratingItemEvery30Sec(AnimalProperty in_type)
    {
        BlockType type = BlockType.none;
        if (in_type == AnimalProperty.BOMB)
        {
            type = BlockType.blockBomb;
        }
        else if (in_type == AnimalProperty.RAINBOW)
        {
            type = BlockType.blockRainbow;
        }
        else if (in_type == AnimalProperty.DRAINBOW)
        {
            type = BlockType.blockRainbowDouble;
        }
        else if (in_type == AnimalProperty.SUPERBOMB)
        {
            type = BlockType.blockBombSuper;
        }
        else
        {
            MyDebugLogger.LogError("BlockManager::" + new 
                System.Diagnostics.StackFrame(0, true).GetMethod().Name 
                + " - Unexpected AnimalPropertyType : " + in_type);
        }

        StartCoroutine(GenerateItemEvery30Sec(type, 30f));
    }

    /// <summary>
    /// Converts one random block right away. On top of the MakeBomb rules, it skips thunder, boss
    /// key and ball blocks. For a property not listed, the type is left as it was, but the sound
    /// and the move to the fixed start position still happen.
    /// </summary>
    public void MakeItemByAnimal(AnimalProperty in_type)
    {
        int _checkCount = this.randomBlocks.Length;
        int _indexStart = UnityEngine.Random.Range(0, this.randomBlocks.Length);
        while (true)
        {
            if (this.randomBlocks[_indexStart].Type > BlockType.none &&
                this.randomBlocks[_indexStart].Type < BlockType.blockRewardCherry &&
                this.randomBlocks[_indexStart].State == BlockState.eIdle &&
                this.randomBlocks[_indexStart].Type != BlockType.blockThunder &&
                this.randomBlocks[_indexStart].Type != BlockType.blockKeyBoss &&
                this.randomBlocks[_indexStart].Type != BlockType.blockBall)
            {
                Vector3 targetPos = this.randomBlocks[_indexStart]._transform.localPosition;
                targetPos.x = 93f;
                targetPos.y = 757f;

                if (in_type == AnimalProperty.BOMB)
                {
                    this.randomBlocks[_indexStart].Type = BlockType.blockBomb;
                }
                else if (in_type == AnimalProperty.RAINBOW)
                {
                    this.randomBlocks[_indexStart].Type = BlockType.blockRainbow;
                }
                else if (in_type == AnimalProperty.DRAINBOW)
                {
                    this.randomBlocks[_indexStart].Type = BlockType.blockRainbowDouble;
                }
                else if (in_type == AnimalProperty.SUPERBOMB)
                {
                    this.randomBlocks[_indexStart].Type = BlockType.blockBombSuper;
                }
                Global.AudioPlay(Global.instance._audioBlockRainbowGet);
                this.randomBlocks[_indexStart]._transform.localPosition = targetPos;
                this.randomBlocks[_indexStart].RepositionRainbow();
                break;
            }
            _indexStart++;
            if (_indexStart >= this.randomBlocks.Length)
            {
                _indexStart = 0;
            }
            _checkCount--;
            if (_checkCount < 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Converts one block immediately and then again after every interval, with no end of its own.
    /// It stops only through StopGeneratingItem, or when its object is deactivated or destroyed.
    /// </summary>
    private IEnumerator GenerateItemEvery30Sec(BlockType blockType, float interval)
    {
        while (true)
        {
            int _checkCount = this.randomBlocks.Length;
            int _indexStart = UnityEngine.Random.Range(0, this.randomBlocks.Length);

            while (true)
            {
                if (this.randomBlocks[_indexStart].Type > BlockType.none &&
                    this.randomBlocks[_indexStart].Type < BlockType.blockRewardCherry &&
                    this.randomBlocks[_indexStart].State == BlockState.eIdle &&
                    this.randomBlocks[_indexStart].Type != BlockType.blockThunder &&
                    this.randomBlocks[_indexStart].Type != BlockType.blockKeyBoss &&
                    this.randomBlocks[_indexStart].Type != BlockType.blockBall)
                {
                    Vector3 targetPos = this.randomBlocks[_indexStart]._transform.localPosition;
                    targetPos.x = 93f;
                    targetPos.y = 757f;
                    {
                        this.randomBlocks[_indexStart].Type = blockType;
                    }

                    Global.AudioPlay(Global.instance._audioBlockRainbowGet);
                    this.randomBlocks[_indexStart]._transform.localPosition = targetPos;
                    this.randomBlocks[_indexStart].RepositionRainbow();
                    break;
                }
                _indexStart++;
                if (_indexStart >= this.randomBlocks.Length)
                {
                    _indexStart = 0;
                }
                _checkCount--;
                if (_checkCount < 0)
                {
                    break;
                }
            }

            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// Attaches a time item worth `time` to a random eligible block that has no item yet, via
    /// SetItemTimeByAnimal. The block's type is left unchanged.
    /// </summary>
    public void MakeTime(float time)
    {
        int _checkCount = this.randomBlocks.Length;
        int _indexStart = UnityEngine.Random.Range(0, this.randomBlocks.Length);
        while (true)
        {
            if (this.randomBlocks[_indexStart].Type > BlockType.none &&
                this.randomBlocks[_indexStart].Type < BlockType.blockRewardCherry &&
                this.randomBlocks[_indexStart].Type != BlockType.blockThunder &&
                this.randomBlocks[_indexStart].Type != BlockType.blockKeyBoss &&
                this.randomBlocks[_indexStart].Type != BlockType.blockBall &&
                this.randomBlocks[_indexStart].State == BlockState.eIdle &&
                this.randomBlocks[_indexStart].itemItem == null)
            {
                Global.AudioPlay(Global.instance._audioBlockRainbowGet);
                this.randomBlocks[_indexStart].SetItemTimeByAnimal(time);
                break;
            }
            _indexStart++;
            if (_indexStart >= this.randomBlocks.Length)
            {
                _indexStart = 0;
            }
            _checkCount--;
            if (_checkCount < 0)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Start of a drag. The selection and hint timer are reset even when input is blocked. Special
    /// blocks are only switched into their action state here and never join a chain. Stone blocks
    /// and blocks above eAnimalStart ignore the touch. Any other idle block becomes entry 0 and
    /// fixes the chain type.
    /// </summary>
    public void StartBlockSelect(Block in_block)
    {
        this._hintTimer = 0f;
        this.selectBlocks.Clear();
        if (BlockManager.canSelectBlock == false)
        {
            return;
        }
        if (in_block.Type == BlockType.blockBomb)
        {
            in_block.State = BlockState.eBomb;
        }
        else if (in_block.Type == BlockType.blockThunder)
        {
            in_block.State = BlockState.eThunder;
        }
        else if (in_block.Type == BlockType.blockBombSuper)
        {
            in_block.State = BlockState.eBombSuper;
        }
        else if (in_block.Type == BlockType.itemPaint)
        {
            in_block.State = BlockState.ePaint;
        }
        else if (in_block.Type == BlockType.itemBlueberry)
        {
            in_block.State = BlockState.eBlueberry;
        }
        else if (in_block.Type == BlockType.itemStar)
        {
            in_block.State = BlockState.eStarMode;
        }
        else if (in_block.Type == BlockType.blockRainbow || in_block.Type == BlockType.blockRainbowDouble)
        {
            in_block.State = BlockState.eRainbow;
        }
        else if (in_block.Type == BlockType.blockStone)
        {
        }
        else if (in_block.Type > BlockType.eAnimalStart)
        {
        }
        else
        {
            if (in_block.State == BlockState.eIdle)
            {
                this.selectBlocks.Add(in_block);
                in_block.State = BlockState.eSelected;
            }
        }
    }
    /// <summary>
    /// Starts after a random column, and within each column after a random row, because each index
    /// is advanced before its first use. It sets the first idle ordinary block found to in_type and
    /// returns. Each loop allows one step more than its count, so some cells can be seen twice. If
    /// none qualifies, nothing changes.
    /// </summary>
    public void SetTypeRandomBlock(BlockType in_type)
    {
        int _startX = UnityEngine.Random.Range(0, Global._blockWidthCount);
        int _checkXCount = 0;
        int _checkYCount;
        while (true)
        {
            _startX++;
            _checkXCount++;
            if (_startX >= Global._blockWidthCount)
            {
                _startX = 0;
            }

            int _startY = UnityEngine.Random.Range(0, this._blockList[_startX].Count);
            _checkYCount = 0;
            while (true)
            {
                _startY++;
                _checkYCount++;
                if (_startY >= this._blockList[_startX].Count)
                {
                    _startY = 0;
                }

                Block _block = this._blockList[_startX][_startY];
                if (_block.State == BlockState.eIdle &&
                    _block.Type > BlockType.none &&
                    _block.Type < BlockType.blockRewardCherry)
                {
                    _block.Type = in_type;
                    return;
                }

                if (_checkYCount > this._blockList[_startX].Count)
                {
                    break;
                }
            }
            if (_checkXCount > Global._blockWidthCount)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Star mode replaces fever. Fever is ended first and its timer zeroed, all lamps light up, and
    /// the star timer is set to starModeLen. With music on, the game BGM is swapped for
    /// bgmStarMode.
    /// </summary>
    public void StartStarMode()
    {
        if (Global._fever)
        {
            this.EndFever();
        }
        for (int i = 0; i < this._blockComboList.Length; ++i)
        {
            this._blockComboList[i].gameObject.SetActive(true);
        }
        Global._feverTimer = 0f;

        Global._starMode = true;
        Global._starModeTimer = Global.starModeLen;

        if (Global.instance._soundBgm)
        {
            GameManager.instance.audio.Stop();
            bgmStarMode.Play();
        }
    }
    /// <summary>
    /// Hides the lamps, clears the flag and swaps the music back. Update calls it when the star
    /// timer runs out.
    /// </summary>
    public void EndStarMode()
    {
        for (int i = 0; i < this._blockComboList.Length; ++i)
        {
            this._blockComboList[i].gameObject.SetActive(false);
        }

        Global._starMode = false;

        if (Global.instance._soundBgm)
        {
            GameManager.instance.audio.Play();
            bgmStarMode.Stop();
        }
    }
    /// <summary>
    /// Fever length is feverDelta, plus 2 seconds with the fever item, plus the animal bonus; for
    /// example 5 + 2 + 1 gives 8 seconds. With music on, this component's clip (the boss fever
    /// music on boss stages) replaces the game BGM.
    /// </summary>
    public void StartFever()
    {
        Global._fever = true;
        Global._feverTimer = LevelManager.instance.feverDelta;
        if (Global._itemfeverTime)
        {
            Global._feverTimer += 2f;
        }
        Global._feverTimer += Global._animalFeverTime;
        Global.AudioPlay(Global.instance._audioFeverStart);
        if (Global.instance._soundBgm)
        {
            this.audio.Play();
            GameManager.instance.audio.Stop();
        }
        for (int i = 0; i < this._blockComboList.Length; ++i)
        {
            this._blockComboList[i].gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// Also zeroes _feverCount, so progress toward the next fever starts over.
    /// </summary>
    public void EndFever()
    {
        if (Global.instance._soundBgm)
        {
            this.audio.Stop();
            GameManager.instance.audio.Play();
        }
        for (int i = 0; i < this._blockComboList.Length; ++i)
        {
            this._blockComboList[i].gameObject.SetActive(false);
        }

        Global._fever = false;
        Global._feverCount = 0;

    }
    /// <summary>
    /// Score preview for n blocks taken straight from LevelManager, without combo effects; used
    /// while dragging.
    /// </summary>
    private int ScoreNow(int in_pangNum)
    {
        return LevelManager.instance.GetPangScore(in_pangNum);
    }
    /// <summary>
    /// Advances the combo and returns the score for in_pangNum blocks. Outside bonus stages and
    /// tutorials, a pop while the combo timer is still positive extends the combo; otherwise the
    /// counts reset. Score = GetPangScore(n) × (1 + comboCount × _comboScore); for example, a base
    /// of 300 with combo 2 and _comboScore 0.1 gives 360.
    /// </summary>
    public int ScoreUpdata(int in_pangNum)
    {
        if (!Global.IsBonusStage() && !LevelManager._tutorial)
        {
            if (GameManager.instance.State == GameState.ePlay)
            {
                if (Global._comboTimer > 0f)
                {
                    Global._comboCount++;
                    // Fever progress only builds outside fever and star mode.
                    if (!Global._fever && !Global._starMode)
                    {
                        Global._feverCount++;
                    }
                    if (Global._comboCount > Global._maxComboCount)
                    {
                        Global._maxComboCount = Global._comboCount;
                    }
                    UIManager.instance.ShowCombo();
                    if (!Global._fever)
                    {
                        // Fever starts whenever _feverCount % 8 is 7, that is at 7, 15, 23 and so
                        // on, unless a reset intervenes.
                        if (Global._feverCount % 8 == 7)
                        {
                            this.StartFever();
                        }
                    }
                    if (!Global._fever)
                    {
                        // The number of lit lamps equals _feverCount % 8, which is at most 6 here
                        // because a 7 has just started fever and skipped this block. That keeps
                        // the index inside the six-lamp array, and the combo sound with the same
                        // count plays.
                        int _comboCount = Global._feverCount % 8;
                        for (int i = 0; i < _comboCount; ++i)
                        {
                            this._blockComboList[i].gameObject.SetActive(true);
                            this._blockComboList[i].enabled = true;
                            this._blockComboList[i].color = Color.white;
                        }

                        // 이때 minus 1 해야 0번째 배열부터 연주됨.
                        if (_comboCount >= 1 && _comboCount <= Global.instance._audioCombo.Length)
                        {
                            Global.AudioPlay(Global.instance._audioCombo[_comboCount - 1]);
                        }
                    }
                }
                else
                {
                    Global._comboCount = 0;
                    Global._feverCount = 0;
                }
            }
            // Refilled after every scoring pop outside bonus stages and tutorials, even when the
            // game state is not ePlay.
            Global._comboTimer = LevelManager.instance.comboDelta;
        }

        // Mathf.Max stops a negative combo count from lowering the base score.
        int _score = (int)(LevelManager.instance.GetPangScore(in_pangNum) * (1f + Mathf.Max(0, Global._comboCount) * Global._comboScore));
        return _score;
    }
    /// <summary>
    /// Spawns the projectile that carries the damage; on bonus stages nothing happens. Outside
    /// them, each call adds one to the rainbow meter, so the meter counts attacks rather than
    /// popped blocks. In star mode, three star projectiles start 30 units apart and 30 up, launched
    /// 0.1 seconds apart, each carrying starModePower times the block power.
    /// </summary>
    public void AttackEnemy(Block in_block, float in_damage)
    {
        if (Global.IsBonusStage())
        {
        }
        else
        {
            GameObject _temp = null;
            Global._debugBlockAttackCount++;
            Global._rainbowPoint++;
            if (Global._starMode == true)
            {
                for (int i = 0; i < 3; i++)
                {
                    _temp = NGUITools.AddChild(this._panelGame.gameObject, this._objEffectAttackStar.gameObject);
                    _temp.transform.position = in_block._transform.position;
                    EffectAttackBase _component = _temp.GetComponent<EffectAttackBase>();
                    _component._startPos = _temp.transform.localPosition + Vector3.up * Global._blockSize * 0.8f + new Vector3(30f * (i - 1), 30f, 0f);
                    _component._transform.localPosition = Vector3.zero;
                    _component.damage = Global.instance.GetBlockPower() * Global.starModePower;
                    _component.starMode = true;
                    _component.delayStar = 0.1f * i;
                    _component.starIndex = i;
                }

            }
            else
            {
                _temp = NGUITools.AddChild(this._panelGame.gameObject, this._objEffectAttackNormal.gameObject);
                _temp.transform.position = in_block._transform.position;
                EffectAttackBase _component = _temp.GetComponent<EffectAttackBase>();
                _component._startPos = _temp.transform.localPosition + Vector3.up * Global._blockSize * 0.8f;
                _component._transform.localPosition = Vector3.zero;
                _component.damage = Global.instance.GetBlockPower();
            }
        }
    }
    /// <summary>
    /// Checks Up, then Down if asked, then RightUp and RightDown for an idle, ice-free, unvisited
    /// block of in_type. The first match is marked visited and true is returned. Left neighbours
    /// are not probed.
    /// </summary>
    private bool GetCanPangCountHelp(Block in_block, BlockType in_type, bool in_checkDown)
    {
        Block _temp = this.GetCloseBlock(in_block, CloseBlock.eUp);
        if (_temp != null && _temp.State == BlockState.eIdle && _temp.Type == in_type && !_temp.tempFindFlag && _temp.blockIce == null)
        {
            _temp.tempFindFlag = true;
            return true;
        }
        if (in_checkDown == true)
        {
            _temp = this.GetCloseBlock(in_block, CloseBlock.eDown);
            if (_temp != null && _temp.State == BlockState.eIdle && _temp.Type == in_type && !_temp.tempFindFlag && _temp.blockIce == null)
            {
                _temp.tempFindFlag = true;
                return true;
            }
        }
        _temp = this.GetCloseBlock(in_block, CloseBlock.eRightUp);
        if (_temp != null && _temp.State == BlockState.eIdle && _temp.Type == in_type && !_temp.tempFindFlag && _temp.blockIce == null)
        {
            _temp.tempFindFlag = true;
            return true;
        }
        _temp = this.GetCloseBlock(in_block, CloseBlock.eRightDown);
        if (_temp != null && _temp.State == BlockState.eIdle && _temp.Type == in_type && !_temp.tempFindFlag && _temp.blockIce == null)
        {
            _temp.tempFindFlag = true;
            return true;
        }

        return false;
    }
    /// <summary>
    /// Same probe order as GetCanPangCountHelp, but returns the block found and does not check for
    /// ice.
    /// </summary>
    private Block GetCanPangCountHelpBlock(Block in_block, BlockType in_type, bool in_checkDown)
    {
        Block _temp = this.GetCloseBlock(in_block, CloseBlock.eUp);
        if (_temp != null && _temp.State == BlockState.eIdle && _temp.Type == in_type && !_temp.tempFindFlag)
        {
            _temp.tempFindFlag = true;
            return _temp;
        }
        if (in_checkDown == true)
        {
            _temp = this.GetCloseBlock(in_block, CloseBlock.eDown);
            if (_temp != null && _temp.State == BlockState.eIdle && _temp.Type == in_type && !_temp.tempFindFlag)
            {
                _temp.tempFindFlag = true;
                return _temp;
            }
        }
        _temp = this.GetCloseBlock(in_block, CloseBlock.eRightUp);
        if (_temp != null && _temp.State == BlockState.eIdle && _temp.Type == in_type && !_temp.tempFindFlag)
        {
            _temp.tempFindFlag = true;
            return _temp;
        }
        _temp = this.GetCloseBlock(in_block, CloseBlock.eRightDown);
        if (_temp != null && _temp.State == BlockState.eIdle && _temp.Type == in_type && !_temp.tempFindFlag)
        {
            _temp.tempFindFlag = true;
            return _temp;
        }

        return null;
    }
    /// <summary>
    /// Recursive flood fill that adds in_block and every idle, ice-free block of in_type reachable
    /// through neighbours to _hintBlock. tempFindFlag serves as the visited mark, so the caller
    /// must clear those flags first. It always returns false; the result is the list itself.
    /// </summary>
    public bool HintHelp(Block in_block, BlockType in_type)
    {
        _hintBlock.Add(in_block);
        in_block.tempFindFlag = true;
        for (int i = 0; i < (int)CloseBlock.eNum; ++i)
        {
            Block _temp = this.GetCloseBlock(in_block, (CloseBlock)i);
            if (_temp != null && _temp.State == BlockState.eIdle && _temp.Type == in_type && !_temp.tempFindFlag && _temp.blockIce == null)
            {
                this.HintHelp(_temp, in_type);
            }
        }
        return false;
    }
    /// <summary>
    /// Reads the groups from UpdataCanPangCount and offers nothing while a recount is pending or
    /// nothing can pop. A rainbow or bomb is preferred, taking the first one in column order.
    /// Otherwise it walks all blocks once from a random start and collects every block sharing the
    /// first positive canPangFlag it meets, which is one whole group.
    /// </summary>
    public bool GetHintNew()
    {
        bool _result = false;
        if (this.call_UpdataCanPangCount == 0 && this.canPangCount > 0)
        {
            _hintBlock.Clear();
            //무지개 블록이나 폭탄이 있는 경우 폭탄 먼저 선택
            for (int x = 0; x < Global._blockWidthCount; ++x)
            {
                for (int y = 0; y < Global._blockHeightCount; ++y)
                {
                    if (this._blockList[x][y].Type == BlockType.blockRainbow ||
                        this._blockList[x][y].Type == BlockType.blockBomb)
                    {
                        _hintBlock.Add(this._blockList[x][y]);
                        return true;
                    }
                }
            }

            int _canPangFlagFind = 0;
            int _indexStart = UnityEngine.Random.Range(0, this.randomBlocks.Length);
            for (int i = 0; i < this.randomBlocks.Length; ++i)
            {
                Block _temp = this.randomBlocks[_indexStart];
                if (_canPangFlagFind == 0)
                {
                    if (_temp.canPangFlag > 0)
                    {
                        _canPangFlagFind = _temp.canPangFlag;
                        _hintBlock.Add(_temp);
                        _result = true;
                    }
                }
                else if (_temp.canPangFlag == _canPangFlagFind)
                {
                    _hintBlock.Add(_temp);
                }

                _indexStart++;
                if (_indexStart >= this.randomBlocks.Length)
                {
                    _indexStart = 0;
                }
            }
        }
        return _result;
    }
    /// <summary>
    /// Search that does not rely on the precomputed flags. A random rainbow or bomb wins outright.
    /// Otherwise it scans from random positions and flood-fills from each unvisited idle ordinary
    /// block, returning true for the first group of three or more. Visited marks are kept across
    /// seeds, so blocks already filled into a smaller group are not tried again.
    /// </summary>
    public bool GetHint()
    {
        this.tempHintList.Clear();
        //무지개 블록이나 폭탄이 있는 경우 폭탄 먼저 선택
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                if (this._blockList[x][y].Type == BlockType.blockRainbow ||
                    this._blockList[x][y].Type == BlockType.blockBomb)
                {
                    this.tempHintList.Add(this._blockList[x][y]);
                }
                this._blockList[x][y].tempFindFlag = false;
            }
        }
        if (this.tempHintList.Count > 0)
        {
            this._hintBlock.Clear();
            this._hintBlock.Add(this.tempHintList[UnityEngine.Random.Range(0, this.tempHintList.Count)]);
            return true;
        }

        int _startX = UnityEngine.Random.Range(0, Global._blockWidthCount);
        int _checkXCount = 0;
        int _checkYCount;
        while (true)
        {
            _startX++;
            _checkXCount++;
            if (_startX >= Global._blockWidthCount)
            {
                _startX = 0;
            }

            int _startY = UnityEngine.Random.Range(0, this._blockList[_startX].Count);
            _checkYCount = 0;
            while (true)
            {
                _startY++;
                _checkYCount++;
                if (_startY >= this._blockList[_startX].Count)
                {
                    _startY = 0;
                }

                Block _block = this._blockList[_startX][_startY];
                if (_block.State == BlockState.eIdle &&
                    _block.Type > BlockType.none &&
                    _block.Type < BlockType.blockRewardCherry &&
                    !_block.tempFindFlag &&
                    _block.blockIce == null)
                {
                    this._hintBlock.Clear();
                    this.HintHelp(_block, _block.Type);
                    if (this._hintBlock.Count >= 3)
                    {
                        return true;
                    }
                }

                if (_checkYCount > this._blockList[_startX].Count)
                {
                    break;
                }
            }
            if (_checkXCount > Global._blockWidthCount)
            {
                break;
            }
        }
        return false;
    }
    /// <summary>
    /// Depth-first fill from in_block over neighbours of the same type that are idle, ice-free and
    /// not yet labelled, appending them to tempHintList. canPangCheckCount holds the seed's number
    /// as the visited mark, so nothing needs clearing between seeds; non-matching neighbours
    /// receive the mark too. The caller marks the seed, and the seed itself is not added.
    /// </summary>
    private void UpdataCanPangCountHelp(Block in_block, int in_check)
    {
        for (int t = 0; t < (int)CloseBlock.eNum; ++t)
        {
            Block _temp = this.GetCloseBlock(in_block, (CloseBlock)t);
            if (_temp != null)
            {
                if (_temp.State == BlockState.eIdle &&
                    _temp.Type == in_block.Type && _temp.canPangFlag == 0 &&
                    _temp.blockIce == null &&
                    _temp.canPangCheckCount != in_check)
                {
                    _temp.canPangCheckCount = in_check;
                    this.tempHintList.Add(_temp);
                    this.UpdataCanPangCountHelp(_temp, in_check);
                }
                else
                {
                    _temp.canPangCheckCount = in_check;
                }
            }
        }
    }
    /// <summary>
    /// Sets canPangFlag on every block: a positive group number for poppable blocks and -1 for
    /// checked blocks that cannot pop, so no block stays at 0. Rainbows and bombs each get their
    /// own group first. Each unlabelled idle ordinary block then seeds a fill, and with two or more
    /// matches (three blocks in total, a fixed threshold not tied to pangRule) the whole set gets
    /// the next group number. For example, four connected reds add 1 to canPangCount and 4 to
    /// canPangAllBlockCount.
    /// </summary>
    private void UpdataCanPangCount()
    {
        // 갯수 초기화
        this.canPangAllBlockCount = 0;
        this.canPangCount = 0;

        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                Block _block = this._blockList[x][y];
                _block.canPangFlag = 0;
                if (_block.Type == BlockType.blockRainbow || _block.Type == BlockType.blockBomb)
                {
                    this.canPangCount++;
                    _block.canPangFlag = this.canPangCount;
                    this.canPangAllBlockCount++;
                }
            }
        }

        int _checkIndex = 0;
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                Block _temp = this._blockList[x][y];
                // Every cell gets a unique check number, which also marks the seed as visited
                // before its fill starts.
                _checkIndex++;
                _temp.canPangCheckCount = _checkIndex;
                if (_temp.State == BlockState.eIdle && _temp.Type > BlockType.none && _temp.Type < BlockType.blockRewardCherry && _temp.canPangFlag == 0 && _temp.blockIce == null)
                {
                    _temp.canPangFlag = -1;
                    this.tempHintList.Clear();
                    
                    this.UpdataCanPangCountHelp(_temp, _checkIndex);

                    if (this.tempHintList.Count >= 2)
                    {
                        this.canPangAllBlockCount++;
                        this.canPangCount++;
                        _temp.canPangFlag = this.canPangCount;
                        foreach (Block block in this.tempHintList)
                        {
                            block.canPangFlag = this.canPangCount;
                            this.canPangAllBlockCount++;
                        }
                    }
                    else
                    {
                        foreach (Block block in this.tempHintList)
                        {
                            block.canPangFlag = -1;
                        }
                    }
                }
                else if (_temp.canPangFlag == 0)
                {
                    _temp.canPangFlag = -1;
                }
            }
        }
    }

    /// <summary>
    /// Rough count of move chances. It returns 10 at once if any rainbow or bomb exists. Otherwise,
    /// for each unvisited ordinary block it looks at matching Up, RightUp and RightDown neighbours.
    /// A match that continues to a further match adds 1, and two dead-end matches together add 1.
    /// The scan returns as soon as the count is 3 or more.
    /// </summary>
    public int GetCanPangCount()
    {
        int _canPangCount = 0;

        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                Block _temp = this._blockList[x][y];
                _temp.tempFindFlag = false;
                _temp.canPangFlag = 0;
                if (_temp.Type == BlockType.blockRainbow || _temp.Type == BlockType.blockBomb)
                {
                    return 10;
                }
            }
        }
        // 배열을 끝까지 돌면서 블록의 두 개의 연속성을 찾아보고 
        // 세개의 연속성을 있는 블럭을 찾아본다.
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                Block _temp = this._blockList[x][y];
                if (_temp.State == BlockState.eIdle && _temp.Type > BlockType.none && _temp.Type < BlockType.blockRewardCherry && _temp.tempFindFlag == false && _temp.blockIce == null)
                {
                    int _sideCount = 0;
                    Block _tempUp = this.GetCloseBlock(_temp, CloseBlock.eUp);
                    if (_tempUp != null && _tempUp.State == BlockState.eIdle && _tempUp.Type == _temp.Type && _tempUp.blockIce == null)
                    {
                        if (this.GetCanPangCountHelp(_tempUp, _tempUp.Type, false) == true)
                        {
                            _tempUp.tempFindFlag = true;
                            _canPangCount++;
                        }
                        else
                        {
                            _sideCount++;
                        }
                    }

                    Block _tempRightUp = this.GetCloseBlock(_temp, CloseBlock.eRightUp);
                    if (_tempRightUp != null && _tempRightUp.State == BlockState.eIdle && _tempRightUp.Type == _temp.Type && _tempRightUp.blockIce == null)
                    {
                        if (this.GetCanPangCountHelp(_tempRightUp, _tempRightUp.Type, false) == true)
                        {
                            _tempRightUp.tempFindFlag = true;
                            _canPangCount++;
                        }
                        else
                        {
                            _sideCount++;
                        }
                    }

                    Block _tempRightDown = this.GetCloseBlock(_temp, CloseBlock.eRightDown);
                    if (_tempRightDown != null && _tempRightDown.State == BlockState.eIdle && _tempRightDown.Type == _temp.Type && _tempRightDown.blockIce == null)
                    {
                        if (this.GetCanPangCountHelp(_tempRightDown, _tempRightDown.Type, true) == true)
                        {
                            _tempRightDown.tempFindFlag = true;
                            _canPangCount++;
                        }
                        else
                        {
                            _sideCount++;
                        }
                    }
                    if (_sideCount >= 2)
                    {
                        _canPangCount++;
                    }
                }
                if (_canPangCount >= 3)
                {
                    return _canPangCount;
                }
            }
        }

        return _canPangCount;
    }

    /// <summary>
    /// Returns a random idle ordinary block above the two lowest rows that is not hinted and not
    /// iced. With in_skipCanPang it also passes over blocks in a poppable group. Each block is
    /// tried once, and the result is null if none fits.
    /// </summary>
    public Block FindAttaktBlock(bool in_skipCanPang)
    {
        int _startIndex = UnityEngine.Random.Range(0, this.randomBlocks.Length);
        for (int i = 0; i < this.randomBlocks.Length; ++i)
        {
            Block _temp = this.randomBlocks[_startIndex];
            if (in_skipCanPang == true && _temp.canPangFlag > 0)
            {
            }
            else if (_temp.State == BlockState.eIdle &&
                _temp.Type > BlockType.none &&
                _temp.Type < BlockType.blockRewardCherry &&
                _temp._indexY > 1 &&
                !_temp.bHint &&
                _temp.blockIce == null)
            {
                return _temp;
            }

            _startIndex++;
            if (_startIndex >= this.randomBlocks.Length)
            {
                _startIndex = 0;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first neighbour in CloseBlock order whose type differs from in_block's and lies
    /// below blockRewardCherry. Returns null if none does.
    /// </summary>
    private Block FindDifferentBlock(Block in_block)
    {
        int _startIndex = UnityEngine.Random.Range(0, 6);
        for (int i = 0; i < (int)CloseBlock.eNum; ++i)
        {
            Block _temp = this.GetCloseBlock(in_block, (CloseBlock)i);
            if (_temp && in_block.Type != _temp.Type && _temp.Type < BlockType.blockRewardCherry)
            {
                return _temp;
            }

            _startIndex++;
            if (_startIndex >= 6)
            {
                _startIndex = 0;
            }
        }
        return null;
    }

    /// <summary>
    /// Clears every tempFindFlag, then reports whether in_block can join a chain of three. That
    /// holds with two matching idle neighbours, or with one matching neighbour that has another
    /// unvisited idle match. Ice is not considered here.
    /// </summary>
    private bool CanPang(Block in_block)
    {
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                Block _temp = this._blockList[x][y];
                _temp.tempFindFlag = false;
            }
        }
        in_block.tempFindFlag = true;
        int _sameCount = 0;
        for (int i = 0; i < (int)CloseBlock.eNum; ++i)
        {
            Block _temp = this.GetCloseBlock(in_block, (CloseBlock)i);
            if (_temp && _temp.State == BlockState.eIdle && _temp.Type == in_block.Type && !_temp.tempFindFlag)
            {
                _temp.tempFindFlag = true;
                _sameCount++;
                if (_sameCount >= 2)
                {
                    return true;
                }
                for (int j = 0; j < (int)CloseBlock.eNum; ++j)
                {
                    Block _temp2 = this.GetCloseBlock(_temp, (CloseBlock)j);
                    if (_temp2 && _temp2.State == BlockState.eIdle && _temp2.Type == in_block.Type && !_temp2.tempFindFlag)
                    {
                        return true;
                    }
                }
            }
        }
        if (_sameCount >= 2)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Repaints one block so that a chain of three exists, and returns that block. The first pass
    /// looks for a base block B, a neighbour N and a neighbour of N (other than B) with B's type,
    /// then paints N to B's type. If that finds nothing, the second pass takes an adjacent
    /// same-type pair and paints a differently typed neighbour of the second block to match.
    /// Returns null if both passes fail.
    /// </summary>
    public Block FindAttaktBlock_forPang()
    {
        int _startIndex = UnityEngine.Random.Range(0, this.randomBlocks.Length);
        for (int i = 0; i < this.randomBlocks.Length; ++i)
        {
            Block _temp = this.randomBlocks[_startIndex];
            if (_temp.State == BlockState.eIdle &&
                _temp.Type > BlockType.none &&
                _temp.Type < BlockType.blockRewardCherry)
            {
                for (int t = 0; t < (int)CloseBlock.eNum; ++t)
                {
                    Block _temp2 = this.GetCloseBlock(_temp, (CloseBlock)t);
                    if (_temp2 && _temp2.State == BlockState.eIdle && _temp2.Type > BlockType.none && _temp2.Type < BlockType.blockRewardCherry &&
                        !_temp2.bHint && _temp2.blockIce == null)
                    {
                        for (int t2 = 0; t2 < (int)CloseBlock.eNum; ++t2)
                        {
                            Block _temp3 = this.GetCloseBlock(_temp2, (CloseBlock)t2);
                            if (_temp3 && _temp3.State == BlockState.eIdle && _temp3.Type == _temp.Type && _temp3 != _temp &&
                                !_temp3.bHint && _temp3.blockIce == null)
                            {
                                _temp2.Type = _temp.Type;
                                return _temp2;
                            }
                        }
                    }
                }
            }

            _startIndex++;
            if (_startIndex >= this.randomBlocks.Length)
            {
                _startIndex = 0;
            }
        }

        /////////////////////////////////////////
        _startIndex = UnityEngine.Random.Range(0, this.randomBlocks.Length);
        for (int i = 0; i < this.randomBlocks.Length; ++i)
        {
            Block _temp = this.randomBlocks[_startIndex];
            if (_temp.State == BlockState.eIdle &&
                _temp.Type > BlockType.none &&
                _temp.Type < BlockType.blockRewardCherry &&
                !_temp.bHint && _temp.blockIce == null)
            {
                for (int t = 0; t < (int)CloseBlock.eNum; ++t)
                {
                    Block _temp2 = this.GetCloseBlock(_temp, (CloseBlock)t);
                    if (_temp2 && _temp2.State == BlockState.eIdle && _temp2.Type == _temp.Type &&
                        !_temp2.bHint && _temp2.blockIce == null)
                    {
                        Block _temp3 = this.FindDifferentBlock(_temp2);
                        if (_temp3 && !_temp3.bHint && _temp3.blockIce == null)
                        {
                            _temp3.Type = _temp2.Type;
                            return _temp3;
                        }
                    }
                }
            }

            _startIndex++;
            if (_startIndex >= this.randomBlocks.Length)
            {
                _startIndex = 0;
            }
        }

        return null;
    }
    public Block FindAttaktBlock_forRandom()
    {
        return null;
    }
    /// <summary>
    /// Neighbour lookup on the staggered grid. Up and Down change only the row. In even columns the
    /// side neighbours sit on rows y (the Up side) and y-1 (the Down side); in odd columns on y+1
    /// and y. For example, from (2,3) RightUp is (3,3) and RightDown is (3,2), while from (3,3)
    /// RightUp is (4,4). Off-board or null input returns null, which is what keeps a bomb walker
    /// null once it leaves the board.
    /// </summary>
    public Block GetCloseBlock(Block in_block, CloseBlock in_pos)
    {
        if (in_block == null)
        {
            return null;
        }

        if (in_pos == CloseBlock.eUp)
        {
            if (in_block._indexY + 1 < Global._blockHeightCount)
            {
                return this._blockList[in_block._indexX][in_block._indexY + 1];
            }
        }
        else if (in_pos == CloseBlock.eDown)
        {
            if (in_block._indexY - 1 >= 0)
            {
                return this._blockList[in_block._indexX][in_block._indexY - 1];
            }
        }
        else if (in_pos == CloseBlock.eLeftUp)
        {
            if (in_block._indexX % 2 == 0)
            {
                if (in_block._indexX - 1 >= 0)
                {
                    return this._blockList[in_block._indexX - 1][in_block._indexY];
                }
            }
            else
            {
                if (in_block._indexX - 1 >= 0 && in_block._indexY + 1 < Global._blockHeightCount)
                {
                    return this._blockList[in_block._indexX - 1][in_block._indexY + 1];
                }
            }
        }
        else if (in_pos == CloseBlock.eLeftDown)
        {
            if (in_block._indexX % 2 == 0)
            {
                if (in_block._indexX - 1 >= 0 && in_block._indexY - 1 >= 0)
                {
                    return this._blockList[in_block._indexX - 1][in_block._indexY - 1];
                }
            }
            else
            {
                if (in_block._indexX - 1 >= 0)
                {
                    return this._blockList[in_block._indexX - 1][in_block._indexY];
                }
            }
        }
        else if (in_pos == CloseBlock.eRightUp)
        {
            if (in_block._indexX % 2 == 0)
            {
                if (in_block._indexX + 1 < Global._blockWidthCount)
                {
                    return this._blockList[in_block._indexX + 1][in_block._indexY];
                }
            }
            else
            {
                if (in_block._indexX + 1 < Global._blockWidthCount && in_block._indexY + 1 < Global._blockHeightCount)
                {
                    return this._blockList[in_block._indexX + 1][in_block._indexY + 1];
                }
            }
        }
        else if (in_pos == CloseBlock.eRightDown)
        {
            if (in_block._indexX % 2 == 0)
            {
                if (in_block._indexX + 1 < Global._blockWidthCount && in_block._indexY - 1 >= 0)
                {
                    return this._blockList[in_block._indexX + 1][in_block._indexY - 1];
                }
            }
            else
            {
                if (in_block._indexX + 1 < Global._blockWidthCount)
                {
                    return this._blockList[in_block._indexX + 1][in_block._indexY];
                }
            }
        }

        return null;
    }
    /// <summary>
    /// True only if every block is idle, meaning no pop, selection or effect state is pending
    /// anywhere.
    /// </summary>
    public bool AllBlockIdle()
    {
        for (int i = 0; i < this.randomBlocks.Length; ++i)
        {
            if (this.randomBlocks[i].State != BlockState.eIdle)
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Drops the chain without popping it. It hides the score preview, destroys the connectors,
    /// removes cherry markers outside bonus stages and returns selected blocks to idle.
    /// selectBlocks itself stays filled until the next StartBlockSelect clears it.
    /// </summary>
    public void CancleBlockSelect()
    {
        UIManager.instance.HideNowScore();
        foreach (GameObject it in this._blockConnect)
        {
            GameObject.Destroy(it);
        }
        this._blockConnect.Clear();
        foreach (Block it in this.selectBlocks)
        {
            if (!Global.IsBonusStage())
            {
                it.RemoveCherry();
            }
            if (it.State == BlockState.eSelected)
            {
                it.State = BlockState.eIdle;
            }
        }
    }
    /// <summary>
    /// Resolves the chain when the touch is released. Chains shorter than pangRule go back to idle
    /// and a pending lucky block is removed. Longer chains pop, may leave a bomb in place, crack
    /// nearby ice, attack, score and log. After that they either start fever popping or run the
    /// lucky action and a board update.
    /// </summary>
    public void EndBlockSelect()
    {
        this._hintTimer = 0f;

        if (BlockManager.canSelectBlock == false)
        {
            return;
        }
        if (this.selectBlocks.Count <= 0)
        {
            return;
        }
        foreach (GameObject it in this._blockConnect)
        {
            GameObject.Destroy(it);
        }
        this._blockConnect.Clear();

        // In the block tutorial a chain must reach Tutorial.maxBlock. Shorter chains just return
        // to idle, and the lucky-block removal below is not reached.
        if (LevelManager._tutorial == true && LevelManager._tutorialBlock == true)
        {
            if (this.selectBlocks.Count < Tutorial.maxBlock)
            {
                foreach (Block it in this.selectBlocks)
                {
                    it.State = BlockState.eIdle;
                }
                return;
            }
        }

        if (this.selectBlocks.Count < pangRule)
        {
            foreach (Block it in this.selectBlocks)
            {
                it.State = BlockState.eIdle;
            }
            if (Block._objLucky != null)
            {
                this.RemoveLuckyBlock();
            }
        }
        else
        {
            Vector3 _temp = Vector3.zero;
            int _count = 0;
            foreach (Block it in this.selectBlocks)
            {
                _count++;
                int _compare = LevelManager.instance.bombMake;
                // Only the last block of the chain can become a bomb. It becomes a super bomb for
                // 10 or more blocks when _makeSuperBomb is set outside bonus stages; otherwise a
                // bomb (super with the item) for bombMake or more blocks. It stays idle, so
                // BlockUpdata leaves it where it is.
                if (this.selectBlocks.Count >= 10 && this.selectBlocks.Count == _count && !Global.IsBonusStage() && Global._makeSuperBomb == true)
                {
                    Global.AudioPlay(Global.instance._audioBlockBombGet);
                    it.Type = BlockType.blockBombSuper;
                    it.State = BlockState.eIdle;
                    ++this._superBombCreatedCount;
                }
                else if (this.selectBlocks.Count >= _compare && this.selectBlocks.Count == _count)
                {
                    Global.AudioPlay(Global.instance._audioBlockBombGet);
                    if (Global._itemSuperBomb == true && !Global.IsBonusStage())
                    {
                        it.Type = BlockType.blockBombSuper;
                    }
                    else
                    {
                        it.Type = BlockType.blockBomb;
                    }
                    it.State = BlockState.eIdle;
                }
                else
                {
                    // The first pangRule blocks pop at once, and later ones follow one by one.
                    // With _pangFirstDelay 0.1 and _pangLeftDelay 0.05, blocks 4, 5 and 6 wait
                    // 0.1, 0.15 and 0.2 seconds. During fever, or with a lucky block present,
                    // every block pops at once.
                    if (_count > BlockManager.pangRule && !Global._fever && Block._objLucky == null)
                    {
                        it.State = BlockState.eDeltaPang;
                        it.deltaPangTimer = Global._pangFirstDelay + Global._pangLeftDelay * (_count - 4);
                    }
                    else
                    {
                        it.State = BlockState.ePang;
                    }
                }
                _temp += it._transform.position;
            }
            // 연결된 블럭 주변의 얼음블럭 체크
            foreach (Block it in this.selectBlocks)
            {
                // Idle iced neighbours of every chain block have their ice broken.
                for (int i = 0; i < (int)CloseBlock.eNum; ++i)
                {
                    Block closeBlock = this.GetCloseBlock(it, (CloseBlock)i);
                    if (closeBlock && closeBlock.State == BlockState.eIdle && closeBlock.blockIce != null)
                    {
                        closeBlock.PangIce();
                    }
                }
            }
            // One attack per chain, fired from the block at index pangRule - 1, whatever the chain
            // length.
            this.AttackEnemy(this.selectBlocks[BlockManager.pangRule - 1], Global.instance.GetBlockPower());

            int _selectBlockCount = this.selectBlocks.Count;
            this._totalPangCount += _selectBlockCount;

            _temp /= this.selectBlocks.Count;
            // ScoreUpdata runs before the log is written, so the log records the combo count this
            // pop produced.
            int _score = this.ScoreUpdata(_selectBlockCount);

            // 로그 저장
            List<object> paramList = MakeParamListForBlockRemoveLog(_selectBlockCount);
            GameLogger.Write(GameLog.LogType.BlockRemoveLog, paramList);

            Global._debugBlockPangScore += _score;
            UIManager.instance.ShowNowScore(_score, this.selectBlocks[this.selectBlocks.Count - 1]._transform.position, 0, true);
            // On the fever or star path, CoFeverPang reads selectBlocks after a short wait, so the
            // list is not cleared there.
            if (Global._fever || Global._starMode)
            {
                this.FeverPangBlock();
            }
            else
            { 
                if (Block._objLucky != null)
                {
                    this.ActionLuckyBlock(Block._objLucky.transform.position, this.selectBlocks.Count);
                }
                this.BlockUpdata();
                this.selectBlocks.Clear();
            }
        }
    }

    /// <summary>
    /// Log parameters in a fixed order: blocks removed, combo count, combo type.
    /// </summary>
    private List<object> MakeParamListForBlockRemoveLog(int removedBlockCount)
    {
        List<object> paramList = new List<object>();

        paramList.Add(removedBlockCount);
        paramList.Add(Global._comboCount);
        paramList.Add(Global.GetComboType());

        return paramList;
    }
    public void FeverPangBlock()
    {
        StartCoroutine(CoFeverPang());
    }
    /// <summary>
    /// Blocks input and waits about 0.1 seconds. It then pops every idle ordinary neighbour of each
    /// chain block, attacking on every second one. After a further 0.2 seconds it compacts the
    /// board and re-enables input. A neighbour shared by several chain blocks pops once, because
    /// the idle test fails the second time.
    /// </summary>
    private IEnumerator CoFeverPang()
    {
        BlockManager.canSelectBlock = false;
        int _pangCount = 0;
        float _damage = Global.instance.GetBlockPower();
        float _delayStepFirst = 0.1f;
        float _delayStepSecond = 0.2f;

        float _timer = 0f;
        while (_timer <= _delayStepFirst)
        {
            _timer += Global._deltaTimeNoScale;
            yield return null;
        }
        foreach (Block blCenter in this.selectBlocks)
        {
            for (int t = 0; t < (int)CloseBlock.eNum; ++t)
            {
                Block block = this.GetCloseBlock(blCenter, (CloseBlock)t);
                if (block && block.State == BlockState.eIdle && block.Type > BlockType.none && block.Type < BlockType.blockRewardCherry)
                {
                    ++_pangCount;
                    block.State = BlockState.ePang;
                    if (_pangCount % 2 == 0)
                    {
                        AttackEnemy(block, _damage);
                    }
                }
            }
        }

        _timer = 0f;
        while (_timer <= _delayStepSecond)
        {
            _timer += Global._deltaTimeNoScale;
            yield return null;
        }
        this.BlockUpdata();

        BlockManager.canSelectBlock = true;
        yield return null;
    }
    /// <summary>
    /// Compacts the board after pops. Special blocks resting on popped cells are collected, popped
    /// blocks are lifted above their column and reset to idle with type none, and rows and
    /// positions are rewritten. A rainbow, animal, time item or spin item may then be placed on the
    /// freed blocks before each none block is refilled from _blockType. Any change schedules a
    /// group recount.
    /// </summary>
    public void BlockUpdata()
    {
        int _totalCount = 0;
        int _pangCount = 0;

        bool makeRainbowFlag = false;
        // The rainbow threshold grows with each rainbow made. With rainbowMakeScore 30 and
        // rainbowMakeAddScore 10, after two rainbows the meter must exceed 50.
        if (Global._rainbowPoint > (Global.rainbowMakeScore + Global._rainbowCount * Global.rainbowMakeAddScore))
        {
            Global._rainbowCount++;
            Global._rainbowPoint = 0;
            makeRainbowFlag = true;
            this._tempBlock.Clear();
        }
        if (Global.IsCreditStage())
        {
            makeRainbowFlag = false;
        }
        
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            // Zero in this method, so the column ranges below cover every row.
            int _blockEventStartIndex = 0;

            // The bottom cell collects blocks that reach it: rewards, balls and boss keys pop,
            // stones pop and spawn a stone effect, and animal blocks pop and call their animal.
            if (this._blockList[x][0].Type == BlockType.blockRewardCherry || this._blockList[x][0].Type == BlockType.blockRewardKey || this._blockList[x][0].Type == BlockType.blockRewardAnimalTicket || this._blockList[x][0].Type == BlockType.blockRewardGem)
            {
                this._blockList[x][0].State = BlockState.ePang;
                ++_totalCount;
            }
            if (this._blockList[x][0].Type == BlockType.blockBall)
            {
                this._blockList[x][0].State = BlockState.ePang;
                ++_totalCount;
            }
            if (this._blockList[x][0].Type == BlockType.blockKeyBoss)
            {
                this._blockList[x][0].State = BlockState.ePang;
                ++_totalCount;
            }
            if (this._blockList[x][0].Type == BlockType.blockStone)
            {
                this._blockList[x][0].State = BlockState.ePang;
                this.MakeBlockStone(this._blockList[x][0]);
                ++_pangCount;
                ++_totalCount;
            }
            else if (this._blockList[x][0].Type > BlockType.eAnimalStart && this._blockList[x][0].Type <= BlockType.blockEventCatboni)
            {
                this._blockList[x][0].State = BlockState.ePang;
                this.MakeBlockAnimal(this._blockList[x][0]);
                ++_totalCount;
            }

            // Walking up from the bottom while cells are popped, a special block directly above a
            // popped cell is collected too. The walk stops at the first unpopped cell, so specials
            // above an intact block stay where they are.
            for (int y = 0; y < Global._blockHeightCount - _blockEventStartIndex - 1; ++y)
            {
                if (this._blockList[x][y].State == BlockState.ePang)
                {
                    if (this._blockList[x][y + 1].Type == BlockType.blockRewardCherry || this._blockList[x][y + 1].Type == BlockType.blockRewardKey || this._blockList[x][y + 1].Type == BlockType.blockRewardAnimalTicket || this._blockList[x][y + 1].Type == BlockType.blockRewardGem)
                    {
                        this._blockList[x][y + 1].State = BlockState.ePang;
                        ++_totalCount;
                    }
                    if (this._blockList[x][y + 1].Type == BlockType.blockBall)
                    {
                        this._blockList[x][y + 1].State = BlockState.ePang;
                        ++_totalCount;
                    }
                    if (this._blockList[x][y+1].Type == BlockType.blockKeyBoss)
                    {
                        this._blockList[x][y + 1].State = BlockState.ePang;
                        ++_totalCount;
                    }
                    if (this._blockList[x][y + 1].Type == BlockType.blockStone)
                    {
                        this._blockList[x][y + 1].State = BlockState.ePang;
                        this.MakeBlockStone(this._blockList[x][y + 1]);
                        ++_pangCount;
                        ++_totalCount;
                    }
                    else if (this._blockList[x][y + 1].Type > BlockType.eAnimalStart && this._blockList[x][y + 1].Type <= BlockType.blockEventCatboni)
                    {
                        this._blockList[x][y + 1].State = BlockState.ePang;
                        this.MakeBlockAnimal(this._blockList[x][y + 1]);
                        ++_totalCount;
                    }
                }
                else
                {
                    break;
                }
            }
            //터진 블록을 맨 위로 올리기
            float _plusX = 0f;
            // Lifted blocks in odd columns are placed half an offset higher.
            if (x % 2 == 1)
                _plusX = Global._blockOffsetY * 0.5f;
            int _realIndex = 0;
            bool _bPang = false;
            Block _temp;
            // Each popped block is moved to the end of its column list and parked above the board,
            // the k-th one at row heightCount + k - 1. The --y re-checks the index the next block
            // slid into. For example, [P, a, P, b] becomes [a, b, P, P].
            for (int y = 0; y < Global._blockHeightCount - _blockEventStartIndex; ++y)
            {
                if (this._blockList[x][y].State == BlockState.ePang)
                {
                    _bPang = true;
                    _realIndex++;
                    _temp = this._blockList[x][y];
                    Vector3 _target = _temp._transform.localPosition;
                    _target.y = Global._blockStartY + Global._blockOffsetY * (Global._blockHeightCount + _realIndex - 1) + _plusX;
                    if (makeRainbowFlag)
                    {
                        this._tempBlock.Add(_temp);
                    }
                    _temp._transform.localPosition = _target;
                    _temp.State = BlockState.eIdle;
                    _temp.Type = BlockType.none;
                    this._blockList[x].RemoveAt(y);
                    this._blockList[x].Add(_temp);
                    --y;
                    ++_totalCount;
                }
            }

            //배열 순서대로 돌면서 지운 블록 정리
            _realIndex = 0;
            // List position becomes the row again. _blockType receives the current types, which
            // are none for the lifted blocks.
            if (_bPang == true)
            {
                foreach (Block it in this._blockList[x])
                {
                    it._indexY = _realIndex + _blockEventStartIndex;
                    it.Reposition(0f);
                    BlockManager._blockType[_realIndex, x] = it.Type;

                    _realIndex++;
                }
            }
        }

        Block _makeRainbowBlock = null;
        // The rainbow starts from the rainbow bar. It receives its type only if something popped,
        // and the chosen block is removed from _tempBlock.
        if (this._tempBlock.Count > 0 && makeRainbowFlag == true)
        {
            int _index = UnityEngine.Random.Range(0, this._tempBlock.Count);
            _makeRainbowBlock = this._tempBlock[_index];
            Vector3 targetPos = UIManager.instance.RainbowBar.transform.position;
            targetPos.z = _makeRainbowBlock._transform.position.z;
            _makeRainbowBlock._transform.position = targetPos;
            _makeRainbowBlock.RepositionRainbow();
            this._tempBlock.Remove(_makeRainbowBlock);
        }

        if (_totalCount > 0)
        {
            LevelManager.instance.RequestBlock();
            if (_makeRainbowBlock != null)
            {
                if (Global._specialDoubleRainbow == true)
                {
                    _makeRainbowBlock.Type = BlockType.blockRainbowDouble;
                }
                else
                {
                    _makeRainbowBlock.Type = BlockType.blockRainbow;
                }
                Global.AudioPlay(Global.instance._audioBlockRainbowGet);
            }
        }
        // Animal insertion needs a pop, a pending request, a non-bonus stage and an expired timer.
        // It searches from the top row down to row 3 for a block of type none, starting each row
        // at a random inner column. The probe budget of one board width is shared across all rows,
        // not reset per row. Setting y to 0 ends the row loop after a placement.
        if (_totalCount > 0 &&
            this.requestAnimalBlock == true &&
            !Global.IsBonusStage() &&
            this._timerAnimalAdd < 0)
        {
            int _checkCount = 0;
            bool _bFlag = false;
            for (int y = Global._blockHeightCount - 1; y >= 3; --y)
            {
                int _indexX = UnityEngine.Random.Range(1, Global._blockWidthCount - 1);
                while (_checkCount < Global._blockWidthCount)
                {
                    if (this._blockList[_indexX][y].Type == BlockType.none)
                    {
                        BlockType _type = LevelManager.instance.GetRandomAnimal();
                        if (_type != BlockType.none)
                        {
                            this._blockList[_indexX][y].Type = _type;
                            y = 0;
                            _bFlag = true;
                            this._timerAnimalAdd = 3f;
                            if (Global.IsBossStage())
                            {
                                this._timerAnimalAdd = 1f;
                            }
                            this.requestAnimalBlock = false;
                            break;
                        }
                    }
                    _checkCount++;
                    _indexX++;
                    if (_indexX >= Global._blockWidthCount)
                    {
                        _indexX = 0;
                    }
                }
                if (_bFlag == true)
                {
                    break;
                }
            }
        }
        //보너스 스테이지에서는 시계 아이템 나오지 않도록 설정
        if (!Global.IsBonusStage())
        {
            // At most one time item is placed per call. The flag cleared is the first one still
            // armed, even when a later threshold triggered. For example, with all three armed at
            // 25 seconds left, item0 is used now and item1 waits until under 20 seconds.
            if ((this.makeTimeBonusItem0 == true && Global._leftGameTime < 30f) ||
                (this.makeTimeBonusItem1 == true && Global._leftGameTime < 20f) ||
                (this.makeTimeBonusItem2 == true && Global._leftGameTime < 10f))
            {
                if (this.makeTimeBonusItem0 == true)
                {
                    this.makeTimeBonusItem0 = false;
                }
                else if (makeTimeBonusItem1 == true)
                {
                    this.makeTimeBonusItem1 = false;
                }
                else if (makeTimeBonusItem2 == true)
                {
                    this.makeTimeBonusItem2 = false;
                }

                int _checkCount = 0;
                bool _breakFlag = false;
                for (int y = Global._blockHeightCount - 1; y >= 3; --y)
                {
                    int _indexX = UnityEngine.Random.Range(1, Global._blockWidthCount - 1);
                    while (_checkCount < Global._blockWidthCount)
                    {
                        // Only a freed block without an item takes the time item, searched from
                        // the top row down to row 3.
                        if (this._blockList[_indexX][y].Type == BlockType.none && this._blockList[_indexX][y].itemItem == null)
                        {
                            this._blockList[_indexX][y].SetItem(RewardItemType.TIME);
                            _breakFlag = true;
                            break;
                        }
                        _checkCount++;
                        _indexX++;
                        if (_indexX >= Global._blockWidthCount)
                        {
                            _indexX = 0;
                        }
                    }
                    if (_breakFlag == true)
                    {
                        break;
                    }
                }
            }
        }
        //스핀 블록 만들기
        if (!Global.IsBonusStage() && this.timeSpinItem < 0)
        {
            // Spin items use the same top-down search. Paint restarts the timer at 10–20 seconds,
            // while star and blueberry appear once. The paint counter is decremented on every
            // placement, so it can drop below zero, which the > 0 test treats as none left.
            if (this.makeSpinItem_paint > 0 || this.makeSpinItem_star == true || this.makeSpinItem_bluetime == true)
            {
                int _checkCount = 0;
                bool _breakFlag = false;
                for (int y = Global._blockHeightCount - 1; y >= 3; --y)
                {
                    int _indexX = UnityEngine.Random.Range(1, Global._blockWidthCount - 1);
                    while (_checkCount < Global._blockWidthCount)
                    {
                        if (this._blockList[_indexX][y].Type == BlockType.none)
                        {
                            if (this.makeSpinItem_paint > 0)
                            {
                                this.timeSpinItem = UnityEngine.Random.Range(10f, 20f);
                                this._blockList[_indexX][y].Type = BlockType.itemPaint;
                            }
                            if (this.makeSpinItem_star == true)
                            {
                                this._blockList[_indexX][y].Type = BlockType.itemStar;
                            }
                            else if (this.makeSpinItem_bluetime == true)
                            {
                                this._blockList[_indexX][y].Type = BlockType.itemBlueberry;
                            }
                            _breakFlag = true;
                            this.makeSpinItem_paint--;
                            this.makeSpinItem_star = false;
                            this.makeSpinItem_bluetime = false;
                            y = 0;
                            break;
                        }
                        _checkCount++;
                        _indexX++;
                        if (_indexX >= Global._blockWidthCount)
                        {
                            _indexX = 0;
                        }
                    }
                    if (_breakFlag == true)
                    {
                        break;
                    }
                }
            }
        }

        // Every block still of type none takes the _blockType value for its row and column. The
        // values are read after the LevelManager.RequestBlock call above.
        for (int x = 0; x < Global._blockWidthCount; x++)
        {
            int _blockEventStartIndex = 0;
            for (int y = 0, _creatIndex = 0; y < Global._blockHeightCount - _blockEventStartIndex; y++)
            {
                if (this._blockList[x][y].Type == BlockType.none)
                {
                    this._blockList[x][y].Type = BlockManager._blockType[y, x];
                }
            }
        }
        if (_totalCount > 0)
        {
            // The recount is deferred through Update (see call_UpdataCanPangCount) rather than run
            // here.
            this.call_UpdataCanPangCount = 2;
        }
    }
    private void MakeBlockStone(int in_count)
    {
    }
    /// <summary>
    /// Decrements EnemyManager's stone count and spawns the stone effect at the block's world
    /// position under the game panel.
    /// </summary>
    private void MakeBlockStone(Block in_block)
    {
        EnemyManager._stoneCount--;
        GameObject _temp = Instantiate(this._objBlockStone) as GameObject;
        _temp.transform.parent = instance._panelGame.gameObject.transform;
        _temp.transform.localScale = Vector3.one;
        _temp.transform.position = in_block._transform.position;
    }
    private void MakeBlockAnimal(Block in_block)
    {
        AnimalManager.instance.CallAnimalBlock(in_block);
    }
    /// <summary>
    /// Extends the chain toward the pointer. A sphere cast of radius blockSelecterSize collects
    /// candidates. A candidate must be idle (which excludes blocks already chained, as they are
    /// selected), ice-free and of entry 0's type. The one nearest the last chained block wins if it
    /// lies within 1.2 column offsets, which limits it to neighbours.
    /// </summary>
    public void DragBlockSelect()
    {
        if (BlockManager.canSelectBlock == false)
        {
            return;
        }
        if (this.selectBlocks.Count <= 0)
        {
            return;
        }
        Ray _ray;
        _ray = this._blockCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] _hitAll;
        _hitAll = Physics.SphereCastAll(_ray, LevelManager.instance.blockSelecterSize, 100f);
        Block _targetBlock = null;
        float _dis = 100000f;
        foreach (RaycastHit it in _hitAll)
        {
            Block _temp = it.collider.gameObject.GetComponent<Block>();
            if (_temp != null && _temp.State == BlockState.eIdle && _temp.blockIce == null && _temp != this.selectBlocks[this.selectBlocks.Count - 1] && _temp.Type == this.selectBlocks[0].Type)
            {
                float _magnude = (this.selectBlocks[this.selectBlocks.Count - 1]._transform.localPosition - _temp._transform.localPosition).magnitude;
                if (_magnude < _dis)
                {
                    _dis = _magnude;
                    _targetBlock = _temp;
                }
            }
        }

        if (_targetBlock != null && _dis <= Global._blockOffsetX * 1.2f)
        {
            Vector3 temp = this._objBlockConnect.transform.localScale;
            GameObject _connect = NGUITools.AddChild(this._panelBlock.gameObject, this._objBlockConnect.gameObject);
            BlockConnect _connect2 = _connect.GetComponent<BlockConnect>();
            _connect2._blockA = _targetBlock;
            _connect2._blockB = this.selectBlocks[this.selectBlocks.Count - 1];
            _connect.transform.localScale = temp;
            this._blockConnect.Add(_connect);

            this.selectBlocks.Add(_targetBlock);
            // Lucky-block progress only counts outside fever and star mode, while _feverCount % 8
            // is below 6, and once remaining time is under luckyMakeMakeTime. The second block
            // counts only if it already has a free matching neighbour; every later block counts.
            // When the steps run out this block is flagged lucky, and if another lucky block
            // remains, its gate is set 5–10 seconds of play later.
            if (this.luckyMakeNum > 0 && !Global._fever && !Global._starMode && Global._feverCount % 8 < 6 && this.luckyMakeMakeTime > Global._leftGameTime && this.selectBlocks.Count >= 2)
            {
                if (this.selectBlocks.Count == 2)
                {
                    bool _find = false;
                    for (int t = 0; t < (int)CloseBlock.eNum; ++t)
                    {
                        Block block = this.GetCloseBlock(_targetBlock, (CloseBlock)t);
                        if (block && block.State == BlockState.eIdle && block.blockIce == null && _targetBlock.Type == block.Type)
                        {
                            _find = true;
                        }
                    }
                    if (_find == true)
                    {
                        this.luckyMakeBlockCount--;
                    }
                }
                else
                {
                    this.luckyMakeBlockCount--;
                }
                if (this.luckyMakeBlockCount <= 0)
                {
                    _targetBlock._luckyBlock = true;

                    this.luckyMakeNum--;
                    if (this.luckyMakeNum > 0)
                    {
                        this.luckyMakeMakeTime = Global._leftGameTime - UnityEngine.Random.Range(5f, 10f);
                        this.luckyMakeBlockCount = (int)UnityEngine.Random.Range(4f, 10f);
                    }
                }
            }
            _targetBlock.State = BlockState.eSelected;
            // Long combos (over 4) gain extra combo time for every block added to the chain.
            if (Global._comboCount > 4)
            {
                Global._comboTimer += LevelManager.instance.comboDeltaAdd;
            }
            if (this.selectBlocks.Count >= 3)
            {
                UIManager.instance.ShowNowScore(this.ScoreNow(this.selectBlocks.Count), _targetBlock._transform.position, 0, false);
            }
        }

        //////////////////////////////////////////////
        // 크레딧 스테이지에서는 체리가 나오지 않도록 한다.
        //////////////////////////////////////////////
        if (Global.IsCreditStage() == false)
        {
            // The cherry marker is set on the current last block even when no block was added in
            // this call. During the blueberry event with the item, the marker is always
            // SetCherry(true). Bonus stages choose true or false by makeBigCherryBS. Elsewhere a
            // cherry appears only past blockCherryBonus blocks, with true from makeBigCherry
            // blocks upward.
            if (Global._gameEventBlueberry == true && Global._checkItemBlueBerry == true)
            {
                this.selectBlocks[this.selectBlocks.Count - 1].SetCherry(true);
            }
            else if (Global.IsBonusStage())
            {
                if (this.selectBlocks.Count >= Global.makeBigCherryBS)
                {
                    this.selectBlocks[this.selectBlocks.Count - 1].SetCherry(true);
                }
                else
                {
                    this.selectBlocks[this.selectBlocks.Count - 1].SetCherry(false);
                }
            }
            else if (this.selectBlocks.Count > LevelManager.instance.blockCherryBonus)
            {
                if (this.selectBlocks.Count >= Global.makeBigCherry)
                {
                    this.selectBlocks[this.selectBlocks.Count - 1].SetCherry(true);
                }
                else
                {
                    this.selectBlocks[this.selectBlocks.Count - 1].SetCherry(false);
                }
            }
        }
    }

    public void BossBonusBlock()
    {
        StartCoroutine(CoBonusBlock());
    }

    /// <summary>
    /// Cancels any drag and dims the board, then sweeps the columns left to right. In each column
    /// it pops idle ordinary blocks in rows 1, 3 and 5, pauses for bombDelta, and fires one attack
    /// from a row chosen by x % 3. Input is restored before the final board update.
    /// </summary>
    private IEnumerator CoBonusBlock()
    {
        BlockManager.canSelectBlock = false;
        CancleBlockSelect();
        SetColor(new Color(0.7f, 0.7f, 0.7f));
        int _pangCount = 0;
        Block temp = null;
        float _damage = Global.instance.GetBlockPower();
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            temp = this._blockList[x][1];
            if (temp.State == BlockState.eIdle && temp.Type > BlockType.none && temp.Type < BlockType.blockRewardCherry)
            {
                temp.State = BlockState.ePang;
            }
            temp = this._blockList[x][3];
            if (temp.State == BlockState.eIdle && temp.Type > BlockType.none && temp.Type < BlockType.blockRewardCherry)
            {
                temp.State = BlockState.ePang;
            }
            temp = this._blockList[x][5];
            if (temp.State == BlockState.eIdle && temp.Type > BlockType.none && temp.Type < BlockType.blockRewardCherry)
            {
                temp.State = BlockState.ePang;
            }
            _pangCount += 3;

            float _delayTimer = 0f;
            while (_delayTimer <= Global.bombDelta)
            {
                _delayTimer += Global._deltaTimeNoScale;
                yield return null;
            }
            if (x % 3 == 0)
            {
                instance.AttackEnemy(this._blockList[x][1], _damage);
            }
            else if (x % 3 == 1)
            {
                instance.AttackEnemy(this._blockList[x][3], _damage);
            }
            else if (x % 3 == 2)
            {
                instance.AttackEnemy(this._blockList[x][5], _damage);
            }
        }
        SetColor(Color.white);

        BlockManager.canSelectBlock = true;
        this.BlockUpdata();
        yield return null;
    }

    public void BombSuperBlock(Block in_block)
    {
        StartCoroutine(CoBombSuperBlock(in_block));
    }

    /// <summary>
    /// Blast in three rings. Ring 1 is the bomb's neighbours, ring 2 their new neighbours and ring
    /// 3 the next layer out; the HashSet places each block only in its nearest ring. Only idle
    /// ordinary blocks stay in each ring. Three phase-shifted timers pull each ring toward the
    /// centre and release it; the bomb pops once timer 0 passes 0.8π, and each ring pops when its
    /// timer is clamped at π.
    /// </summary>
    private IEnumerator CoBombSuperBlock(Block in_block)
    {
        BlockManager.canSelectBlock = false;
        int _pangCount = 0;
        int _pangCountAttack = 0;

        HashSet<Block> _set = new HashSet<Block>();
        List<Block> _list1 = new List<Block>();
        List<Block> _list2 = new List<Block>();
        List<Block> _list3 = new List<Block>();
        Global.AudioPlay(Global.instance._audioBigBombShuu);
        _set.Add(in_block);
        for (int b = 0; b < (int)CloseBlock.eNum; ++b)
        {
            Block _cBlock = this.GetCloseBlock(in_block, (CloseBlock)((int)CloseBlock.eUp + b));
            if (_cBlock != null && _set.Add(_cBlock))
            {
                _list1.Add(_cBlock);
            }

        }
        foreach (Block bl in _list1)
        {
            for (int b = 0; b < (int)CloseBlock.eNum; ++b)
            {
                Block _cBlock = this.GetCloseBlock(bl, (CloseBlock)((int)CloseBlock.eUp + b));
                if (_cBlock != null && _set.Add(_cBlock))
                {
                    _list2.Add(_cBlock);
                }
            }
        }
        foreach (Block bl in _list2)
        {
            for (int b = 0; b < (int)CloseBlock.eNum; ++b)
            {
                Block _cBlock = this.GetCloseBlock(bl, (CloseBlock)((int)CloseBlock.eUp + b));
                if (_cBlock != null && _set.Add(_cBlock))
                {
                    _list3.Add(_cBlock);
                }
            }
        }
        // Removing while walking forward needs the --i, so the element that slid into slot i is
        // checked too.
        for (int i = 0; i < _list1.Count; ++i)
        {
            if (_list1[i].State != BlockState.eIdle ||
                _list1[i].Type == BlockType.none ||
                _list1[i].Type >= BlockType.blockRewardCherry)
            {
                _list1.RemoveAt(i);
                --i;
            }
        }
        for (int i = 0; i < _list2.Count; ++i)
        {
            if (_list2[i].State != BlockState.eIdle ||
                _list2[i].Type == BlockType.none ||
                _list2[i].Type >= BlockType.blockRewardCherry)
            {
                _list2.RemoveAt(i);
                --i;
            }
        }
        for (int i = 0; i < _list3.Count; ++i)
        {
            if (_list3[i].State != BlockState.eIdle ||
                _list3[i].Type == BlockType.none ||
                _list3[i].Type >= BlockType.blockRewardCherry)
            {
                _list3.RemoveAt(i);
                --i;
            }
        }

        ///////////////////////////////////////////////////////
        float _damage = Global.instance.GetBlockPower();
        Vector3 _center = in_block._transform.localPosition;

        // Timer 0 reaches π/2 after about 0.22 seconds at speed 7 and π after about 0.62 seconds.
        // Timer 2 starts 0.4 behind, runs at speed 6 and then 3, and reaches π after roughly 0.85
        // seconds, which ends the loop.
        float _timer0 = 0f;
        float _timer1 = -0.2f;
        float _timer2 = -0.4f;
        bool _isBomb = false;
        bool _isBomb0 = false;
        bool _isBomb1 = false;
        bool _isBomb2 = false;
        while (true)
        {
            if (_timer0 < Mathf.PI * 0.5f)
            {
                _timer0 += Global._deltaTimeNoScale * 7f;
            }
            else
            {
                _timer0 += Global._deltaTimeNoScale * 4f;
            }

            if (_timer1 < Mathf.PI * 0.5f)
            {
                _timer1 += Global._deltaTimeNoScale * 6.5f;
            }
            else
            {
                _timer1 += Global._deltaTimeNoScale * 3.5f;
            }
            if (_timer2 < Mathf.PI * 0.5f)
            {
                _timer2 += Global._deltaTimeNoScale * 6f;
            }
            else
            {
                _timer2 += Global._deltaTimeNoScale * 3f;
            }

            // Clamping to exactly π is what lets the == Mathf.PI tests below fire, once per ring.
            if (_timer0 > Mathf.PI)
            {
                _timer0 = Mathf.PI;
            }
            if (_timer1 > Mathf.PI)
            {
                _timer1 = Mathf.PI;
            }
            if (_timer2 > Mathf.PI)
            {
                _timer2 = Mathf.PI;
            }

            float _lerp0 = Mathf.Sin(_timer0);
            float _lerp1 = Mathf.Sin(_timer1);
            float _lerp2 = Mathf.Sin(_timer2);

            // The bomb itself pops first, while ring 1 is still being pulled in.
            if (_isBomb == false && _timer0 > Mathf.PI * 0.8f)
            {
                _isBomb = true;
                in_block.State = BlockState.ePang;
                ++_pangCount;
                ++_pangCountAttack;
                if (_pangCountAttack % 2 == 0)
                {
                    instance.AttackEnemy(in_block, _damage);
                }
                Global.AudioPlay(Global.instance._audioBigBomb);
            }
            foreach (Block bl in _list1)
            {
                // Ring 1 is drawn up to 45% of the way from its rest position (_tweenPos.to) to
                // the bomb; rings 2 and 3 move 35% and 25%.
                bl._transform.localPosition = Vector3.Lerp(bl._tweenPos.to, _center, _lerp0 * 0.45f);
            }

            if (_isBomb0 == false && _timer0 == Mathf.PI)
            {
                _isBomb0 = true;
                foreach (Block bl in _list1)
                {
                    // Beyond 15 popped blocks, the score count only rises when _pangCountAttack is
                    // odd, so about every second block counts. This dampens the score of huge
                    // blasts. _pangCountAttack is not capped.
                    if (_pangCount < 15)
                    {
                        ++_pangCount;
                    }
                    else if (_pangCount >= 15 && (_pangCountAttack % 2) == 1)
                    {
                        ++_pangCount;
                    }
                    bl.State = BlockState.ePang;
                    ++_pangCountAttack;
                    if (_pangCountAttack % 2 == 0)
                    {
                        instance.AttackEnemy(bl, _damage);
                    }
                }
                if (_list1.Count > 0)
                    Global.AudioPlay(Global.instance._audioBigBomb);
            }
            if (_timer1 > 0)
            {
                foreach (Block bl in _list2)
                {
                    bl._transform.localPosition = Vector3.Lerp(bl._tweenPos.to, _center, _lerp1 * 0.35f);
                }

            }
            if (_isBomb1 == false && _timer1 == Mathf.PI)
            {
                _isBomb1 = true;
                foreach (Block bl in _list2)
                {
                    if (_pangCount < 15)
                    {
                        ++_pangCount;
                    }
                    else if (_pangCount >= 15 && (_pangCountAttack % 2) == 1)
                    {
                        ++_pangCount;
                    }
                    bl.State = BlockState.ePang;
                    ++_pangCountAttack;
                    if (_pangCountAttack % 2 == 0)
                    {
                        instance.AttackEnemy(bl, _damage);
                    }
                }
                if (_list2.Count > 0)
                    Global.AudioPlay(Global.instance._audioBigBomb);
            }
            if (_timer2 > 0)
            {
                foreach (Block bl in _list3)
                {
                    bl._transform.localPosition = Vector3.Lerp(bl._tweenPos.to, _center, _lerp2 * 0.25f);
                }
            }
            if (_isBomb2 == false && _timer2 == Mathf.PI)
            {
                _isBomb2 = true;
                foreach (Block bl in _list3)
                {
                    if (_pangCount < 15)
                    {
                        ++_pangCount;
                    }
                    else if (_pangCount >= 15 && (_pangCountAttack % 2) == 1)
                    {
                        ++_pangCount;
                    }
                    bl.State = BlockState.ePang;
                    ++_pangCountAttack;
                    if (_pangCountAttack % 2 == 0)
                    {
                        instance.AttackEnemy(bl, _damage);
                    }
                }
                if (_list3.Count > 0)
                    Global.AudioPlay(Global.instance._audioBigBomb);
            }
            if (_timer2 >= Mathf.PI)
            {
                break;
            }
            yield return null;
        }
        // Input returns 0.3 seconds after the last ring pops. The score uses the damped count
        // described above.
        yield return new WaitForSeconds(0.3f);
        BlockManager.canSelectBlock = true;
        int _score = this.ScoreUpdata(_pangCount);

        Global._debugBlockPangScore += _score;
        UIManager.instance.AddScore(_score, in_block._transform.position, 50f);
        this.BlockUpdata();
        yield return null;
    }

    public void ThunderBlock(Block in_block)
    {
        StartCoroutine(CoThunderBlock(in_block));
    }


    /// <summary>
    /// Pops the thunder block. If an enemy is targeted, it adds ScoreUpdata(1) plus
    /// bossThunderPower × blockAttackScore to the display and to Global._score, and damages the
    /// first target. Input is not blocked, and the board updates right away.
    /// </summary>
    private IEnumerator CoThunderBlock(Block in_block)
    {
        in_block.State = BlockState.ePang;
        if (EnemyManager.instance._targetEnemy.Count > 0)
        {
            int _score = this.ScoreUpdata(1);
            _score += Global.bossThunderPower * (int)Global.blockAttackScore;
            UIManager.instance.AddScore(_score, in_block._transform.position, 50f);
            Global._score += _score;
            EnemyManager.instance._targetEnemy[0].OnDamage(Global.bossThunderPower, _score);
        }

        // Create thunderbolt effect
        GameObject _temp = NGUITools.AddChild(_panelBlock.gameObject, _objThunderboltPang);
        _temp.transform.localPosition = in_block._transform.localPosition;
        TweenPosition _TP = _temp.GetComponent<TweenPosition>();
        _TP.from = _temp.transform.localPosition;
        // The bolt rises to local y 1200 over 0.3 seconds plus 0.0002 seconds per unit of starting
        // height, so it takes 0.4 seconds from y 500. When the tween finishes it calls
        // ThunderboltEffect by name on this object, so that method must keep its name.
        _TP.to = _temp.transform.localPosition + Vector3.up * (1200f - _temp.transform.localPosition.y);
        _TP.duration = 0.3f + _temp.transform.localPosition.y * 0.0002f;
        _TP.eventReceiver = this.gameObject;
        _TP.callWhenFinished = "ThunderboltEffect";
        TweenScale _TS = _temp.GetComponent<TweenScale>();
        _TS.to = _TS.from * 1.3f;
        UISprite sprite = _temp.GetComponent<UISprite>();
        sprite.depth = 2;

        // Camera Noise Effect
        TweenNoise _BSTN = EnemyManager.instance._panelGame.GetComponent<TweenNoise>();
        _BSTN.Play(true);
        _BSTN.ResetToBeginning();
        CameraFade.StartAlphaFade(new Color(1f, 1f, 1f, 0.8f), true, 0.3f, 0f, null);

        // Camera Noise Effect2
        TweenNoise _BSTN2 = instance._panelBlock.GetComponent<TweenNoise>();
        _BSTN2.Play(true);
        _BSTN2.ResetToBeginning();
        this.BlockUpdata();
        yield return null;
    }

    private void ThunderboltEffect()
    {
        Thunderbolt stat = NGUITools.AddChild(this._panelGame.gameObject, this._objThunderbolt.gameObject).GetComponent<Thunderbolt>();
        Global.AudioPlay(Global.instance._audioThunderbolt);
    }

    public void BombBlock(Block in_block)
    {
        StartCoroutine(CoBombBlock(in_block));
    }

    /// <summary>
    /// Six walkers leave the bomb, one per direction, each moving one cell per round for at most 8
    /// rounds. An idle ordinary block that is hit pops, or only loses its ice if iced; either way
    /// the walker keeps going. The blast ends early when a round pops nothing and every walker has
    /// left the board.
    /// </summary>
    private IEnumerator CoBombBlock(Block in_block)
    {
        BlockManager.canSelectBlock = false;
        SetColor(new Color(0.7f, 0.7f, 0.7f));
        int _pangCount = 0;
        Global.AudioPlay(Global.instance._audioBlockBomb);
        in_block.State = BlockState.ePang;

        for (int i = 0; i < (int)CloseBlock.eNum; ++i)
        {
            // All walkers start on the bomb block itself.
            this._bombList[i] = in_block;
        }
        float _damage = Global.instance.GetBlockPower();
        ////////////////////////////////////////
        for (int i = 0; i < 8; ++i)
        {
            bool _isBomb = false;
            for (int t = 0; t < (int)CloseBlock.eNum; ++t)
            {
                this._bombList[t] = this.GetCloseBlock(this._bombList[t], (CloseBlock)((int)CloseBlock.eUp + t));
                if (this._bombList[t] != null && this._bombList[t].State == BlockState.eIdle && this._bombList[t].Type > BlockType.none && this._bombList[t].Type < BlockType.blockRewardCherry)
                {
                    if (this._bombList[t].blockIce != null)
                    {
                        this._bombList[t].PangIce();
                    }
                    else
                    {
                        ++_pangCount;
                        this._bombList[t].State = BlockState.ePang;
                        _isBomb = true;
                        // Every second popped block sends an attack, so 7 pops give 3 attacks.
                        if (_pangCount % 2 == 0)
                        {
                            instance.AttackEnemy(this._bombList[t], _damage);
                        }

                        // 연결된 블럭 주변의 얼음블럭 체크
                        for (int ii = 0; ii < (int)CloseBlock.eNum; ++ii)
                        {
                            Block closeBlock = this.GetCloseBlock(this._bombList[t], (CloseBlock)ii);
                            if (closeBlock && closeBlock.State == BlockState.eIdle && closeBlock.blockIce != null)
                            {
                                closeBlock.PangIce();
                            }
                        }

                        // 럭키파티에서는 폭탄 터질 때마다 점수 획득
                        if (Global.IsBonusStage())
                        {
                            ItemCherry itemCherry = NGUITools.AddChild(instance._panelBlock.gameObject, instance._objItemCherry.gameObject).GetComponent<ItemCherry>();
                            itemCherry._transform.position = this._bombList[t]._transform.position;
                            itemCherry.OnPang();
                        }

                    }
                }
            }
            float _delayTimer = 0f;
            while (_delayTimer <= Global.bombDelta)
            {
                _delayTimer += Global._deltaTimeNoScale;
                yield return null;
            }
            if (_isBomb == false && this._bombList[0] == null && this._bombList[1] == null && this._bombList[2] == null && this._bombList[3] == null && this._bombList[4] == null && this._bombList[5] == null)
            {
                break;
            }
        }
        ////////////////////////////////////////
        SetColor(Color.white);

        BlockManager.canSelectBlock = true;
        int _score = this.ScoreUpdata(_pangCount);

        Global._debugBlockPangScore += _score;
        UIManager.instance.AddScore(_score, in_block._transform.position, 50f);
        this.BlockUpdata();
        yield return null;
    }
    /// <summary>
    /// Input is blocked here, before the coroutine's first wait.
    /// </summary>
    public void ActionLuckyBlock(Vector3 startPos, int in_count)
    {
        BlockManager.canSelectBlock = false;
        StartCoroutine(CoLuckyBlock(startPos, in_count));
    }
    /// <summary>
    /// After 0.1 seconds, the lucky sound and another 0.3 seconds, it runs in_count strikes (always
    /// at least one). Each strike hits a random idle ordinary block with its own attack and a score
    /// that starts at _luckBlockScore and falls by 1000 per strike, never below 1000; a start of
    /// 5000 gives 5000, 4000, 3000, 2000, 1000, 1000. The strike then pops that block's idle
    /// ordinary neighbours. A strike that finds no block still uses up a count.
    /// </summary>
    private IEnumerator CoLuckyBlock(Vector3 startPos, int in_count)
    {
        this.SetColor(new Color(0.7f, 0.7f, 0.7f));
        float _damage = Global.instance.GetBlockPower();

        int _pangCount = 0;
        float _timer = 0.1f;
        while (true)
        {
            _timer -= Global._deltaTimeNoScale;
            if (_timer <= 0f)
            {
                break;
            }
            yield return null;
        }
        Global.AudioPlay(Global.instance._audioLuckyYam);
        _timer = 0.3f;
        while (true)
        {
            _timer -= Global._deltaTimeNoScale;
            if (_timer <= 0f)
            {
                break;
            }
            yield return null;
        }

        int _startScore = Global._luckBlockScore;
        while (true)
        {
            int _checkCount = this.randomBlocks.Length;
            int _indexStart = UnityEngine.Random.Range(0, this.randomBlocks.Length);
            while (true)
            {
                if (this.randomBlocks[_indexStart].State == BlockState.eIdle && this.randomBlocks[_indexStart].Type > BlockType.none && this.randomBlocks[_indexStart].Type < BlockType.blockRewardCherry)
                {
                    in_count--;
                    this.randomBlocks[_indexStart].State = BlockState.ePang;
                    UIManager.instance.AddScore(_startScore, this.randomBlocks[_indexStart]._transform.position, 50f);
                    _startScore -= 1000;
                    if (_startScore < 1000)
                    {
                        _startScore = 1000;
                    }
                    Global.AudioPlay(Global.instance._audioBlockBomb);
                    AttackEnemy(this.randomBlocks[_indexStart], _damage);
                    EffectLuckyAttack _temp = Instantiate(this._objLuckyEffect) as EffectLuckyAttack;
                    _temp._startPos = startPos;
                    _temp._targetPos = this.randomBlocks[_indexStart]._transform.position;
                    for (int t = 0; t < (int)CloseBlock.eNum; ++t)
                    {
                        Block block = this.GetCloseBlock(this.randomBlocks[_indexStart], (CloseBlock)t);
                        if (block && block.State == BlockState.eIdle && block.Type > BlockType.none && block.Type < BlockType.blockRewardCherry)
                        {
                            ++_pangCount;
                            block.State = BlockState.ePang;
                            if (_pangCount % 2 == 0)
                            {
                                AttackEnemy(block, _damage);
                            }
                        }
                    }
                    _timer = 0.2f;
                    while (true)
                    {
                        _timer -= Global._deltaTimeNoScale;
                        if (_timer <= 0f)
                        {
                            break;
                        }
                        yield return null;
                    }
                    break;
                }

                _indexStart++;
                if (_indexStart >= this.randomBlocks.Length)
                {
                    _indexStart = 0;
                }
                _checkCount--;
                if (_checkCount < 0)
                {
                    in_count--;
                    break;
                }
            }
            if (in_count <= 0)
            {
                break;
            }
            yield return null;
        }
        if (Block._objLucky != null)
        {
            this.RemoveLuckyBlock();
        }
        _timer = 0.4f;
        while (true)
        {
            _timer -= Global._deltaTimeNoScale;
            if (_timer <= 0f)
            {
                break;
            }
            yield return null;
        }

        this.SetColor(Color.white);
        BlockManager.canSelectBlock = true;
        this.BlockUpdata();
        yield return null;
    }
    /// <summary>
    /// Shrinks the lucky object over 0.3 seconds and destroys it after 0.5 seconds so the shrink
    /// can finish. The static reference is cleared at once so other checks stop seeing it.
    /// </summary>
    private void RemoveLuckyBlock()
    {
        TweenScale _temp = Block._objLucky.GetComponent<TweenScale>();
        _temp.from = Vector3.one;
        _temp.to = Vector3.zero;
        _temp.duration = 0.3f;
        _temp.ResetToBeginning();
        _temp.Play(true);
        Destroy(Block._objLucky, 0.5f);
        Block._objLucky = null;
    }

    public void RainbowBlock(Block in_block, BlockType in_selectType1, BlockType in_selectType2)
    {
        StartCoroutine(CoRainbowBlock(in_block, in_selectType1, in_selectType2));
    }
    /// <summary>
    /// Dims the board, highlights the rainbow block and every idle block of the one or two chosen
    /// types, and draws a rainbow to each match. After 0.6 seconds the matches are found again, so
    /// blocks that changed in the meantime are skipped. Iced matches only lose their ice; the rest
    /// pop, with an attack on the 1st, 3rd, 5th and so on. The rainbow block itself pops last.
    /// </summary>
    private IEnumerator CoRainbowBlock(Block in_block, BlockType in_selectType1, BlockType in_selectType2)
    {
        BlockManager.canSelectBlock = false;
        SetColor(new Color(0.4f, 0.4f, 0.4f));
        in_block._spriteBody.color = Color.white;
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                if (this._blockList[x][y].State == BlockState.eIdle && ((this._blockList[x][y].Type == in_selectType1) || this._blockList[x][y].Type == in_selectType2))
                {
                    this._blockList[x][y]._spriteBody.color = Color.white;
                    GameObject _temp = NGUITools.AddChild(this._panelGame.gameObject, this._objRainbow.gameObject);
                    Rainbow _rainbow = _temp.GetComponent<Rainbow>();
                    _rainbow._blockStart = in_block;
                    _rainbow._blockEnd = this._blockList[x][y];
                }
            }
        }

        float _delayTimer = 0f;
        while (_delayTimer <= 0.6f)
        {
            _delayTimer += Global._deltaTimeNoScale;
            yield return null;
        }

        float _damage = Global.instance.GetBlockPower();

        int _pangCount = 0;
        for (int x = 0; x < Global._blockWidthCount; ++x)
        {
            for (int y = 0; y < Global._blockHeightCount; ++y)
            {
                Block block = this._blockList[x][y];
                if (block.State == BlockState.eIdle && (block.Type == in_selectType1 || block.Type == in_selectType2))
                {
                    if (block.blockIce != null)
                    {
                        block.PangIce();
                    }
                    else
                    {
                        if (_pangCount % 2 == 0)
                        {
                            instance.AttackEnemy(block, _damage);
                        }
                        _pangCount++;

                        block.State = BlockState.ePang;

                        // 연결된 블럭 주변의 얼음블럭 체크
                        for (int i = 0; i < (int)CloseBlock.eNum; ++i)
                        {
                            Block closeBlock = this.GetCloseBlock(block, (CloseBlock)i);
                            if (closeBlock && closeBlock.State == BlockState.eIdle && closeBlock.blockIce != null)
                            {
                                closeBlock.PangIce();
                            }
                        }

                        // 럭키파티에서는 폭탄 터질 때마다 점수 획득
                        if (Global.IsBonusStage())
                        {
                            ItemCherry itemCherry = NGUITools.AddChild(instance._panelBlock.gameObject, instance._objItemCherry.gameObject).GetComponent<ItemCherry>();
                            itemCherry._transform.position = block._transform.position;
                            itemCherry.OnPang();
                        }

                    }
                }
            }
        }
        in_block.State = BlockState.ePang;
        int _score = this.ScoreUpdata(_pangCount);

        Global._debugBlockPangScore += _score;
        UIManager.instance.AddScore(_score, in_block._transform.position, 50f);

        SetColor(Color.white);

        BlockManager.canSelectBlock = true;
        this.BlockUpdata();
        yield return null;
    }
    /// <summary>
    /// Star mode starts and the item block pops within this same call.
    /// </summary>
    public void SpinItem_StarMode(Block in_block)
    {
        Global.AudioPlay(this.audio_ItemSelect);
        this.StartStarMode();
        in_block.State = BlockState.ePang;

        this.BlockUpdata();
    }
    /// <summary>
    /// The coroutine has no wait before its final yield, so it runs through to the board update
    /// inside StartCoroutine. _checkItemBlueBerry is set only after that.
    /// </summary>
    public void SpinItem_Blueberry(Block in_block)
    {
        Global.AudioPlay(this.audio_ItemSelect);
        this.StartCoroutine(this.CoSpinItem_BlueberryBlock(in_block));

        Global._checkItemBlueBerry = true;
    }
    public void SpinItem_PaintBlock(Block in_block)
    {
        Global.AudioPlay(this.audio_ItemSelect);
        this.StartCoroutine(this.CoSpinItem_PaintBlock(in_block));
    }
    private IEnumerator CoSpinItem_BlueberryBlock(Block in_block)
    {
        BlockManager.canSelectBlock = false;

        in_block.State = BlockState.ePang;
        Global.AudioPlay(Global.instance._audioBlueberryStart);
        UIManager.instance.ShowBlueberry(in_block._transform.position);

        BlockManager.canSelectBlock = true;
        this.BlockUpdata();
        yield return null;
    }

    /// <summary>
    /// Repaints fixed cells in one of three layouts picked at random: listB cells become blockA,
    /// listA cells become blockB and the item itself becomes blockC. The indices reach column 6 and
    /// row 5, so the board needs at least 7 columns and 6 rows. Columns are painted from 0 to 6,
    /// 0.1 seconds apart, after a 0.3-second scale-in of the item; only ordinary types change.
    /// </summary>
    private IEnumerator CoSpinItem_PaintBlock(Block in_block)
    {
        BlockManager.canSelectBlock = false;
        List<Block> listA = new List<Block>();
        List<Block> listB = new List<Block>();
        int type = UnityEngine.Random.Range(0, 3);
        if (type == 0)
        {
            listA.Add(this._blockList[0][2]);
            listA.Add(this._blockList[0][3]);
            listA.Add(this._blockList[0][4]);

            listA.Add(this._blockList[1][1]);
            listA.Add(this._blockList[1][4]);


            listA.Add(this._blockList[2][1]);
            listA.Add(this._blockList[2][4]);


            listA.Add(this._blockList[3][0]);
            listA.Add(this._blockList[3][3]);


            listA.Add(this._blockList[4][1]);
            listA.Add(this._blockList[4][4]);


            listA.Add(this._blockList[5][1]);
            listA.Add(this._blockList[5][4]);


            listA.Add(this._blockList[6][2]);
            listA.Add(this._blockList[6][3]);
            listA.Add(this._blockList[6][4]);


            listB.Add(this._blockList[1][2]);
            listB.Add(this._blockList[1][3]);

            listB.Add(this._blockList[2][2]);
            listB.Add(this._blockList[2][3]);


            listB.Add(this._blockList[3][1]);
            listB.Add(this._blockList[3][2]);


            listB.Add(this._blockList[4][2]);
            listB.Add(this._blockList[4][3]);


            listB.Add(this._blockList[5][2]);
            listB.Add(this._blockList[5][3]);
        }
        else if (type == 1)
        {
            listB.Add(this._blockList[0][1]);
            listB.Add(this._blockList[0][2]);
            listB.Add(this._blockList[0][4]);
            listB.Add(this._blockList[0][5]);

            listB.Add(this._blockList[1][0]);
            listB.Add(this._blockList[1][1]);
            listB.Add(this._blockList[1][2]);
            listB.Add(this._blockList[1][3]);
            listB.Add(this._blockList[1][4]);
            listB.Add(this._blockList[1][5]);

            listB.Add(this._blockList[2][1]);
            listB.Add(this._blockList[2][2]);
            listB.Add(this._blockList[2][4]);
            listB.Add(this._blockList[2][5]);


            listA.Add(this._blockList[4][1]);
            listA.Add(this._blockList[4][2]);
            listA.Add(this._blockList[4][4]);
            listA.Add(this._blockList[4][5]);

            listA.Add(this._blockList[5][0]);
            listA.Add(this._blockList[5][1]);
            listA.Add(this._blockList[5][2]);
            listA.Add(this._blockList[5][3]);
            listA.Add(this._blockList[5][4]);
            listA.Add(this._blockList[5][5]);

            listA.Add(this._blockList[6][1]);
            listA.Add(this._blockList[6][2]);
            listA.Add(this._blockList[6][4]);
            listA.Add(this._blockList[6][5]);
        }
        else if (type == 2)
        {
            listB.Add(this._blockList[1][2]);
            listB.Add(this._blockList[1][3]);

            listB.Add(this._blockList[2][2]);
            listB.Add(this._blockList[2][4]);


            listB.Add(this._blockList[3][1]);
            listB.Add(this._blockList[3][4]);


            listB.Add(this._blockList[4][2]);
            listB.Add(this._blockList[4][4]);


            listB.Add(this._blockList[5][2]);
            listB.Add(this._blockList[5][3]);


            listA.Add(this._blockList[0][2]);
            listA.Add(this._blockList[0][3]);
            listA.Add(this._blockList[0][4]);

            listA.Add(this._blockList[1][1]);
            listA.Add(this._blockList[1][4]);


            listA.Add(this._blockList[2][1]);
            listA.Add(this._blockList[2][5]);


            listA.Add(this._blockList[3][0]);
            listA.Add(this._blockList[3][5]);


            listA.Add(this._blockList[4][1]);
            listA.Add(this._blockList[4][5]);


            listA.Add(this._blockList[5][1]);
            listA.Add(this._blockList[5][4]);


            listA.Add(this._blockList[6][2]);
            listA.Add(this._blockList[6][3]);
            listA.Add(this._blockList[6][4]);


            listA.Add(this._blockList[2][3]);
            listA.Add(this._blockList[3][2]);
            listA.Add(this._blockList[3][3]);
            listA.Add(this._blockList[4][3]);
        }

        in_block._tweenScale.from = Vector3.one * 0.7f;
        in_block._tweenScale.to = Vector3.one;
        in_block._tweenScale.ResetToBeginning();
        in_block._tweenScale.Play(true);

        yield return new WaitForSeconds(0.3f);

        in_block.Type = BlockType.blockC;
        in_block.State = BlockState.eIdle;
        Global.AudioPlay(this.audio_ItemPaint);
        for (int i = 0; i < 7; ++i)
        {
            foreach (Block bl in listB)
            {
                if (i == bl._indexX)
                {
                    if (bl.Type > BlockType.none && bl.Type < BlockType.blockRewardCherry)
                    {
                        bl.Type = BlockType.blockA;
                        bl._tweenScale.from = Vector3.one * 0.1f;
                        bl._tweenScale.to = Vector3.one;
                        bl._tweenScale.ResetToBeginning();
                        bl._tweenScale.Play(true);
                    }
                }
            }
            foreach (Block bl in listA)
            {
                if (i == bl._indexX)
                {
                    if (bl.Type > BlockType.none && bl.Type < BlockType.blockRewardCherry)
                    {
                        bl.Type = BlockType.blockB;
                        bl._tweenScale.from = Vector3.one * 0.1f;
                        bl._tweenScale.to = Vector3.one;
                        bl._tweenScale.ResetToBeginning();
                        bl._tweenScale.Play(true);
                    }
                }
            }
            yield return new WaitForSeconds(0.1f);
        }

        BlockManager.canSelectBlock = true;
        this.BlockUpdata();
        yield return null;

        yield return null;
    }
    /// <summary>
    /// Repaints ordinary blocks in every column except the two edges, column by column. Column x
    /// gets the BlockType whose value is x, and column 5 gets blockA, so the result depends on the
    /// enum's numeric order.
    /// </summary>
    public void UseItemPaint()
    {
        for (int x = 1; x < Global._blockWidthCount - 1; x++)
        {
            for (int y = 0; y < Global._blockHeightCount; y++)
            {
                if (this._blockList[x][y].Type > BlockType.none && this._blockList[x][y].Type < BlockType.blockRewardCherry)
                {
                    if (x == 5)
                    {
                        this._blockList[x][y].Type = BlockType.blockA;
                    }
                    else
                    {
                        this._blockList[x][y].Type = (BlockType)x;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Five tries, each turning one random idle ordinary block into a rainbow. A try that finds no
    /// block changes nothing.
    /// </summary>
    public void UseItemRainbowParty()
    {
        for (int i = 0; i < 5; ++i)
        {
            int _startIndex = UnityEngine.Random.Range(0, this.randomBlocks.Length);
            int _checkCount = this.randomBlocks.Length;
            while (true)
            {
                if (this.randomBlocks[_startIndex].Type > BlockType.none &&
                    this.randomBlocks[_startIndex].Type < BlockType.blockRewardCherry &&
                    this.randomBlocks[_startIndex].State == BlockState.eIdle)
                {
                    this.randomBlocks[_startIndex].Type = BlockType.blockRainbow;
                    break;
                }

                _startIndex++;
                if (_startIndex >= this.randomBlocks.Length)
                {
                    _startIndex = 0;
                }
                _checkCount--;
                if (_checkCount < 0)
                {
                    break;
                }
            }
        }
        Global.AudioPlay(Global.instance._audioBlockRainbowGet);
    }

    /// <summary>
    /// Arms the three timed drops for BlockUpdata and places two time items right away on random
    /// eligible blocks that have no item.
    /// </summary>
    public void SetTimeBonusItem()
    {
        this.makeTimeBonusItem0 = true;
        this.makeTimeBonusItem1 = true;
        this.makeTimeBonusItem2 = true;

        for (int i = 0; i < 2; ++i)
        {
            int _startIndex = UnityEngine.Random.Range(0, this.randomBlocks.Length);
            int _checkCount = this.randomBlocks.Length;
            while (true)
            {
                if (this.randomBlocks[_startIndex].Type > BlockType.none &&
                    this.randomBlocks[_startIndex].Type < BlockType.blockRewardCherry &&
                    this.randomBlocks[_startIndex].Type != BlockType.blockKeyBoss &&
                    this.randomBlocks[_startIndex].Type != BlockType.blockBall &&
                    this.randomBlocks[_startIndex].Type != BlockType.blockThunder &&
                    this.randomBlocks[_startIndex].itemItem == null &&
                    this.randomBlocks[_startIndex].State == BlockState.eIdle)
                {
                    this.randomBlocks[_startIndex].SetItem(RewardItemType.TIME);
                    break;
                }

                _startIndex++;
                if (_startIndex >= this.randomBlocks.Length)
                {
                    _startIndex = 0;
                }
                _checkCount--;
                if (_checkCount < 0)
                {
                    break;
                }
            }
        }
        Global.AudioPlay(Global.instance._audioBlockRainbowGet);
    }

    /// <summary>
    /// Shown once per device: the PlayerPrefs key marks the help as seen and the game is paused. It
    /// is skipped once time is up.
    /// </summary>
    public void HelpKey()
    {
        if (this.isTimesUp == false && !PlayerPrefs.HasKey("checkHelpKey"))
        {
            PlayerPrefs.SetInt("checkHelpKey", 1);

            PopupHelp _temp = TopUIManager.instance.OpenPopupHelp().GetComponent<PopupHelp>();
            _temp._textData = EString.eHelpBossKey;
            _temp._imageData = "Texture/helpBoss";
            GameManager.instance.GamePause();
        }
    }

    /// <summary>
    /// StopAllCoroutines ends every coroutine on this component, including any effect coroutine
    /// that has not yet set canSelectBlock back to true.
    /// </summary>
    public void StopGeneratingItem()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Local position of the block at list position [x][y], which is row y once BlockUpdata has
    /// reindexed the column.
    /// </summary>
    public Vector3 GetBlockPosition(int x, int y)
    {
        return _blockList[x][y].transform.localPosition;
    }
}
