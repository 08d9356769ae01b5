using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayStageTests
{
	const string Lobby = "/M_Script/MenuUIRoot(Clone)";
	const string Message = "/MenuTopUIRoot/Camera/Anchor center/PopupMessage(Clone)";
	const string Shop = "/MenuTopUIRoot/Camera/Anchor center/PopupItemShopN(Clone)";

	// Board cells "x,y" of a run of `length` idle same-colour blocks, each next to the one before
	// (BlockManager's rule: same type, local distance within 98.4).
	static string[] FindChain(int length)
	{
		List<Block>[] board = BlockManager.instance.blockList;
		var cells = new Dictionary<Block, string>();
		for (int x = 0; x < board.Length; x++)
			for (int y = 0; y < board[x].Count; y++)
				cells[board[x][y]] = x + "," + y;
		foreach (Block start in cells.Keys)
		{
			if (!Selectable(start, start.Type)) continue;
			var chain = new List<Block> { start };
			if (Extend(chain, cells.Keys, length)) return chain.ConvertAll(b => cells[b]).ToArray();
		}
		return null;
	}

	static bool Extend(List<Block> chain, IEnumerable<Block> blocks, int length)
	{
		if (chain.Count == length) return true;
		Block last = chain[chain.Count - 1];
		foreach (Block b in blocks)
		{
			if (chain.Contains(b) || !Selectable(b, chain[0].Type)) continue;
			if (Vector3.Distance(b.transform.localPosition, last.transform.localPosition) > 98.4f) continue;
			chain.Add(b);
			if (Extend(chain, blocks, length)) return true;
			chain.RemoveAt(chain.Count - 1);
		}
		return false;
	}

	static bool Selectable(Block b, BlockType colour)
	{
		return b.Type == colour && b.Type > BlockType.none && b.Type < BlockType.eNum && b.State == BlockState.eIdle && b.blockIce == null;
	}

	static Block At(string cell)
	{
		string[] xy = cell.Split(',');
		return BlockManager.instance.blockList[int.Parse(xy[0])][int.Parse(xy[1])];
	}

	// Quick start from the lobby: a clover flies, play/startGame, the Game scene loads and counts
	// down; a chain of 2 is released, a chain of 3 pops and scores; time runs out, play/finishGame
	// stores the score and PopupResult shows it with the cherries and experience of the game.
	[Fact]
	public void QuickStartPlaysAStageToTheResult()
	{
		using (var play = new Play())
		{
			play.Server.State.highscore = 1000000;  // no new record: the result shows at once
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
			Assert.Equal(4, play.Server.State.clover);
			Assert.NotNull(play.Server.State.playCode);

			string[] two = FindChain(2);
			Assert.False(UICamera.isInputLocked);
			play.Do("drag " + string.Join(" ", two));
			Assert.Equal(0, Global._score);
			Assert.Equal(BlockState.eIdle, At(two[0]).State);
			Assert.Equal(BlockState.eIdle, At(two[1]).State);

			string[] three = FindChain(3);
			play.Do("drag " + string.Join(" ", three));
			play.Until(() => Global._score > 0, 3);

			play.Until(() => PopupResult.instance != null && PopupResult.instance._totalScore.text == string.Format("{0:N0}", Global.lastScore), 120);
			Assert.Equal(Global.lastScore, play.Server.State.scores[0]);
			Assert.True(Global.lastScore >= Global._score);
			Assert.Equal(Global._cherryCount.ToString(), PopupResult.instance._newCherry.text);
			Assert.Equal(Global._exp.ToString(), PopupResult.instance._newExp.text);
			Assert.Equal(play.Server.State.coin, Global._allCherryCount);

			// once the result is in, its Ready & Start button takes a click
			play.Until(() => PopupResult.instance._readynstartText.color == Color.white);
			Assert.True(UICamera.Click(PopupResult.instance._readynstartText.transform.parent.gameObject), "click dropped");
		}
	}

	// A player with an animal in a slot plays a normal stage: the animal's icon, on its class
	// background, is on the game screen and the animal is called at the start. Its block drops in
	// after a pop; once the blocks below it are popped it leaves at the bottom and the animal attacks.
	[Fact]
	public void AnEquippedAnimalIsCalledAndAttacksInANormalStage()
	{
		using (var play = new Play())
		{
			play.Server.State.highscore = 1000000;
			play.Server.State.Animal((int)BlockType.blockTiger3).upg = 1;
			play.Server.State.Animal((int)BlockType.blockTiger3).slot = 0;
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay && Animal._currentAnimal != null);
			Assert.Equal("blockL3", GameObject.Find("/UI Root (3D)/Anchor up/Panel UI/UIManager/_uiPanel/objAnimaIcon(Clone)/imgBg").GetComponent<UISprite>().spriteName);
			Assert.Equal(BlockType.blockTiger3, Animal._currentAnimal._info._type);

			for (int i = 0; i < 20 && Animal._currentAnimal != null; i++)
			{
				List<Block>[] board = BlockManager.instance.blockList;
				int x = System.Array.FindIndex(board, column => column.Exists(b => b.Type == BlockType.blockTiger3));
				if (x < 0)
				{
					play.Do("drag " + string.Join(" ", FindChain(3)));
				}
				else
				{
					// the cells below the animal block, then up the next column
					var chain = new List<string>();
					for (int y = board[x].FindIndex(b => b.Type == BlockType.blockTiger3) - 1; y >= 0; y--) chain.Add(x + "," + y);
					int next = x == 0 ? 1 : x - 1;
					chain.AddRange(new[] { next + ",0", next + ",1", next + ",2" });
					foreach (string cell in chain) At(cell).Type = BlockType.blockA;
					play.Do("drag " + string.Join(" ", chain));
				}
				play.Do("wait 2");
			}
			Assert.True(Animal._currentAnimal == null, "the animal did not attack");
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	// A finished game's score is reported to the friends leaderboard: a new player's own row in
	// the lobby starts with no score, and at the next start it shows that game's score.
	[Fact]
	public void AGamesScoreShowsInTheLobbyAtTheNextStart()
	{
		using (var play = new Play())
		{
			play.Server.State.highscore = 1000000;  // no new record: the result shows at once
			play.BootToLobby();
			Assert.Equal(0, DataManager.instance.userProfile.scoreInfo.bestScore);
			play.Do("send " + Lobby + " BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
			play.Do("drag " + string.Join(" ", FindChain(3)));
			play.Until(() => PopupResult.instance != null, 120);
			string score = Global.lastScore.ToString("#,#");

			play.Boot();
			play.Do("wait 1", "send /LoadUIRoot/Camera/Anchor/ViewLoad BtnStart");
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank._instance != null && ViewRank._instance._myUpRankItem != null && ViewRank._instance._myUpRankItem.textScore.text == score);
		}
	}

	// What a button wired in the editor sends (the player's `send`), for objects whose paths are
	// not unique (the item shop's tiles are clones of one template).
	static void Send(Play play, Component target, string method)
	{
		target.gameObject.SendMessage(method, target.gameObject, SendMessageOptions.DontRequireReceiver);
		play.Do("wait 0.3");
	}

	// Ready in the lobby opens the item shop; its first opening in a run also shows today's mission,
	// which the player closes.
	static void OpenShop(Play play)
	{
		play.Do("send " + Lobby + " BtnReady");
		play.Until(() => PopupItemShopN._instance != null && PopupItemShopN._instance.gameObject.activeSelf);
		play.Do("wait 0.5");
		if (GameObject.Find(Message) != null) play.Do("send " + Message + " BtnYes");
	}

	static ItemSelect ShopItem(ItemTypeN type)
	{
		return PopupItemShopN._instance.itemList.Find(i => i._type == type);
	}

	// Ready from the lobby opens the item shop; picking the double rainbow takes its price in
	// cherries locally, closing the shop gives them back; picked again and started, play/startGame
	// buys it on the server and the game starts with it.
	[Fact]
	public void ItemsChosenInTheShopAreBoughtAtTheStart()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 3;  // the double rainbow opens at level 3
			play.Server.State.highscore = 1000000;
			play.BootToLobby();
			int cherries = Global._allCherryCount;
			int price = Global.powerUpCost_Rainbow;
			Assert.True(price > 0);

			OpenShop(play);
			Send(play, ShopItem(ItemTypeN.rainbowBlockIcon), "BtnSelect");
			Assert.Equal(cherries - price, Global._allCherryCount);
			Assert.True(Global._itemAddRainbow);

			play.Do("send " + Shop + " BtnClose");
			Assert.Equal(cherries, Global._allCherryCount);
			Assert.False(Global._itemAddRainbow);
			play.Until(() => PopupItemShopN._instance == null);

			OpenShop(play);
			Send(play, ShopItem(ItemTypeN.rainbowBlockIcon), "BtnSelect");
			play.Do("send " + Shop + " BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
			Assert.Equal(cherries - price, play.Server.State.coin);
			Assert.Equal(cherries - price, Global._allCherryCount);
			Assert.True(Global._itemAddRainbow);
		}
	}

	const string Top = "/MenuTopUIRoot/Camera/Anchor center/";

	// A player new to level 4 gets the time bonus for free at the start: the offer shows before
	// the countdown, and taking it puts time balloons on two blocks.
	[Fact]
	public void ATimeBonusIsOfferedFreeAtTheStartOfLevel4()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 4;
			play.Server.State.highscore = 1000000;
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnStart");
			play.Until(() => GameObject.Find(Top + "PopupTimeBonus(Clone)") != null);
			PopupTimeBonus offer = GameObject.Find(Top + "PopupTimeBonus(Clone)").GetComponent<PopupTimeBonus>();
			play.Do("wait 0.5");
			Assert.Equal(LanguagePack.GetString("FreeTrial"), offer._btnBackground.text);
			Assert.Equal(GameState.eStart, GameManager.instance.State);

			play.Do("send " + Top + "PopupTimeBonus(Clone) BtnFree");
			play.Until(() => GameManager.instance.State == GameState.ePlay);
			Assert.Equal(2, System.Array.FindAll(BlockManager.instance.randomBlocks, b => b.itemItem != null).Length);
			Assert.Equal(100, play.Server.State.jewel);
		}
	}

	const string helper = Top + "PopupFriendPoint(Clone)";

	// At level 3 (friend power opens) the friend-power item is picked in the shop, its FP taken,
	// and the start opens the friend helper; returns the FP before.
	static int OpenFriendHelper(Play play)
	{
		play.Server.State.lev = 3;
		play.Server.State.highscore = 1000000;
		play.BootToLobby();
		OpenShop(play);
		int fp = Global._FPoint;
		Send(play, ShopItem(ItemTypeN.feverFP), "BtnSelect");
		Assert.Equal(fp - Global.powerUpCost_FP, Global._FPoint);
		play.Do("send " + Shop + " BtnStart");
		play.Until(() => PopupFriendPoint._instance != null && PopupFriendPoint._instance._btnText.color == Color.white);
		return fp;
	}

	// With friends of whom none holds the strongest open animal, the paid re-roll calls POKO, a
	// virtual friend carrying it.
	[Fact]
	public void TheRerollFallsBackToPokoWhenNoFriendHasTheStrongestAnimal()
	{
		using (var play = new Play())
		{
			OpenFriendHelper(play);
			play.Do("send " + helper + " BtnRetry", "send " + Message + " BtnYes");
			play.Until(() => !PopupFriendPoint._instance._btnRetry.collider.enabled);
			AnimalInfo strongest = Global.instance._animalLevelData.Where(a => a.open).OrderByDescending(a => a.power).First();
			Assert.Equal("POKO", PopupItemShopN._selectFriend.userProfile.nickName);
			Assert.Equal(strongest._type, PopupItemShopN._selectFriend.bestAnimal);
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	// The friend-power item: bought with FP in the shop, it opens the friend helper at the start,
	// which loads the friends' best animals; a gem re-roll (play/callStrongestAni) calls the friend
	// with the strongest animal, then play starts. After the game the player thanks that friend
	// with a clover (friends/sendClover).
	[Fact]
	public void TheFriendHelperRerollsForGemsAtTheStart()
	{
		using (var play = new Play())
		{
			play.Server.State.friends[0].bestAno = (int)BlockType.blockTiger3;  // Momo has the strongest animal
			int fp = OpenFriendHelper(play);
			Assert.Equal(fp - Global.powerUpCost_FP, play.Server.State.fp);
			// The helper shows a random friend's animal; the re-roll is open unless it is already the
			// strongest (a one-in-four chance: Momo among the player and three friends).
			if (PopupFriendPoint._instance._btnRetry.collider.enabled)
			{
				play.Do("send " + helper + " BtnRetry", "send " + Message + " BtnYes");
				play.Until(() => !PopupFriendPoint._instance._btnRetry.collider.enabled);
				Assert.Equal(100 - Global._fpRetryPrice, play.Server.State.jewel);
				Assert.Equal(play.Server.State.jewel, Global._gemCount);
			}

			play.Do("send " + helper + " BtnYes");
			play.Until(() => GameManager.instance.State == GameState.ePlay);
			Assert.NotNull(PopupItemShopN._selectFriend);
			Assert.Equal("Momo", PopupItemShopN._selectFriend.userProfile.nickName);

			// The friend's animal helps at the end; then the player thanks the friend with a clover.
			play.Until(() => GameObject.Find(Message) != null && GameManager.instance._popup != null, 120);
			play.Do("wait 0.5", "send " + Message + " BtnYes");
			play.Until(() => PopupResult.instance != null, 30);
			Assert.True(play.Server.State.cloverSentTs.ContainsKey("friend1"));
		}
	}

	const string PauseButton = "/UI Root (3D)/Anchor up/Panel UI/UIManager";
	const string Pause = Top + "PopupPause(Clone)";

	// Pause stops the clock and continue restarts it; retry from the pause spends a clover and
	// starts a new game; exit goes back to the lobby.
	[Fact]
	public void PauseContinueRetryAndExit()
	{
		using (var play = new Play())
		{
			play.Server.State.highscore = 1000000;
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);

			play.Do("send " + PauseButton + " OnPause");
			Assert.Equal(GameState.eStop, GameManager.instance.State);
			float left = Global._leftGameTime;
			play.Do("wait 2");
			Assert.Equal(left, Global._leftGameTime);
			play.Do("send " + Pause + " OnContinue", "wait 1");
			Assert.Equal(GameState.ePlay, GameManager.instance.State);
			Assert.True(Global._leftGameTime < left);
			play.Until(() => PopupPause._instance == null);

			GameManager first = GameManager.instance;
			play.Do("send " + PauseButton + " OnPause", "send " + Pause + " BtnPlay");
			play.Until(() => GameManager.instance != null && GameManager.instance != first && GameManager.instance.State == GameState.ePlay);
			Assert.Equal(3, play.Server.State.clover);
			Assert.Equal(0, play.Server.State.playCount);

			play.Do("send " + PauseButton + " OnPause", "send " + Pause + " OnExit");
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
			Assert.Equal(3, play.Server.State.clover);
		}
	}

	// Ready from the pause opens the item shop over the stopped game (level 3 and up); a help read
	// there, the animal shop's question, leaves the clock stopped when it closes.
	[Fact]
	public void AHelpClosedInThePauseShopLeavesTheGameStopped()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 3;
			play.Server.State.highscore = 1000000;
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
			play.Do("send " + PauseButton + " OnPause", "wait 1", "send " + Pause + " BtnReady");
			play.Until(() => PopupItemShopN._instance != null && PopupItemShopN._instance.gameObject.activeSelf);
			play.Do("wait 1", "send " + Shop + " BtnAnimal");
			play.Until(() => GameObject.Find(Top + "PopupUpgradeShopN(Clone)") != null);
			play.Do("wait 1", "send " + Top + "PopupUpgradeShopN(Clone) BtnAnimalUpgradeQuestion");
			play.Until(() => PopupHelp.instance != null);
			float left = Global._leftGameTime;
			play.Do("wait 1", "send " + Top + "PopupHelp(Clone) BtnClose");
			play.Until(() => PopupHelp.instance == null);
			play.Do("wait 2");
			Assert.Equal(GameState.eStop, GameManager.instance.State);
			Assert.Equal(left, Global._leftGameTime);
		}
	}

	const string Result = Top + "PopupResult(Clone)";

	// A first score is a new best: the record popup shows it before the result. From the result:
	// the detail score, the monster list and a monster's detail, then close goes on through the
	// level-up scene to the lobby.
	[Fact]
	public void TheResultShowsANewBestDetailsAndMonstersThenBackToTheLobby()
	{
		using (var play = new Play())
		{
			play.Server.State.mlev = 2;  // two bosses beaten: their details can be opened
			play.Server.State.exp = 44;  // one short of level 2 (45)
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
			play.Do("drag " + string.Join(" ", FindChain(3)));

			const string best = Top + "PopupNewBestRecord(Clone)";
			play.Until(() => GameObject.Find(best) != null, 120);
			play.Do("wait 1");
			Assert.Equal(string.Format("{0:N0}", Global.lastScore), GameObject.Find(best).GetComponent<PopupNewBestRecord>()._score.text);
			Assert.Equal(Global.lastScore, play.Server.State.highscore);
			play.Do("send " + best + " BtnClose");
			play.Until(() => PopupResult.instance != null && PopupResult.instance._recordScore.text == string.Format("{0:N0}", Global.lastScore));
			play.Do("wait 6");

			play.Do("send " + Result + " BtnDetail");
			Assert.Equal(string.Format("{0:N0}", Global.lastScore), PopupDetailScore._instance._lblTotalScore.text);
			play.Do("send " + Top + "PopupDetailScore(Clone) BtnClose", "wait 0.5");

			play.Do("send " + Result + " BtnBook", "wait 0.5");
			MonsterItem first = System.Array.Find(Object.FindObjectsOfType<MonsterItem>(), m => m._index == 0);
			Send(play, first, "OnBtn");
			PopupMonsterDetail detail = Object.FindObjectOfType<PopupMonsterDetail>();
			Assert.Equal(Global.instance.GetString(EString.eBossName00), detail._animalName.text);
			play.Do("send " + Top + "PopupMonsterDetail(Clone) BtnClose", "send " + Top + "PopupMonsterList(Clone) BtnClose", "wait 0.5");

			play.Do("send " + Result + " BtnClose");
			play.Until(() => Application.loadedLevelName == "LevelUp" && Object.FindObjectOfType<ViewLevelUp>() != null);
			play.Do("wait 0.5");
			Assert.Equal(2, play.Server.State.lev);
			Assert.Equal("LV.2", Object.FindObjectOfType<ViewLevelUp>()._level.text);
			play.Do("send /ViewLevelUp BtnClose");
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
			Assert.Equal("2", TopUI.instance._level.text);
		}
	}

	// Waits for play to start; from level 4 a random boost may be offered first, which the player
	// declines.
	static void UntilPlay(Play play)
	{
		play.Until(() => GameManager.instance != null && (GameManager.instance.State == GameState.ePlay || GameManager.bShowRandomItem));
		if (GameManager.instance.State != GameState.ePlay)
		{
			play.Do("wait 1");
			foreach (string offer in new[] { "PopupTimeBonus(Clone)", "PopupRainbowParty(Clone)", "PopupImaPainter(Clone)" })
				if (GameObject.Find(Top + offer) != null) play.Do("send " + Top + offer + " BtnClose");
			play.Until(() => GameManager.instance.State == GameState.ePlay);
		}
	}

	// Chains of three, one after another as the board settles.
	static void PlayChains(Play play, System.Func<bool> enough)
	{
		for (int i = 0; !enough(); i++)
		{
			Assert.True(i < 30 && GameManager.instance.State == GameState.ePlay, "the game ended first");
			play.Do("drag " + string.Join(" ", FindChain(3)), "wait 0.7");
		}
	}

	// Near the best score when time runs out, magic seconds are offered: bought with gems
	// (play/buyBonusItem 5), the clock gets the bought seconds, counts down and play resumes.
	[Fact]
	public void MagicSecondsNearTheBestScoreResumePlay()
	{
		using (var play = new Play())
		{
			const int best = 3000;
			play.Server.State.lev = 4;  // offered from level 4
			play.Server.State.exp = 10;
			play.Server.State.highscore = best;
			KTPlay.scores["leaderboard"] = new System.Collections.Generic.Dictionary<string, long> { { SystemInfo.deviceUniqueIdentifier, best } };
			play.BootToLobby();
			Assert.Equal(best, DataManager.instance.userProfile.scoreInfo.bestScore);

			// The game ends between 72% of the best and the best.
			play.Do("send " + Lobby + " BtnStart");
			UntilPlay(play);
			play.Until(() => Global._leftGameTime < 12f);  // late, so the score has no time to grow further
			PlayChains(play, () => PopupResult.TotalGetScore() >= best * 0.72f);
			Assert.True(PopupResult.TotalGetScore() < best);

			const string magic = Top + "PopupMagicSecondsN(Clone)";
			play.Until(() => GameObject.Find(magic) != null, 90);
			int gems = play.Server.State.jewel;
			play.Do("wait 0.5", "send " + magic + " BtnNorBuy", "send " + Message + " BtnYes");
			play.Until(() => GameManager.instance.State == GameState.ePlay, 10);
			Assert.Equal(gems - Global.bonusItemCost, play.Server.State.jewel);
			Assert.Equal(play.Server.State.jewel, Global._gemCount);
			Assert.InRange(Global._leftGameTime, 9f, 10f);
			play.Do("wait 2");
			Assert.InRange(Global._leftGameTime, 7f, 8.5f);
			play.Until(() => PopupResult.instance != null, 60);
		}
	}

	// From level 6 a random boost (time bonus, rainbow party or painter) is offered at the start
	// of about every second game (the roll is seeded with the clock). Bought with gems
	// (play/buyBonusItem), the offer closes and play starts. Games without an offer are left.
	[Fact]
	public void ARandomBoostBoughtWithGemsAtTheStart()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 6;
			play.Server.State.exp = 10;
			play.Server.State.clover = 10;
			play.Server.State.highscore = 1000000;
			play.BootToLobby();
			string offer = null;
			for (int game = 0; offer == null; game++)
			{
				Assert.True(game < 8, "no boost offered in 8 games");
				play.Do("send " + Lobby + " BtnStart");
				play.Until(() => GameManager.instance != null && (GameManager.instance.State == GameState.ePlay || GameManager.bShowRandomItem));
				play.Do("wait 1");
				offer = System.Array.Find(new[] { "PopupTimeBonus(Clone)", "PopupRainbowParty(Clone)", "PopupImaPainter(Clone)" }, o => GameObject.Find(Top + o) != null);
				if (offer == null)
				{
					play.Do("send " + PauseButton + " OnPause", "send " + Pause + " OnExit");
					play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
					System.Threading.Thread.Sleep(1000);  // the next roll's clock second
				}
			}
			Assert.Equal(GameState.eStart, GameManager.instance.State);
			int gems = play.Server.State.jewel;
			play.Do("send " + Top + offer + " BtnBuy", "send " + Message + " BtnYes");
			play.Until(() => GameManager.instance.State == GameState.ePlay);
			Assert.Equal(gems - Global.randomItemCost, play.Server.State.jewel);
			Assert.Equal(play.Server.State.jewel, Global._gemCount);
			Assert.Null(GameObject.Find(Top + offer));
		}
	}

	// Quick start, then a chain as long as LevelManager.bombMake (7) pops all but its last block,
	// which becomes a bomb.
	static Block StartAndMakeABomb(Play play)
	{
		play.Server.State.highscore = 1000000;
		play.BootToLobby();
		play.Do("send " + Lobby + " BtnStart");
		play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
		play.Do("wait 0.5");

		// The player's board: the first column and the top of the second in one colour.
		string[] chain = { "0,0", "0,1", "0,2", "0,3", "0,4", "0,5", "1,5" };
		Assert.Equal(7, LevelManager.instance.bombMake);
		foreach (string cell in chain)
			At(cell).Type = BlockType.blockA;
		Block last = At("1,5");
		play.Do("drag " + string.Join(" ", chain));
		Assert.Equal(BlockType.blockBomb, last.Type);
		Assert.True(Global._score > 0);
		return last;
	}

	// Touching the bomb sets it off.
	[Fact]
	public void ALongChainMakesABomb()
	{
		using (var play = new Play())
		{
			Block last = StartAndMakeABomb(play);
			play.Do("wait 1");
			int score = Global._score;
			List<Block>[] board = BlockManager.instance.blockList;
			int x = System.Array.FindIndex(board, column => column.Contains(last));
			play.Do("drag " + x + "," + board[x].IndexOf(last));
			play.Until(() => Global._score > score, 3);
		}
	}

	// A bomb left on the board goes off in the bonus time after time-out: the score sent in
	// play/finishGame and shown on the result counts it.
	[Fact]
	public void TheBonusTimeCountsInTheScoreSent()
	{
		using (var play = new Play())
		{
			StartAndMakeABomb(play);
			play.Until(() => GameManager.instance.State == GameState.eEnd, 120);
			int atTimeOut = PopupResult.TotalGetScore();
			play.Until(() => PopupResult.instance != null && PopupResult.instance._totalScore.text == string.Format("{0:N0}", Global.lastScore), 120);
			Assert.True(Global.lastScore > atTimeOut);
			Assert.Equal(Global.lastScore, play.Server.State.scores[0]);
		}
	}

	// A game whose score passes a friend's raises the player's place in the friend ranking: close
	// on the result goes through the rank-up scene, which counts the place up, to the lobby.
	[Fact]
	public void PassingAFriendShowsTheRankUpScene()
	{
		using (var play = new Play())
		{
			play.Server.State.highscore = 1000000;
			play.Boot();
			foreach (KTUser f in KTPlay.friends)
				f.score = f.userId == "friend3" ? 50 : 1000000;  // Lulu has 50
			play.BootToLobby(false);
			int before = DataManager.instance.userProfile.scoreInfo.grade;

			play.Do("send " + Lobby + " BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
			play.Do("drag " + string.Join(" ", FindChain(3)));
			play.Until(() => PopupResult.instance != null, 120);
			Assert.True(Global._rankingUp);
			play.Do("wait 6", "send " + Result + " BtnClose");

			play.Until(() => Application.loadedLevelName == "RankUp" && Object.FindObjectOfType<ViewRankUp>() != null);
			play.Do("wait 2");
			Assert.Equal(before, ViewRankUp.beforeRanking);
			Assert.Equal((before - 1).ToString(), Object.FindObjectOfType<ViewRankUp>()._rank.text);
			play.Do("send /ViewRankUp BtnClose");
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
		}
	}

	// A free copy of an item (from the spin or a gift) is used before cherries: the tile shows
	// FREE, picking it takes no cherries, and play/startGame spends the copy on the server.
	[Fact]
	public void AFreeItemCopyIsUsedInsteadOfCherries()
	{
		using (var play = new Play())
		{
			play.Server.State.lev = 3;
			play.Server.State.highscore = 1000000;
			play.Server.State.freeItem[1] = 1;  // one double rainbow
			play.BootToLobby();
			int cherries = Global._allCherryCount;
			OpenShop(play);
			ItemSelect rainbow = ShopItem(ItemTypeN.rainbowBlockIcon);
			Assert.Equal("FREE", rainbow._textPrice.text);
			Send(play, rainbow, "BtnSelect");
			Assert.Equal(cherries, Global._allCherryCount);
			Assert.Equal("0", rainbow._textCount.text);

			play.Do("send " + Shop + " BtnStart");
			play.Until(() => GameManager.instance != null && GameManager.instance.State == GameState.ePlay);
			Assert.Equal(0, play.Server.State.freeItem[1]);
			Assert.Equal(cherries, play.Server.State.coin);
			Assert.Equal(0, Global.freeItem[1]);
			Assert.True(Global._itemAddRainbow);
		}
	}
}
