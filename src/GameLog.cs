/*
 * Base log record that stamps Global.GetTime() at construction; ToString gives the type and
 * timestamp as integers, and subclasses extend that string.
 */
using System;
using System.Collections.Generic;

public abstract class GameLog {
	public enum LogType {
		GameLog,
		MasterDataLog			= 1,
		BlockRemoveLog			= 2,
	}
	public LogType type	{
		get;
		set;
	}

	private int timeStamp {
		get;
		set;
	}

	public GameLog(LogType type) {
		timeStamp = Global.GetTime();
		this.type = type;
	}

	/// <summary>
	/// Subclasses that skip this override throw when GameLogger.Write fills them.
	/// </summary>
	public virtual void SetParams(List<object> paramList) {
		throw new NotSupportedException();
	}

	public override string ToString ()
	{
		return string.Format ("{0},{1}", (int)type, timeStamp);
	}
}
