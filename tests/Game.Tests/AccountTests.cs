using System;
using System.IO;
using UnityEngine;
using Xunit;

// Boot variants, options and account, background services.
public class AccountTests
{
	const string Anchor = "/LoadUIRoot/Camera/Anchor";

	// A name the server says is taken keeps the nickname popup open with the "already used"
	// message, and no profile is made.
	[Fact]
	public void TakenNicknameIsRefusedAndThePopupStays()
	{
		using (var play = new Play())
		{
			play.Boot();
			play.Do("wait 1", "send " + Anchor + "/ViewLoad BtnStart");
			play.Until(() => GameObject.Find(Anchor + "/PopupAgreeGuestLogin(Clone)") != null);
			// the game's texts come from LanguagePack's Chinese table
			Assert.Equal("通知", GameObject.Find(Anchor + "/PopupAgreeGuestLogin(Clone)").GetComponent<PopupAgreeGuestLogin>()._title.text);
			play.Do("send " + Anchor + "/PopupAgreeGuestLogin(Clone) OnClickYes");
			Assert.Equal("生成昵称", GameObject.Find(Anchor + "/PopupNickname(Clone)").GetComponent<PopupNickname>()._title.text);
			play.Do("type " + Anchor + "/PopupNickname(Clone)/_nicknameText Momo",  // a friend's name
				"send " + Anchor + "/PopupNickname(Clone) OnSubmit");
			play.Until(() => GameObject.Find(Anchor + "/PopupSimpleMessage(Clone)") != null);
			play.Do("wait 1");
			Assert.StartsWith("已使用的昵称", GameObject.Find(Anchor + "/PopupSimpleMessage(Clone)").GetComponent<PopupSimpleMessage>()._text.text);
			Assert.NotNull(GameObject.Find(Anchor + "/PopupNickname(Clone)"));
			Assert.False(PlatformManager.Instance.IsKTLoginCompleted());
			Assert.Equal("Load", Application.loadedLevelName);
		}
	}

	// A name with a character the local check refuses never reaches the server; a banned word is
	// refused by the server with its own message.
	[Fact]
	public void InvalidAndBannedNicknamesAreRefused()
	{
		using (var play = new Play())
		{
			play.Boot();
			play.SignUp("Poko 1");
			play.Do("wait 1");
			PopupSimpleMessage message = GameObject.Find(Anchor + "/PopupSimpleMessage(Clone)").GetComponent<PopupSimpleMessage>();
			Assert.StartsWith("无法使用特殊文字", message._text.text);
			play.Do("send " + Anchor + "/PopupSimpleMessage(Clone) BtnYes", "wait 1",
				"type " + Anchor + "/PopupNickname(Clone)/_nicknameText PokoGM",
				"send " + Anchor + "/PopupNickname(Clone) OnSubmit");
			play.Until(() => GameObject.Find(Anchor + "/PopupSimpleMessage(Clone)") != null);
			play.Do("wait 1");
			message = GameObject.Find(Anchor + "/PopupSimpleMessage(Clone)").GetComponent<PopupSimpleMessage>();
			Assert.StartsWith("禁止使用的昵称", message._text.text);
			Assert.NotNull(GameObject.Find(Anchor + "/PopupNickname(Clone)"));
			Assert.Equal(string.Empty, play.Server.State.nickName);
		}
	}

	// A player who signed in with the platform before (AUTO_LOGIN kept) starts without the start
	// button and without nickname popups, and the server logs the platform account's user in.
	[Fact]
	public void ReturningPlatformPlayerLogsInAutomatically()
	{
		using (var play = new Play())
		{
			play.Server.State.exp = 10;
			play.Server.State.accounts["UC_uc" + SystemInfo.deviceUniqueIdentifier] = "user7";
			Application.persistentDataPath = play.Data;
			Directory.CreateDirectory(play.Data);
			PlayerPrefs.SetInt("AUTO_LOGIN", 0);
			PlayerPrefs.SetString("KTPlay.nickname." + SystemInfo.deviceUniqueIdentifier, "Poko-7");
			PlayerPrefs.Save();
			play.Boot();
			play.Until(() => Application.loadedLevelName == "Menu" && TopUI.instance != null);
			Assert.Equal(LoginType.PLATFORM, DataManager.instance.loginType);
			Assert.Equal("user7", play.Server.State.userId);
			Assert.Equal("Poko-7", play.Server.State.nickName);
		}
	}

