/*
 * Recomputes a score from the game log list and accepts a claimed score only on exact equality.
 * The first MasterDataLog supplies the constants, and without one verification fails. Each
 * BlockRemoveLog adds a combo-scaled pang score plus attack-block bonuses, other logs add nothing,
 * and every step truncates to int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System.Diagnostics;

public class NormalGameVerifier : GameVerifierInterface {
	public NormalGameVerifier() {}
	
	public bool VerifyScore(int scoreToBeVerified, List<GameLog> gameLogList) {
		MasterDataLog masterDataLog = FindMasterDataLog(gameLogList);
		if( masterDataLog == null )
			return false;
		
		int totalScore = 0;
		foreach( GameLog log in gameLogList ) {
			int logScore = GetScore(log, masterDataLog);
			totalScore += logScore;
		}
		UnityEngine.Debug.LogError(GetType().Name+"::" + new StackFrame(0, true).GetMethod().Name + " - scoreToBeVerified : " + scoreToBeVerified);
		UnityEngine.Debug.LogError(GetType().Name+"::" + new StackFrame(0, true).GetMethod().Name + " - totalScore : " + totalScore);
		if( totalScore == scoreToBeVerified )
			return true;
		else
			return false;
	}
				
	private MasterDataLog FindMasterDataLog(List<GameLog> gameLogList) {
		MasterDataLog masterDataLog = null;		
		try {
			// Find gives null when no entry matches.
			masterDataLog = gameLogList.Find((GameLog log) => log.type.Equals(GameLog.LogType.MasterDataLog)) as MasterDataLog;
		} catch (ArgumentNullException e) {
			UnityEngine.Debug.LogError(e.ToString ());
			return null;
		}
		
		return masterDataLog;
	}
	
	private int GetScore(GameLog log, MasterDataLog masterDataLog) {
		int score = 0;
		if( log.type == GameLog.LogType.BlockRemoveLog ) {
			BlockRemoveLog blockRemoveLog = log as BlockRemoveLog;
			
			// Example: 4 blocks, pangScore 10, combo 2 and comboScore 0.1 give 160 × 1.2 = 192; a
			// negative combo counts as 0.
			score = (int)(GetPangScore(blockRemoveLog.removedBlockCount, masterDataLog.pangScore) * (1 + Mathf.Max(0, blockRemoveLog.currentComboCount) * masterDataLog.comboScore));
			int bonus = 3;
			if( blockRemoveLog.removedBlockCount >= bonus )
				score += GetAttackBlockScore(blockRemoveLog, masterDataLog);
			// Bonuses total one for 3 or 4 blocks, plus one per block beyond 4, so 6 blocks give
			// 3.
			for( int i = bonus + 1 ; i < blockRemoveLog.removedBlockCount ; ++i ) {
				score += GetAttackBlockScore(blockRemoveLog, masterDataLog);	
			}
		}
		return score;
	}
	
	private int GetAttackBlockScore(BlockRemoveLog blockRemoveLog, MasterDataLog masterDataLog) {
		float power = masterDataLog.attackBlockPower;
		if( blockRemoveLog.comboType == BlockRemoveLog.ComboType.Star ) {
			// Example: power 2, starModePower 1.5 and blockAttackScore 10 give 30 for Star and 20
			// otherwise.
			power *= masterDataLog.starModePower;
		} 
		
		return (int)(power * masterDataLog.blockAttackScore);
	}
	
	private int GetPangScore(int removedBlockCount, int pangScore) {
		float bonus = 1;
		
		if( removedBlockCount >= 6 && removedBlockCount <= 8) {
			bonus = 1.5f;
		} else if(removedBlockCount >= 9) {
			bonus = 2f;
		}
		
		// Blocks squared times pangScore times bonus: 9 blocks at 10 give 81 × 10 × 2 = 1620.
		return (int)(removedBlockCount * removedBlockCount * pangScore * bonus);
	}
}
