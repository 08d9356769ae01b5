/*
 * Keeps one static list of log records. Write creates a record for the type, fills it from
 * positional parameters, appends it and returns it; Reset empties the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 게임 진행 로그를 생성 및 기록하는 클래스.
/// </summary>
public static class GameLogger
{
	private static class GameLogFactory {
		public static GameLog Create(GameLog.LogType type) {
			// Any other type, such as GameLog, throws ArgumentException.
			if( type.Equals(GameLog.LogType.MasterDataLog) )
				return new MasterDataLog();
			else if( type.Equals(GameLog.LogType.BlockRemoveLog) )
				return new BlockRemoveLog();
			else
				throw new ArgumentException();
		}
	}

	public static System.Collections.Generic.List<GameLog> logList = new List<GameLog>();

	public static List<GameLog> GetList() {
		return logList;
	}

	public static void Reset() {
		logList.Clear();
	}
	
	public static GameLog Write(GameLog.LogType type, List<object> paramList) {
		GameLog log = GameLogFactory.Create(type);
		// A failing cast in SetParams throws before Add, so bad input is never listed.
		log.SetParams(paramList);
		logList.Add(log);
		return log;
	}
}