	// Signing in with the platform on a device whose guest has a record (the platform account is
	// new) asks at the title whether to bind that record; Yes binds it (auth/changeNormalUser) and
	// the guest's user logs in.
	[Fact]
	public void PlatformLoginAtTheTitleBindsTheGuestRecord()
	{
		using (var play = new Play())
		{
			play.Server.State.exp = 10;
			play.Server.State.lev = 6;
			play.Server.State.nickName = "Poko-3";
			play.Server.State.accounts["UC_" + SystemInfo.deviceUniqueIdentifier] = "user3";	// the guest id off Android: the device id
			Application.persistentDataPath = play.Data;
			Directory.CreateDirectory(play.Data);
			PlayerPrefs.SetInt("AUTO_LOGIN", 0);
			PlayerPrefs.SetString("KTPlay.nickname." + SystemInfo.deviceUniqueIdentifier, "Poko-3");
			PlayerPrefs.Save();
			play.Boot();
			play.Until(() => GameObject.Find(Anchor + "/PopupQuestion(Clone)") != null);
			string question = GameObject.Find(Anchor + "/PopupQuestion(Clone)").GetComponent<PopupQuestion>().desc.text;
			Assert.StartsWith("Poko-3的游戏记录6存在", question);
			play.Do("send " + Anchor + "/PopupQuestion(Clone) OnClickYes");
			play.Until(() => Application.loadedLevelName == "Menu" && TopUI.instance != null);
			Assert.Equal("user3", play.Server.State.accounts["UC_uc" + SystemInfo.deviceUniqueIdentifier]);
			Assert.Equal("user3", play.Server.State.userId);
		}
	}

	const string Top = "/MenuTopUIRoot/Camera/Anchor center";
	const string Option = Top + "/PopupOption(Clone)";

	// A new guest with progress, through agreement and nickname, into the lobby.
	static void GuestToLobby(Play play)
	{
		play.BootToLobby();
		play.Do("wait 2");
	}

	static void OpenOptions(Play play)
	{
		play.Do("send /MenuTopUIRoot/_panelTop/TopUI BtnOption");
		play.Until(() => GameObject.Find(Option) != null);
		play.Do("wait 1");
	}

	// What the game logged (Debug.Log goes to standard output) while the commands ran.
	static string Logged(Play play, params string[] lines)
	{
		TextWriter old = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { play.Do(lines); }
		finally { Console.SetOut(old); }
		return log.ToString();
	}

	static bool Title()
	{
		return Application.loadedLevelName == "Load" && ViewLoad.Instance != null && ViewLoad.IsWaitingStartButton && DataManager.instance != null;
	}

	// The options panel shows the version and SNO; the sound toggles are kept in SaveManager and
	// stop the lobby music; the receive-clover setting turns off after the confirmation; the event
	// button opens the event page.
	[Fact]
	public void OptionsToggleSoundsAndCloverAndOpenTheEventPage()
	{
		using (var play = new Play())
		{
			GuestToLobby(play);
			OpenOptions(play);
			PopupOption option = PopupOption._instance;
			Assert.Equal("VER: 1.0.0(BUILD1)", option._textInfo.text);
			Assert.Equal("SNO: " + DataManager.instance.userProfile.sno, option._textInfoUserId.text);
			Assert.Equal("设置", option._title.text);

			play.Do("send " + Option + " BtnEffect", "send " + Option + " BtnBgm");
			Assert.Equal(0, SaveManager.GetInt("optionEff", 1));
			Assert.Equal(0, SaveManager.GetInt("optionBgm", 1));
			Assert.False(option._btnEffect.gameObject.activeSelf);
			Assert.True(option._btnEffect2.gameObject.activeSelf);
			Assert.False(option._btnBgm.gameObject.activeSelf);
			Assert.False(M_UIManager._instance.audio.isPlaying);

			play.Do("send " + Option + " BtnLineMessage");
			play.Until(() => GameObject.Find(Top + "/PopupMessage(Clone)") != null);
			play.Do("wait 1", "send " + Top + "/PopupMessage(Clone) BtnYes", "wait 1");
			Assert.False(DataManager.instance.userProfile.scoreInfo.receiveClover);
			Assert.False(play.Server.State.receiveClover);
			Assert.True(option._btnLineMessage2.gameObject.activeSelf);

			string log = Logged(play, "send " + Option + " BtnEvent");
			Assert.Contains("OpenURL: " + PopupOption.eventUrl, log);
		}
	}

