using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Boss battle, bonus stage, credit stage, tutorials, level-up and rank-up, each from the program's
// start in the player.
public class SpecialTests
{
	const string Popups = "/MenuTopUIRoot/Camera/Anchor center/";
	const string Tutorial = "/MenuTopUIRoot/_anchorBottom/Tutorial(Clone)";

	// A first-time player (level 1, no experience) logs in, watches the prologue (its cut ends are
	// animation events, sent here), plays the basic tutorial on the fixed board (a chain of 3, a
	// chain of 7 that makes a bomb, the bomb, the rainbow), the 60 s game that follows it, and
	// goes from the result to the lobby (through the rank-up scene when the score passes a virtual
	// friend's); the tutorial's 200 cherries are in the result and on the server.
	[Fact]
	public void FirstTimePlayerPlaysThePrologueAndTheTutorialGame()
	{
		using (var play = new Play())
		{
			play.Boot();
			play.SignUp();
			play.Until(() => Application.loadedLevelName == "Prologue");
			for (int i = 1; i <= 5; i++)
				play.Do("send /Prologue Cut" + i + "End", "send /Prologue BtnNext");
			play.Until(() => GameObject.Find(Tutorial + "/_textInfo") != null && GameObject.Find(Tutorial + "/_textInfo").GetComponent<UILabel>().text != "");
			Assert.Equal("Game", Application.loadedLevelName);

			PlayBasicTutorial(play);
			play.Until(() => GameObject.Find(Popups + "PopupNewBestRecord(Clone)") != null, 90);
			Assert.True(Global._cherryCount >= 200);
			Assert.Equal(Global.lastScore, play.Server.State.scores[0]);

			play.Do("wait 3", "send " + Popups + "PopupNewBestRecord(Clone) BtnClose");
			play.Until(() => PopupResult.instance != null && PopupResult.instance._readynstartText.text == LanguagePack.GetString("Close"));
			Assert.Equal(Global._cherryCount.ToString(), PopupResult.instance._newCherry.text);
			play.Do("wait 3", "send " + Popups + "PopupResult(Clone) BtnClose");
			if (Global._rankingUp)	// a score past the lowest virtual friend's (10,000) goes through the rank-up scene
			{
				play.Until(() => Application.loadedLevelName == "RankUp" && GameObject.Find("/ViewRankUp") != null);
				play.Do("wait 1", "send /ViewRankUp BtnClose");
			}
			play.Until(() => Application.loadedLevelName == "Menu" && TopUI.instance != null);
			Assert.Equal(10000 + Global._cherryCount, play.Server.State.coin);
			Assert.Equal(play.Server.State.coin, Global._allCherryCount);
		}
	}

	// The item shop shows today's mission once a program run (a static flag): closed when open.
	static void CloseMissionPopup(Play play)
	{
		if (GameObject.Find(Popups + "PopupMessage(Clone)") != null) play.Do("send " + Popups + "PopupMessage(Clone) BtnClose");
	}

	// The basic tutorial's steps on its fixed board, from its first OK to its last.
	static void PlayBasicTutorial(Play play)
	{
		play.Do("send " + Tutorial + " BtnOk", "wait 1", "drag 0,4 1,4 2,5");
		Assert.True(Global._score > 0);
		play.Do("wait 8", "drag 2,3 3,3 4,4 5,4 6,5 6,4 6,3", "wait 8", "drag blockBomb", "wait 8",
			"send " + Tutorial + " BtnOk", "wait 1", "drag 3,4", "wait 12",
			"send " + Tutorial + " BtnOk", "wait 1", "send " + Tutorial + " BtnOk", "wait 1", "send " + Tutorial + " BtnOk");
	}

	// The pre-game random boosts (time, rainbow party, painter) come by chance: closed when one is open.
	static void CloseBoostPopup(Play play)
	{
		play.Do("wait 1");
		foreach (MonoBehaviour p in new MonoBehaviour[] { Object.FindObjectOfType<PopupTimeBonus>(), Object.FindObjectOfType<PopupRainbowParty>(), Object.FindObjectOfType<PopupimaPainter>() })
			if (p != null) play.Do("send " + Popups + p.name + " BtnClose");
	}

