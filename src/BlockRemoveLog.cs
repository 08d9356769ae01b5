/*
 * Log entry for one block removal: removed-block count, combo count and combo kind, which ToString
 * appends as integers after the base type and timestamp.
 */
using System.Collections.Generic;

public class BlockRemoveLog : GameLog {

	public enum ComboType {
		Normal,
		Fever,
		Star
	}

	public BlockRemoveLog() : base(GameLog.LogType.BlockRemoveLog) {
	}

	public int removedBlockCount
	{
		get;
		set;
	}

	public int currentComboCount
	{
		get;
		set;
	}

	public ComboType comboType
	{
		get;
		set;
	}

	/// <summary>
	/// Items 0 to 2 must be a boxed int, an int, and a ComboType or int, or the casts throw.
	/// </summary>
	public override void SetParams (List<object> paramList)
	{
		this.removedBlockCount = (int)paramList[0];
		this.currentComboCount = (int)paramList[1];
		this.comboType = (ComboType)paramList[2];
	}

	public override string ToString ()
	{
		return string.Format ("{0},{1},{2},{3}", base.ToString(), removedBlockCount, currentComboCount, (int)comboType);
	}
}