	// A guest binds the platform account from the options (auth/changeNormalUser), confirms, and
	// the game restarts signed in with the platform; logging out then returns to the title, which
	// waits for the start button again.
	[Fact]
	public void GuestSwitchesToThePlatformAccountThenLogsOut()
	{
		using (var play = new Play())
		{
			GuestToLobby(play);
			string guestUser = play.Server.State.userId;
			OpenOptions(play);
			play.Do("send " + Option + " BtnSwitchAccount");
			play.Until(() => GameObject.Find(Top + "/PopupQuestion(Clone)") != null);
			play.Do("send " + Top + "/PopupQuestion(Clone) OnClickYes");
			play.Until(() => GameObject.Find(Top + "/PopupMessage(Clone)") != null);
			Assert.Equal(guestUser, play.Server.State.accounts["UC_uc" + SystemInfo.deviceUniqueIdentifier]);
			play.Do("wait 1", "send " + Top + "/PopupMessage(Clone) BtnYes");

			// the restart signs in with the platform, without the start button or a nickname
			play.Until(() => Application.loadedLevelName == "Menu" && TopUI.instance != null && DataManager.instance.isLogin);
			Assert.Equal(LoginType.PLATFORM, DataManager.instance.loginType);
			Assert.Equal(guestUser, play.Server.State.userId);
			play.Do("wait 2");

			OpenOptions(play);
			Assert.True(PopupOption._instance._btnLogout.gameObject.activeSelf);
			play.Do("send " + Option + " BtnLogout");
			play.Until(Title);
			Assert.False(PlayerPrefs.HasKey("AUTO_LOGIN"));
			play.Do("wait 2");
			Assert.Equal(LoginType.GUEST, DataManager.instance.loginType);
		}
	}

	// Unregister stays locked until CONFIRM is typed (in any case); confirming restarts at the title.
	[Fact]
	public void UnregisterUnlocksOnConfirmAndRestarts()
	{
		using (var play = new Play())
		{
			GuestToLobby(play);
			OpenOptions(play);
			play.Do("send " + Option + " BtnUnregister");
			const string Unregister = Top + "/PopupUnregister(Clone)";
			play.Until(() => GameObject.Find(Unregister) != null);
			PopupUnregister popup = PopupUnregister.instance;
			play.Do("type " + Unregister + "/input confirm?", "send " + Unregister + " OnInputChanged");
			Assert.True(popup.confirmClipping.activeSelf);
			play.Do("type " + Unregister + "/input confirm", "send " + Unregister + " OnInputChanged");
			Assert.False(popup.confirmClipping.activeSelf);
			play.Do("send " + Unregister + " BtnConfirm");
			play.Until(Title);
		}
	}

