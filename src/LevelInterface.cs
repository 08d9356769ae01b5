/*
 * Contract for a level's block setup and spawning; PopAnimal returns a BlockType, and
 * ReserveSupportAnimal returns an IEnumerator for coroutine-style use.
 */
using System.Collections;


/// <summary>
/// Level의 인터페이스
/// </summary>
public interface LevelInterface
{	
	void ReserveAnimal();
	void ChangeBlockToPreset();

	IEnumerator ReserveSupportAnimal();
	BlockType PopAnimal();
	void PrepareBlockType();
	void EnableBossKey();
	
	void InitEvent();
	bool MakeTutorialBlock();
	void MakeBlocks();
	void SetLuck();
	void MakeAnimalBlock();
	void MakeRainbowBlock();
	void MakeThunderBlock();
	void MakeEventBlock ();
	void MakeBossKeyBlock();
	void MakeNewBlocks();
}
