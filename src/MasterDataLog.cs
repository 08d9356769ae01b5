/*
 * Log record holding the scoring constants that NormalGameVerifier needs to recompute a score; it
 * keeps the base ToString, so only the type and timestamp are written.
 */
using System.Collections.Generic;

public class MasterDataLog : GameLog {
	public MasterDataLog() : base(GameLog.LogType.MasterDataLog) {
	}

	public float comboScore
	{
		get;
		set;
	}

	public int pangScore
	{
		get;
		set;
	}

	public float attackBlockPower
	{
		get;
		set;
	}

	public float starModePower
	{
		get;
		set;
	}

	public float blockAttackScore
	{
		get;
		set;
	}

	/// <summary>
	/// Expects a boxed float, int, float, float, float; an int boxed where a float is expected
	/// throws InvalidCastException.
	/// </summary>
	public override void SetParams (List<object> paramList)
	{
		this.comboScore = (float)paramList[0];
		this.pangScore = (int)paramList[1];
		this.attackBlockPower = (float)paramList[2];
		this.starModePower = (float)paramList[3];
		this.blockAttackScore = (float)paramList[4];
	}	
}