	// A level-20 player opens the boss battle (item shop in boss mode, then the boss list), starts
	// the first boss (the stand-in's master data asks no key: the present login gives no key count),
	// draws three forest helpers for cherries (play/setforestsupport), reads the first-fight boss
	// tutorial, plays the 60 s without harming the boss, declines the magic seconds, reads the
	// failure tutorial and sees the boss result: setresult_boss stores the cherries (500 for the
	// battle), the boss under attack and the battle's key, and the lobby follows.
	[Fact]
	public void BossBattleFromTheLobbyToTheBossResult()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 20;
			play.BootToLobby();
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnBossBattle", "wait 1");
			CloseMissionPopup(play);
			play.Do("send " + Popups + "PopupItemShopN(Clone) BtnStart", "wait 1");
			Assert.Equal("Monster1", GameObject.Find(Popups + "PopupBossBattle(Clone)/_grid/_monsterItem(Clone)/_monsterName").GetComponent<UILabel>().text);
			play.Do("send " + Popups + "PopupBossBattle(Clone)/_grid/_monsterItem(Clone) BtnStart", "wait 1",
				"send " + Popups + "PopupMessage(Clone) BtnYes");
			play.Until(() => GameObject.Find(Popups + "PopupSupport(Clone)") != null);
			Assert.Equal(0, Global.bossAtkTmp);

			play.Do("wait 1", "send " + Popups + "PopupSupport(Clone) BtnSpecial", "wait 3");
			Assert.Equal(3, Object.FindObjectsOfType<SupportAnimal>().Length);
			play.Do("send " + Popups + "PopupSupport(Clone) BtnClose");
			CloseBoostPopup(play);
			const string tutorial = "/MenuTopUIRoot/_anchorBottom/TutorialBoss(Clone)";
			play.Until(() => GameObject.Find(tutorial) != null);
			play.Do("wait 3", "send " + tutorial + " BtnOk", "wait 1", "send " + tutorial + " BtnOk");

			play.Until(() => GameObject.Find(Popups + "PopupMagicSecondsN(Clone)") != null, 90);
			play.Do("wait 1", "send " + Popups + "PopupMagicSecondsN(Clone) BtnClose");
			play.Until(() => GameObject.Find(tutorial) != null);
			play.Do("wait 3", "send " + tutorial + " BtnOk");
			play.Until(() => PopupBossMonster.instance != null);
			Assert.True(Global.bossHP > 0);
			Assert.Equal(0, play.Server.State.bossatk);
			Assert.Equal(10000 + Global._cherryCount, play.Server.State.coin);
			Assert.Equal(PopupBossMonster.instance._key.text, play.Server.State.bossKey.ToString());

