using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests that drive it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player against an in-process server stand-in, as the README's start does.</summary>
public sealed class Play : IDisposable
{
	public readonly GameServer Server = new GameServer();

	public Play()
	{
		KTPlay.scores.Clear();	// no scores reported by an earlier test's player
		Server.Start();
	}

	/// <summary>The player's data folder (PlayerPrefs); the same for every Boot of one Play.</summary>
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public void Boot()
	{
		PopupBase.sDepthCount = 0;	// a new program start: no popups of an earlier run in this process
		ViewRank.firstRank = true;	// likewise the first lobby visit, which shows notices and last week's ranking
		PopupLastWeekRanking._end = false;
		PopupItemShopN._selectFriend = null;	// no friend helper picked for the next game
		UICamera.ResetLockInput();	// nor input locked by an earlier run's flying clover
		Global.scene_levelUp = false;	// nor a level-up of an earlier run's last game
		Global.bossHP = -1;	// nor a boss fight of an earlier run (the program starts with no boss HP)
		Global._bossPrevHp = 0;
		TimesUp.popupEnd = false;	// nor an earlier game's times-up ended
		// nor items picked for an earlier run's game (a quick start sends the picks again)
		Array.Clear(Global.freeItemUseTemp, 0, Global.freeItemUseTemp.Length);
		Array.Clear(Global.ItemUseTemp, 0, Global.ItemUseTemp.Length);
		Global.PowerUpItemReset();
		// and the item shop's first opening shows today's mission again
		typeof(PopupItemShopN).GetField("ms_bOpenDailyMissionPopup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		Player.Host.Boot(Player.Settings.Parse(new[] {
			"--server", "http://127.0.0.1:" + Server.Port + "/svc/", "--data", Data, "--speed", "10" }));
	}

	/// <summary>A returning player (above level 1 or exp > 0: no prologue) boots as a new guest and waits until the lobby takes input.</summary>
	public void BootToLobby(bool boot = true)
	{
		LogIn(boot);
		// The lobby start shows the attendance event first (the server has one); the player closes it.
		const string attendance = "/MenuTopUIRoot/Camera/Anchor center/PopupAttendanceEvent(Clone)";
		Until(() => Application.loadedLevelName == "Menu" && (ViewRank.startWorkEnd || GameObject.Find(attendance) != null));
		if (!ViewRank.startWorkEnd) Do("wait 1", "send " + attendance + " BtnClose");
		Until(() => ViewRank.startWorkEnd);
	}

	/// <summary>A returning player boots as a new guest, logs in and waits for the lobby scene
	/// (boot false: the test booted the player already, to set something up first).</summary>
	public void LogIn(bool boot = true)
	{
		if (Server.State.exp == 0 && Server.State.lev == 1) Server.State.exp = 10;
		if (boot) Boot();
		SignUp();
		Until(() => Application.loadedLevelName == "Menu");
	}

	/// <summary>At the title: start, agree to play as a guest, and send the nickname.</summary>
	public void SignUp(string nickname = "Poko-1")
	{
		const string anchor = "/LoadUIRoot/Camera/Anchor";
		Do("wait 1", "send " + anchor + "/ViewLoad BtnStart");
		Until(() => GameObject.Find(anchor + "/PopupAgreeGuestLogin(Clone)") != null);
		Do("send " + anchor + "/PopupAgreeGuestLogin(Clone) OnClickYes",
			"type " + anchor + "/PopupNickname(Clone)/_nicknameText " + nickname,
			"send " + anchor + "/PopupNickname(Clone) OnSubmit");
	}

	public void Do(params string[] lines)
	{
		foreach (string line in lines)
			Player.Host.Execute(line);
	}

	/// <summary>Runs frames until the condition holds; fails after that much game time.</summary>
	public void Until(Func<bool> condition, float gameSeconds = 60f)
	{
		for (float t = 0; !condition(); t += EngineHost.FrameSeconds)
		{
			Assert.True(t < gameSeconds, "timed out; exceptions: " + string.Join("\n", EngineHost.Exceptions));
			EngineHost.Run(EngineHost.FrameSeconds);
		}
	}

	public void Dispose()
	{
		Server.Stop();
		EngineHost.Reset();
	}
}
