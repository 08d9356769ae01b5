using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameRulesTests
{

	// The score the game gives a pang (LevelManager.GetPangScore) is the one the server-side rule
	// (NormalGameVerifier) recomputes from the game log: chains below, at and above the 6-8 (x1.5)
	// and 9+ (x2) steps, with a pang score that makes x1.5 truncate.
	[Fact]
	public void PangScoreAgreesWithTheVerifier()
	{
		int oldPangScore = Global.pangScore;
		try
		{
			LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
			var verifier = new NormalGameVerifier();
			foreach (int pangScore in new[] { 10, 7 })
			{
				Global.pangScore = pangScore;
				for (int n = 1; n <= 12; n++)
				{
					// One pang of n blocks at combo 0 with no attack bonus: the verifier's total is its pang score.
					var logs = new List<GameLog> {
						GameLogger.Write(GameLog.LogType.MasterDataLog, new List<object> { 0.1f, pangScore, 0f, 1f, 0f }),
						GameLogger.Write(GameLog.LogType.BlockRemoveLog, new List<object> { n, 0, BlockRemoveLog.ComboType.Normal }),
					};
					int score = level.GetPangScore(n);
					Assert.True(verifier.VerifyScore(score, logs), "pangScore " + pangScore + ", " + n + " blocks: " + score);
				}
			}
			Global.pangScore = 10;
			Assert.Equal(new[] { 250, 540, 960, 1620 }, new[] { level.GetPangScore(5), level.GetPangScore(6), level.GetPangScore(8), level.GetPangScore(9) });
		}
		finally
		{
			Global.pangScore = oldPangScore;
			GameLogger.Reset();
			EngineHost.Reset();
		}
	}

	// In a Game scene the clock stands still through the countdown, runs down with game time once
	// play starts, and at zero the game ends: the state turns to eEnd, GameEnd() holds and the
	// times-up popup plays to its end.
	[Fact]
	public void ClockRunsDownAndEndsTheGame()
	{
		using (var play = new Play())
		{
			play.LogIn();

			EngineHost.LoadScene("Game");
			play.Until(() => GameManager.instance.State == GameState.ePlay);
			Assert.Equal((float)Global._gameTime, Global._leftGameTime, 1);

			play.Do("wait 2");
			Assert.Equal(Global._gameTime - 2f, Global._leftGameTime, 1);
			Assert.False(GameManager.instance.GameEnd());

			play.Until(() => GameObject.Find("/MenuTopUIRoot/Camera/Anchor center/TimesUP(Clone)") != null, Global._gameTime);
			Assert.Equal(GameState.eEnd, GameManager.instance.State);
			Assert.Equal(0f, Global._leftGameTime);
			play.Until(() => GameManager.instance.GameEnd(), 10f);
			play.Until(() => TimesUp.popupEnd, 10f);
			Assert.Null(GameObject.Find("/MenuTopUIRoot/Camera/Anchor center/TimesUP(Clone)"));
		}
	}
}