	// Server codes at the title: 8 (update) shows its text and OK opens the update page; 6
	// (maintenance) shows its text; any other refusal before the lobby shows the error popup. Each
	// OK restarts at the title.
	[Fact]
	public void UpdateMaintenanceAndErrorPopupsAtTheTitle()
	{
		using (var play = new Play())
		{
			// The server refuses from now on with that code; the start button shows the error popup.
			System.Func<int, string, string> refuse = (code, message) =>
			{
				play.Server.State.failCode = code;
				play.Server.State.failMessage = message;
				play.Do("wait 1", "send " + Anchor + "/ViewLoad BtnStart");
				play.Until(() => GameObject.Find("/UIRootError(Clone)") != null);
				play.Do("wait 1");
				return GameObject.Find("/UIRootError(Clone)").GetComponent<PopupError>()._text.text;
			};
			play.Boot();
			Assert.Equal("Please update(Error Code: " + (int)ErrorCode.NETWORK_ERROR + ")", refuse(8, "Please update|http://update.example/app"));
			string log = Logged(play, "send /UIRootError(Clone) BtnOk");
			Assert.Contains("OpenURL: http://update.example/app", log);
			play.Until(Title);

			Assert.StartsWith("Down for maintenance(", refuse(6, "Down for maintenance"));
			play.Do("send /UIRootError(Clone) BtnOk");
			play.Until(Title);

			Assert.Contains("broken(99)", refuse(99, "broken"));
			play.Do("send /UIRootError(Clone) BtnOk");
			play.Until(Title);
		}
	}

	// In the lobby a refused request offers a retry: Yes sends the same request again (the gem
	// shop then opens); Close restarts at the title.
	[Fact]
	public void NetworkRetryResendsOrRestarts()
	{
		using (var play = new Play())
		{
			GuestToLobby(play);
			const string Retry = Top + "/PopupNetworkRetryMessage(Clone)";
			play.Server.State.failCode = 99;
			play.Do("send /MenuTopUIRoot BtnJewelryShop");
			play.Until(() => GameObject.Find(Retry) != null);
			play.Server.State.failCode = 0;
			play.Do("wait 1", "send " + Retry + " BtnYes");
			play.Until(() => GameObject.Find(Retry) == null && GameObject.Find(Top + "/PopupJewelryShop(Clone)") != null);
			play.Do("wait 2", "send " + Top + "/PopupJewelryShop(Clone) BtnClose", "wait 2");
			Assert.Null(PopupJewelryShop.instance);

			play.Server.State.failCode = 99;
			play.Do("send /MenuTopUIRoot BtnJewelryShop");
			play.Until(() => GameObject.Find(Retry) != null);
			play.Do("wait 1", "send " + Retry + " BtnClose");
			play.Until(Title);
		}
	}

	// Analytics start with the platform manager and the KTPlay sign-in sets the performance
	// profile; a score left unreported from an earlier run is sent to the leaderboard at the next
	// login and then cleared; Escape in the lobby asks the channel SDK to exit.
	[Fact]
	public void PendingScoreIsReportedAtLoginAndEscapeExitsThroughTheSdk()
	{
		using (var play = new Play())
		{
			Application.persistentDataPath = play.Data;
			Directory.CreateDirectory(play.Data);
			PlayerPrefs.SetInt(PlatformManager.REPORT_SCORE_KEY, 54321);
			PlayerPrefs.Save();
			TextWriter old = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try { GuestToLobby(play); }
			finally { Console.SetOut(old); }
			Assert.Contains("Umeng.Analytics.StartWithAppKeyAndChannelId", log.ToString());
			Assert.Contains("PerftestManager.setProfile", log.ToString());
			Assert.False(PlayerPrefs.HasKey(PlatformManager.REPORT_SCORE_KEY));
			Assert.Equal(54321, DataManager.instance.userProfile.scoreInfo.bestScore);

			Assert.Contains("UCGameSdk.exitSDK", Logged(play, "key escape"));
		}
	}

	// Going to the background pauses the analytics session; coming back after longer than the
	// server's focusReboot restarts the game at the title.
	[Fact]
	public void LongBackgroundRestartsAtTheTitle()
	{
		using (var play = new Play())
		{
			int reboot = ServerMasterData.Level._focusReboot;
			ServerMasterData.Level._focusReboot = 1;
			try { GuestToLobby(play); }
			finally { ServerMasterData.Level._focusReboot = reboot; }
			Assert.Contains("Umeng.Analytics.onPause", Logged(play, "background 3"));
			play.Until(Title);
		}
	}
}