			play.Do("wait 2", "send " + Popups + "PopupBossMonster(Clone) BtnClose");
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
			Assert.False(Global.IsBossStage());
		}
	}

	// Board cells "x,y" of `length` idle blocks of one colour, each next to the one before (within
	// 98.4 of it, BlockManager's rule), or null.
	static string ChainOf(int length)
	{
		List<Block>[] board = BlockManager.instance.blockList;
		var cells = new Dictionary<Block, string>();
		for (int x = 0; x < board.Length; x++)
			for (int y = 0; y < board[x].Count; y++)
				cells[board[x][y]] = x + "," + y;
		foreach (Block start in cells.Keys)
		{
			var chain = new List<Block> { start };
			if (Extend(chain, cells.Keys, length)) return string.Join(" ", chain.ConvertAll(b => cells[b]));
		}
		return null;
	}

	static bool Extend(List<Block> chain, IEnumerable<Block> blocks, int length)
	{
		if (chain.Count == length) return true;
		Block last = chain[chain.Count - 1];
		foreach (Block b in blocks)
		{
			if (chain.Contains(b) || b.Type != chain[0].Type || b.State != BlockState.eIdle || b.Type >= BlockType.eNum || !b.canSelect) continue;
			if (Vector3.Distance(b.transform.localPosition, last.transform.localPosition) > 98.4f) continue;
			chain.Add(b);
			if (Extend(chain, blocks, length)) return true;
			chain.RemoveAt(chain.Count - 1);
		}
		return false;
	}

	// Today's mission is cleared (the server says so at login): the item shop's second opening
	// (its first starts the day's mission) offers the bonus stage; the 30 s night stage is played
	// with chains of 4 or more for cherries; the lucky spin (shop/drawCherryLckySpn) multiplies them
	// and gives a clover; the cherries are on the server and in the lobby.
	[Fact]
	public void BonusStageAfterTheDailyMissionEndsInTheLuckySpin()
	{
		using (var play = new Play())
		{
			play.Server.State.mission.clearflg = 1;
			play.BootToLobby();
			int clovers = play.Server.State.clover;
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnReady", "wait 1");
			CloseMissionPopup(play);
			play.Do("send " + Popups + "PopupItemShopN(Clone) BtnClose", "wait 1", "send /M_Script/MenuUIRoot(Clone) BtnReady", "wait 1");
			Assert.NotNull(GameObject.Find(Popups + "PopupDailyComplete(Clone)"));
			play.Do("send " + Popups + "PopupDailyComplete(Clone) BtnBonusStage");
			Assert.Equal(2, Global._dailyMissionClearFlag);
			play.Until(() => Application.loadedLevelName == "Game" && GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
			Assert.IsType<BonusStage>(Object.FindObjectOfType<Stage>());

			for (int i = 0; i < 6 && GameManager.instance.State == GameState.ePlay; i++)
			{
				string chain = ChainOf(6) ?? ChainOf(5) ?? ChainOf(4);
				if (chain != null) play.Do("drag " + chain);
				play.Do("wait 2");
			}
			Assert.True(Global._cherryCount > 0);
			play.Until(() => PopupLuckySpin._instance != null, 60);
			const string spin = Popups + "PopupLuckySpin(Clone)";
			play.Do("wait 2", "send " + spin + " BtnSpin");
			play.Until(() => GameObject.Find(spin + "/_selectCount").GetComponent<UILabel>().text != "");
			play.Do("wait 3");
			Assert.True(play.Server.State.coin >= 10000 + Global._cherryCount);
			Assert.Equal(play.Server.State.coin, Global._allCherryCount);
			Assert.Equal(clovers + 1, play.Server.State.clover);

			// The gem retry spins again what the first spin gave (shop/drawCherry2LckySpn).
			int won = play.Server.State.coin - 10000;
			play.Do("send " + spin + " BtnRetry");
			play.Until(() => GameObject.Find(spin + "/_buttonTextL").GetComponent<UILabel>().text == LanguagePack.GetString("Close"));
			Assert.Equal(100 - (won / 400 + 1) * 5, play.Server.State.jewel);
			Assert.Equal(play.Server.State.jewel, Global._gemCount);
			Assert.True(play.Server.State.coin >= 10000 + 2 * won);
			play.Do("send " + spin + " BtnClose");
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
			Assert.Equal(play.Server.State.coin, Global._allCherryCount);
		}
	}

	// The options' credit button starts the staff-roll game: the credit tutorial's help, then
	// chains until the three credit bosses are beaten, which ends the game (no clock, no server
	// command) and returns to the lobby with the balances untouched.
	[Fact]
	public void CreditStageFromTheOptionsUntilTheCreditBossesAreBeaten()
	{
		using (var play = new Play())
		{
			play.BootToLobby();
			int cherries = Global._allCherryCount;
			play.Do("send /MenuTopUIRoot/_panelTop/TopUI BtnOption", "wait 1", "send " + Popups + "PopupOption(Clone) BtnCredit");
			play.Until(() => Application.loadedLevelName == "Game" && GameObject.Find("/MenuTopUIRoot/_anchorBottom/TutorialCredit(Clone)") != null);
			Assert.IsType<CreditStage>(Object.FindObjectOfType<Stage>());
			play.Do("wait 3", "send /MenuTopUIRoot/_anchorBottom/TutorialCredit(Clone) BtnOk");
			play.Until(() => !LevelManager._tutorial);

			int beaten = 0;
			for (int i = 0; i < 300 && Application.loadedLevelName == "Game"; i++)
			{
				if (GameManager.instance != null && GameManager.instance.State == GameState.ePlay)
				{
					string chain = ChainOf(7) ?? ChainOf(5) ?? ChainOf(3);
					if (chain != null) play.Do("drag " + chain);
				}
				if (EnemyManager.instance != null) beaten = Mathf.Max(beaten, EnemyManager.instance.indexCount - 1);
				play.Do("wait 0.5");
			}
			Assert.Equal(Player.Scenes.CreditCount, beaten);
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
			Assert.False(Global.IsCreditStage());
			Assert.Equal(cherries, Global._allCherryCount);
		}
	}

	// A player one experience point short of level 2, last in the friend ranking, plays a quick game
	// with a few chains: play/finishGame raises the level and the new best score passes the
	// friends; the result's Close goes to the LevelUp scene, then the RankUp scene (the place counts
	// down to the new one), then the lobby.
	[Fact]
	public void LevelUpAndRankUpScenesFollowTheResult()
	{
		using (var play = new Play())
		{
			XML_Level l = ServerMasterData.Level;
			play.Server.State.exp = (int)((1 + l._userEx1) * (1 / l._userEx2Low) * l._userEx3Low) - 1;
			play.Server.State.highscore = 100;
			play.Boot();
			foreach (KTUser f in KTPlay.friends) f.score = 1000;
			// An earlier session's best score (100) is still waiting to be reported to the leaderboard.
			PlayerPrefs.SetInt(PlatformManager.REPORT_SCORE_KEY, 100);
			play.BootToLobby(false);
			int before = DataManager.instance.userProfile.scoreInfo.grade;
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
			for (int i = 0; i < 5; i++)
			{
				string chain = ChainOf(5) ?? ChainOf(3);
				if (chain != null) play.Do("drag " + chain);
				play.Do("wait 1");
			}
			play.Until(() => GameObject.Find(Popups + "PopupNewBestRecord(Clone)") != null, 90);
			play.Do("wait 3", "send " + Popups + "PopupNewBestRecord(Clone) BtnClose");
			play.Until(() => PopupResult.instance != null && PopupResult.instance._readynstartText.text == LanguagePack.GetString("Close"));
			Assert.Equal(2, play.Server.State.lev);
			Assert.True(Global.scene_levelUp);
			Assert.True(Global._rankingUp);

			play.Do("wait 3", "send " + Popups + "PopupResult(Clone) BtnClose");
			play.Until(() => Application.loadedLevelName == "LevelUp" && GameObject.Find("/ViewLevelUp/_level") != null);
			play.Do("wait 1");
			Assert.Equal("LV.2", GameObject.Find("/ViewLevelUp/_level").GetComponent<UILabel>().text);
			play.Do("send /ViewLevelUp BtnClose");
			play.Until(() => Application.loadedLevelName == "RankUp" && GameObject.Find("/ViewRankUp/_rank") != null);
			int after = DataManager.instance.userProfile.scoreInfo.grade;
			Assert.True(after < before);
			play.Until(() => GameObject.Find("/ViewRankUp/_rank").GetComponent<UILabel>().text == after.ToString(), 10);
			Assert.Equal(string.Format("{0:N0}", play.Server.State.highscore), GameObject.Find("/ViewRankUp/_bestScore").GetComponent<UILabel>().text);
			play.Do("send /ViewRankUp BtnClose");
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
			Assert.Equal("2", TopUI.instance._level.text);
		}
	}

	// A player who has just reached level 8 (no experience yet at that level) is told in the lobby
	// what reaching level 10 will bring; the lobby goes on once it is confirmed.
	[Fact]
	public void LevelBonusPopupShowsInTheLobby()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 8;
			play.Server.State.exp = 0;
			play.LogIn();
			play.Until(() => GameObject.Find(Popups + "PopupMessage(Clone)") != null);
			play.Do("wait 1");
			string text = Global.instance.GetString(EString.eMessageBox_MoreTwoLevelCherry).Replace("[0]", "10").Replace("[1]", "2000");
			Assert.Equal(text, GameObject.Find(Popups + "PopupMessage(Clone)/_text").GetComponent<UILabel>().text);
			Assert.False(ViewRank.startWorkEnd);
			play.Do("send " + Popups + "PopupMessage(Clone) BtnYes");
			play.Until(() => GameObject.Find(Popups + "PopupMessage(Clone)") == null);
			play.Until(() => ViewRank.startWorkEnd || GameObject.Find(Popups + "PopupAttendanceEvent(Clone)") != null);
		}
	}

	// The options' tutorial button replays the basic tutorial in the Game scene; at its end it goes
	// back to the lobby without a game or a result (no play/finishGame).
	[Fact]
	public void BasicTutorialReplayedFromTheOptionsReturnsToTheLobby()
	{
		using (var play = new Play())
		{
			play.BootToLobby();
			play.Do("send /MenuTopUIRoot/_panelTop/TopUI BtnOption", "wait 1", "send " + Popups + "PopupOption(Clone) BtnTutorial");
			Assert.True(PopupOption.tutorial_play);
			play.Until(() => GameObject.Find(Tutorial + "/_textInfo") != null && GameObject.Find(Tutorial + "/_textInfo").GetComponent<UILabel>().text != "");
			Assert.IsType<NormalStage>(Object.FindObjectOfType<Stage>());
			PlayBasicTutorial(play);
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
			Assert.False(PopupOption.tutorial_play);
			Assert.Empty(play.Server.State.scores);
		}
	}

	// After the first result of a level-2 player whose blocks were never upgraded, the lobby runs
	// the block-upgrade menu tutorial: two texts, the block upgrade shop (closed here), a last text.
	[Fact]
	public void BlockUpgradeMenuTutorialFollowsTheFirstResult()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 2;
			play.Server.State.highscore = 1000000;  // no new record: the result shows at once
			play.BootToLobby();
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnStart");
			play.Until(() => PopupResult.instance != null && PopupResult.instance._readynstartText.text == LanguagePack.GetString("Close"), 120);
			Assert.True(Global.instance._tutorialBlockUpgrade);
			play.Do("wait 3", "send " + Popups + "PopupResult(Clone) BtnClose");
			const string menuTutorial = Popups + "TutorialMenu(Clone)";
			play.Until(() => Application.loadedLevelName == "Menu" && GameObject.Find(menuTutorial) != null);
			play.Do("wait 1");
			Assert.Equal(Global.instance.GetString(EString.eToturialMenuBlockUpgrade01), GameObject.Find(menuTutorial + "/_textInfo").GetComponent<UILabel>().text);
			play.Do("send " + menuTutorial + " BtnOk", "wait 1", "send " + menuTutorial + " BtnOk", "wait 1");
			Assert.NotNull(PopupBlockUpgradeShop.instance);
			play.Do("send " + Popups + "PopupBlockUpgradeShop(Clone) BtnClose", "wait 2");
			Assert.Equal(Global.instance.GetString(EString.eToturialMenuBlockUpgrade03), GameObject.Find(menuTutorial + "/_textInfo").GetComponent<UILabel>().text);
			play.Do("send " + menuTutorial + " BtnOk", "wait 1");
			Assert.Null(GameObject.Find(menuTutorial));
			Assert.False(Global.instance._tutorialBlockUpgrade);
		}
	}

	// A level-1 player with upgraded blocks and no animal levels up to 2 with no experience left:
	// after the LevelUp scene the lobby runs the animal menu tutorial (the animal shop, a free draw,
	// the drawn animal's card), and the next game starts with the friend-point tutorial on its fixed
	// board (three chains bring the rabbit block down, the rabbit is called), which then reloads the
	// game without it.
	[Fact]
	public void AnimalMenuTutorialThenTheFriendPointTutorial()
	{
		using (var play = new Play())
		{
			XML_Level l = ServerMasterData.Level;
			play.Server.State.exp = (int)((1 + l._userEx1) * (1 / l._userEx2Low) * l._userEx3Low) - 1;  // a game's 1 point levels up
			play.Server.State.blev = 2;
			play.Server.State.highscore = 1000000;  // no new record: the result shows at once
			play.BootToLobby();
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnStart");
			play.Until(() => PopupResult.instance != null && PopupResult.instance._readynstartText.text == LanguagePack.GetString("Close"), 120);
			Assert.True(Global.instance._tutorialAnimalBuy);
			play.Do("wait 3", "send " + Popups + "PopupResult(Clone) BtnClose");
			play.Until(() => Application.loadedLevelName == "LevelUp" && GameObject.Find("/ViewLevelUp") != null);
			play.Do("wait 1", "send /ViewLevelUp BtnClose");

			const string menuTutorial = Popups + "TutorialMenu(Clone)";
			play.Until(() => Application.loadedLevelName == "Menu" && GameObject.Find(menuTutorial) != null);
			play.Do("wait 1");
			Assert.Equal(Global.instance.GetString(EString.eToturialMenuAnimalBuy01), GameObject.Find(menuTutorial + "/_textInfo").GetComponent<UILabel>().text);
			play.Do("send " + menuTutorial + " BtnOk", "wait 1", "send " + menuTutorial + " BtnOk", "wait 1",
				"send " + Popups + "PopupUpgradeShopN(Clone) BtnSummons", "wait 8",
				"send " + Popups + "PopupAniSumm(Clone) BtnOk", "wait 2",
				"send " + Popups + "PopupAnimalDetail(Clone) BtnClose", "wait 2");
			Assert.Single(play.Server.State.animals);
			Assert.Equal(Global.instance.GetString(EString.eToturialMenuAnimalBuy03), GameObject.Find(menuTutorial + "/_textInfo").GetComponent<UILabel>().text);
			play.Do("send " + menuTutorial + " BtnOk", "wait 1", "send " + Popups + "PopupUpgradeShopN(Clone) BtnClose", "wait 2");
			Assert.Null(GameObject.Find(menuTutorial));
			Assert.True(Global.instance._tutorialAnimalBuy_Use);

			play.Until(() => ViewRank.startWorkEnd);
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnStart");
			const string fp = "/MenuTopUIRoot/_anchorBottom/TutorialFP(Clone)";
			play.Until(() => GameObject.Find(fp + "/_textInfo") != null && GameObject.Find(fp + "/_textInfo").GetComponent<UILabel>().text != "");
			Assert.False(Global.instance._tutorialAnimalBuy_Use);
			play.Do("send " + fp + " BtnOk", "wait 1", "send " + fp + " BtnOk", "wait 1.5",
				"drag 3,4 3,3 3,2", "wait 7", "drag 1,2 2,2 3,1", "wait 7", "drag 2,0 3,0 4,1");
			play.Until(() => GameObject.Find(fp + "/_textInfo").GetComponent<UILabel>().text == Global.instance.GetString(EString.eToturialGameFP03), 30);
			GameManager first = GameManager.instance;
			play.Do("send " + fp + " BtnOk");
			play.Until(() => GameManager.instance != null && GameManager.instance != first && GameManager.instance.State == GameState.ePlay);
			Assert.Null(GameObject.Find(fp));
		}
	}

	// With a free friend-power copy (Global.freeItem[0]) picked in the shop, the friend helper opens
	// in free mode with its tutorial over it; the tutorial's re-roll costs no gems.
	[Fact]
	public void FreeFriendHelperRerollWithItsTutorial()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 3;  // friend power opens at level 3
			play.Server.State.highscore = 1000000;
			play.Server.State.freeItem[0] = 1;
			play.Server.State.friends[0].bestAno = (int)BlockType.blockTiger3;  // a friend has the strongest animal
			play.BootToLobby();
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnReady", "wait 1");
			CloseMissionPopup(play);
			ItemSelect fp = PopupItemShopN._instance.itemList.Find(i => i._type == ItemTypeN.feverFP);
			fp.gameObject.SendMessage("BtnSelect", fp.gameObject);
			play.Do("wait 0.5");
			Assert.True(PopupFriendPoint.freeUseBestAnimal);
			play.Do("send " + Popups + "PopupItemShopN(Clone) BtnStart");

			const string helper = Popups + "PopupFriendPoint(Clone)";
			const string tutorial = Popups + "TutorialFpFree(Clone)";
			play.Until(() => GameObject.Find(tutorial) != null);
			play.Do("wait 3");
			Assert.Equal(Global.instance.GetString(EString.eFPItemInfo_BestAnimal), GameObject.Find(tutorial + "/_textInfo").GetComponent<UILabel>().text);
			Assert.Equal("BtnRetryFree", PopupFriendPoint._instance._btnRetry.functionName);
			play.Do("send " + helper + " BtnRetryFree");
			play.Until(() => GameObject.Find(tutorial) == null && !PopupFriendPoint.freeUseBestAnimal);
			Assert.Equal(100, play.Server.State.jewel);
			play.Do("wait 1", "send " + helper + " BtnYes");
			play.Until(() => GameManager.instance.State == GameState.ePlay);
		}
	}

	// Reaching level 3 after a game brings the item-shop menu tutorial to the lobby (three texts).
	[Fact]
	public void ItemShopMenuTutorialAfterReachingLevel3()
	{
		using (var play = new Play())
		{
			XML_Level l = ServerMasterData.Level;
			play.Server.State.lev = 2;
			play.Server.State.exp = (int)((2 + l._userEx1) * (2 / l._userEx2Low) * l._userEx3Low) - 1;
			play.Server.State.highscore = 1000000;  // no new record: the result shows at once
			play.BootToLobby();
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnStart");
			play.Until(() => PopupResult.instance != null && PopupResult.instance._readynstartText.text == LanguagePack.GetString("Close"), 120);
			Assert.True(Global.instance._tutorialItemShop);
			play.Do("wait 3", "send " + Popups + "PopupResult(Clone) BtnClose");
			play.Until(() => Application.loadedLevelName == "LevelUp" && GameObject.Find("/ViewLevelUp") != null);
			play.Do("wait 1", "send /ViewLevelUp BtnClose");
			const string menuTutorial = Popups + "TutorialMenu(Clone)";
			play.Until(() => Application.loadedLevelName == "Menu" && GameObject.Find(menuTutorial) != null);
			foreach (EString text in new[] { EString.eToturialMenuItemShop01, EString.eToturialMenuItemShop02, EString.eToturialMenuItemShop03 })
			{
				play.Do("wait 1");
				Assert.Equal(Global.instance.GetString(text), GameObject.Find(menuTutorial + "/_textInfo").GetComponent<UILabel>().text);
				play.Do("send " + menuTutorial + " BtnOk");
			}
			play.Do("wait 1");
			Assert.Null(GameObject.Find(menuTutorial));
			Assert.False(Global.instance._tutorialItemShop);
		}
	}

	// From level 4, once enough games were played for a free item spin, the item shop's first
	// opening explains the spin (two texts); the explanation is not shown again.
	[Fact]
	public void ItemSpinMenuTutorialInTheItemShop()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 4;
			play.Server.State.spoint = 100;
			play.BootToLobby();
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnReady", "wait 1");
			CloseMissionPopup(play);
			const string menuTutorial = Popups + "TutorialMenu(Clone)";
			Assert.NotNull(GameObject.Find(menuTutorial));
			foreach (EString text in new[] { EString.eToturialSpinItem01, EString.eToturialSpinItem02 })
			{
				play.Do("wait 1");
				Assert.Equal(Global.instance.GetString(text), GameObject.Find(menuTutorial + "/_textInfo").GetComponent<UILabel>().text);
				play.Do("send " + menuTutorial + " BtnOk");
			}
			play.Do("wait 1");
			Assert.Null(GameObject.Find(menuTutorial));
			Assert.Equal(1, PlayerPrefs.GetInt("HelpItemSpinnn"));
		}
	}

	// A boss that falls in the battle: the clear tutorial, then the boss result in its clear form:
	// the beaten monster is upgraded and the first clear gives two gems more; setresult_boss
	// stores the boss fought, and the server's gems match the game's.
	[Fact]
	public void BossBeatenInTheBattleIsUpgraded()
	{
		using (var play = new Play())
		{
			XML_FMonster_ boss = ServerMasterData.Data.FMonster.monster[0];
			int energy = boss._energy;
			boss._energy = 60;
			try
			{
				play.Server.State.lev = 20;
				play.BootToLobby();
			}
			finally { boss._energy = energy; }
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnBossBattle", "wait 1");
			CloseMissionPopup(play);
			play.Do("send " + Popups + "PopupItemShopN(Clone) BtnStart", "wait 1",
				"send " + Popups + "PopupBossBattle(Clone)/_grid/_monsterItem(Clone) BtnStart", "wait 1",
				"send " + Popups + "PopupMessage(Clone) BtnYes");
			play.Until(() => GameObject.Find(Popups + "PopupSupport(Clone)") != null);
			play.Do("wait 1", "send " + Popups + "PopupSupport(Clone) BtnClose");
			CloseBoostPopup(play);
			const string tutorial = "/MenuTopUIRoot/_anchorBottom/TutorialBoss(Clone)";
			play.Until(() => GameObject.Find(tutorial) != null);
			play.Do("wait 3", "send " + tutorial + " BtnOk", "wait 1", "send " + tutorial + " BtnOk");
			play.Until(() => GameManager.instance.State == GameState.ePlay);

			for (int i = 0; i < 30 && Global.bossHP > 0; i++)
			{
				string chain = ChainOf(7) ?? ChainOf(5) ?? ChainOf(3);
				if (chain != null) play.Do("drag " + chain);
				play.Do("wait 1");
			}
			Assert.True(Global.bossHP <= 0);
			play.Until(() => GameObject.Find(tutorial) != null, 90);
			Assert.Equal(EString.eTutorialKey3, TutorialBoss._stringIndex);
			play.Do("wait 3", "send " + tutorial + " BtnOk");
			play.Until(() => PopupBossMonster.instance != null);
			Assert.Equal(1, Global.instance._monsterData[0].upgrade);
			Assert.Equal((Global._rewardItemGemCount + 2).ToString(), PopupBossMonster.instance._jewel.text);
			Assert.Equal(0, play.Server.State.bossatk);
			Assert.Equal(Global._gemCount, play.Server.State.jewel);
		}
	}

	// Declining the bonus stage asks for confirmation; confirmed, the popup closes, the mission's
	// clear flag becomes 2 and the item shop stays (no game).
	[Fact]
	public void DecliningTheBonusStage()
	{
		using (var play = new Play())
		{
			play.Server.State.mission.clearflg = 1;
			play.BootToLobby();
			play.Do("send /M_Script/MenuUIRoot(Clone) BtnReady", "wait 1");
			CloseMissionPopup(play);
			play.Do("send " + Popups + "PopupItemShopN(Clone) BtnClose", "wait 1", "send /M_Script/MenuUIRoot(Clone) BtnReady", "wait 1",
				"send " + Popups + "PopupDailyComplete(Clone) BtnClose", "wait 1");
			Assert.Equal(LanguagePack.GetString("MissionCompleteExit"), GameObject.Find(Popups + "PopupMessage(Clone)/_text").GetComponent<UILabel>().text);
			play.Do("send " + Popups + "PopupMessage(Clone) BtnYes", "wait 2");
			Assert.Null(GameObject.Find(Popups + "PopupDailyComplete(Clone)"));
			Assert.NotNull(PopupItemShopN._instance);
			Assert.Equal(2, Global._dailyMissionClearFlag);
			Assert.False(Global.IsBonusStage());
			Assert.Equal("Menu", Application.loadedLevelName);
		}
	}
}
