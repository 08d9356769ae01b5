using UnityEngine;
using Xunit;

// Shops, animals, spins and the economy: each job from the lobby through the game's own
// popups, against the server stand-in.
public class ShopTests
{
	const string Lobby = "/M_Script/MenuUIRoot(Clone)";
	const string Pop = "/MenuTopUIRoot/Camera/Anchor center/";

	// Waits for the popup, lets it open, then sends what its button sends.
	static void Press(Play play, string popup, string method)
	{
		play.Until(() => GameObject.Find(Pop + popup) != null);
		play.Do("wait 0.5", "send " + Pop + popup + " " + method);
	}

	static void Gone(Play play, string popup)
	{
		play.Until(() => GameObject.Find(Pop + popup) == null);
	}

	// Answers a message box (yes or close) and waits until it has closed.
	static void Answer(Play play, string method)
	{
		// Once a box that is still closing under the same name has gone.
		play.Until(() => Object.FindObjectsOfType<PopupMessage>().Length == 1);
		PopupMessage box = Object.FindObjectOfType<PopupMessage>();
		play.Do("wait 0.5", "send " + PathOf(box) + " " + method);
		play.Until(() => box == null);
	}

	// The lobby's ready button opens the item shop; its first opening in a run shows the daily
	// mission, which the player closes.
	static void OpenItemShop(Play play)
	{
		play.Do("send " + Lobby + " BtnReady");
		play.Until(() => PopupItemShopN._instance != null && PopupItemShopN._instance.gameObject.activeSelf);
		play.Do("wait 1");
		if (PopupMessage.instance != null)
			Answer(play, "BtnYes");
	}

	// Whether a message box is open whose yes button does that (e.g. "BtnJewelryShop": the gem
	// shop, offered when the gems fall short).
	static bool Offers(string functionYes)
	{
		return System.Array.Exists(Object.FindObjectsOfType<PopupMessage>(), m => m.functionYes == functionYes);
	}

	static string PathOf(Component c)
	{
		string path = "";
		for (Transform t = c.transform; t != null; t = t.parent)
			path = "/" + t.name + path;
		return path;
	}

	static int AnimalIndex(BlockType type)
	{
		return System.Array.FindIndex(Global.instance._animalLevelData, a => a._type == type);
	}

	// Item shop -> block upgrade: the five-level gem upgrade without gems points to the gem shop;
	// the one-level upgrade for cherries raises the block level.
	[Fact]
	public void BlockUpgradeForCherries()
	{
		using (var play = new Play())
		{
			play.Server.State.coin = 10000;
			play.Server.State.jewel = 0;
			play.BootToLobby();
			OpenItemShop(play);
			Press(play, "PopupItemShopN(Clone)", "BtnUpgrade");
			Press(play, "PopupBlockUpgradeShop(Clone)", "BlockUpgradeLv5_J");
			play.Until(() => Offers("BtnJewelryShop"));
			Answer(play, "BtnClose");

			Press(play, "PopupBlockUpgradeShop(Clone)", "BlockUpgradeLv1");
			Answer(play, "BtnYes");
			play.Until(() => Global._userUpgrade == 2);
			play.Do("wait 1");
			Answer(play, "BtnYes");
			Gone(play, "PopupBlockUpgradeShop(Clone)");
			Assert.Equal(2, play.Server.State.blev);
			Assert.Equal(9500, play.Server.State.coin);
			play.Until(() => TopUI.instance._cherryCount.text == "9,500");
		}
	}

	// Animal shop: the free cherry summon, a premium summon for gems, a ten-fold summon for gems,
	// then a second ten-fold summon that the gems no longer cover.
	[Fact]
	public void SummonAnimals()
	{
		using (var play = new Play())
		{
			var s = play.Server.State;
			s.coin = 10000;
			s.jewel = 600;
			s.Animal((int)BlockType.blockRabbit1).upg = 1;
			s.Animal((int)BlockType.blockRabbit1).slot = 0;
			s.fprsummonets = ServerState.Now() + 86400;
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnUpgrade");
			Press(play, "PopupUpgradeShopN(Clone)", "BtnSummons");
			play.Until(() => PopupAniSumm._instance != null && PopupAniSumm._instance._btnOk.activeSelf);
			Assert.True(s.fsummonets > ServerState.Now());
			Assert.Equal(10000, s.coin);
			Press(play, "PopupAniSumm(Clone)", "BtnOk");
			Press(play, "PopupAnimalDetail(Clone)", "BtnClose");
			Gone(play, "PopupAnimalDetail(Clone)");

			Press(play, "PopupUpgradeShopN(Clone)", "BtnSummonsP");
			Answer(play, "BtnYes");
			play.Until(() => PopupAniSumm._instance != null && PopupAniSumm._instance._btnOk.activeSelf);
			Assert.Equal(500, s.jewel);
			Press(play, "PopupAniSumm(Clone)", "BtnOk");
			Press(play, "PopupAnimalDetail(Clone)", "BtnClose");
			Gone(play, "PopupAnimalDetail(Clone)");

			Press(play, "PopupUpgradeShopN(Clone)", "BtnSummonPremiumAnimal10");
			Answer(play, "BtnYes");
			play.Until(() => PopupAniSumm10._instance != null && PopupAniSumm10._instance._btnOk.activeSelf);
			Assert.Equal(0, s.jewel);
			Assert.Equal(0, Global._gemCount);
			Press(play, "PopupAniSumm10(Clone)", "BtnOk");
			Gone(play, "PopupAniSumm10(Clone)");

			Press(play, "PopupUpgradeShopN(Clone)", "BtnSummonPremiumAnimal10");
			play.Until(() => Offers("BtnJewelryShop"));
			Assert.Equal(0, s.jewel);
		}
	}

	// Animal shop: buy the second slot, equip an animal in it from the mini list and take it off
	// again, buy an animal from the list's detail screen and swap it into the first slot, buy the
	// boss slot; the third slot then costs more gems than are left.
	[Fact]
	public void BuySlotsEquipAndBuyAnimal()
	{
		using (var play = new Play())
		{
			var s = play.Server.State;
			s.jewel = 150;
			s.Animal((int)BlockType.blockRabbit1).upg = 1;
			s.Animal((int)BlockType.blockRabbit1).slot = 0;
			s.Animal((int)BlockType.blockRabbit2).upg = 1;
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnUpgrade");
			Press(play, "PopupUpgradeShopN(Clone)", "Btn2");
			Answer(play, "BtnYes");
			play.Until(() => Global._slotCount == 2);
			Assert.Equal(2, s.scnt);
			Assert.Equal(120, s.jewel);

			Press(play, "PopupUpgradeShopN(Clone)", "Btn2");
			int rabbit2 = AnimalIndex(BlockType.blockRabbit2);
			AnimalListMiniItem pick = null;
			play.Until(() => (pick = System.Array.Find(Object.FindObjectsOfType<AnimalListMiniItem>(), i => i._indexAnimal == rabbit2 && i.gameObject.activeInHierarchy)) != null);
			play.Do("wait 0.5", "send " + PathOf(pick) + " BtnClick");
			play.Until(() => s.Animal((int)BlockType.blockRabbit2).slot == 1 && PopupAnimalListMini._instance == null);
			Assert.Equal(1, Global.instance._animalLevelData[rabbit2].slot);
			// The filled slot's list ends with the unequip cell.
			Press(play, "PopupUpgradeShopN(Clone)", "Btn2");
			play.Until(() => (pick = System.Array.Find(Object.FindObjectsOfType<AnimalListMiniItem>(), i => i._indexAnimal == -1 && i.gameObject.activeInHierarchy)) != null);
			play.Do("wait 0.5", "send " + PathOf(pick) + " BtnClick");
			play.Until(() => s.Animal((int)BlockType.blockRabbit2).slot == -1 && PopupAnimalListMini._instance == null);
			Assert.Equal(-1, Global.instance._animalLevelData[rabbit2].slot);

			Press(play, "PopupUpgradeShopN(Clone)", "BtnList");
			int bear = AnimalIndex(BlockType.blockBear1);
			AnimalListItem item = null;
			play.Until(() => (item = System.Array.Find(Object.FindObjectsOfType<AnimalListItem>(), i => i._index == bear && i.gameObject.activeInHierarchy && PopupAnimalList._instance != null && i.transform.IsChildOf(PopupAnimalList._instance.transform))) != null);
			item.name = "Bear";	// the list's pages and items share names; the player finds objects by path
			item.transform.parent.name = "BearPage";
			play.Do("wait 0.5", "send " + PathOf(item) + " BtnClick");
			Press(play, "PopupAnimalDetail(Clone)", "BtnBuy");
			Answer(play, "BtnYes");
			Assert.Equal(1, s.Animal((int)BlockType.blockBear1).upg);
			Assert.Equal(110, s.jewel);
			Assert.Equal(110, Global._gemCount);
			// Equip it from the detail screen in place of the first slot's rabbit.
			Press(play, "PopupAnimalDetail(Clone)", "BtnOk");
			Press(play, "PopupEquip(Clone)", "Btn1");
			play.Until(() => s.Animal((int)BlockType.blockBear1).slot == 0);
			Assert.Equal(-1, s.Animal((int)BlockType.blockRabbit1).slot);
			Assert.Equal(0, Global.instance._animalLevelData[bear].slot);
			// The equip popup closes itself, the detail and the list.
			Gone(play, "PopupEquip(Clone)");
			Gone(play, "PopupAnimalDetail(Clone)");
			Gone(play, "PopupAnimalList(Clone)");

			Press(play, "PopupUpgradeShopN(Clone)", "Btn4");
			Answer(play, "BtnYes");
			play.Until(() => Global.bossSlot == 0);
			Assert.Equal(0, s.bossSlot);
			Assert.Equal(40, s.jewel);
			Press(play, "PopupHelp(Clone)", "BtnClose");
			Gone(play, "PopupHelp(Clone)");

			Press(play, "PopupUpgradeShopN(Clone)", "Btn3");
			Answer(play, "BtnYes");
			play.Until(() => Offers("BtnJewelryShop"));
			Assert.Equal(2, s.scnt);
		}
	}

	// Synthesis: the silver tab fills the slots with forty silver animals; the combination takes
	// them and the cherries and gives a new animal.
	[Fact]
	public void SynthesizeSilverAnimals()
	{
		using (var play = new Play())
		{
			var s = play.Server.State;
			s.coin = 10000;
			s.Animal((int)BlockType.blockRabbit1).upg = 30;
			s.Animal((int)BlockType.blockRabbit1).slot = 0;
			s.Animal((int)BlockType.blockSheep1).upg = 15;
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnUpgrade");
			Press(play, "PopupUpgradeShopN(Clone)", "BtnSynthesis");
			SynItem silver = null;
			play.Until(() => (silver = System.Array.Find(Object.FindObjectsOfType<SynItem>(), i => i._lvType == LevelTypeN.Silver)) != null);
			silver.name = "Silver";	// the tabs share one name; the player finds objects by path
			play.Do("wait 0.5", "send " + PathOf(silver) + " BtnClick");
			Press(play, "PopupSynthesis(Clone)", "BtnCombine");
			Answer(play, "BtnYes");
			play.Until(() => s.coin == 7000);
			play.Do("wait 4");
			Assert.Equal(5, s.Animal((int)BlockType.blockRabbit1).upg + s.Animal((int)BlockType.blockSheep1).upg);
			Assert.Contains(s.animals.Values, a => a.upg == 1 && ServerMasterData.AnimalData(a.ano)._class == 3);
			Press(play, "PopupAnSynthesis(Clone)", "BtnOk");
			Press(play, "PopupAnimalDetail(Clone)", "BtnClose");
			Gone(play, "PopupAnimalDetail(Clone)");
		}
	}

	// The FP event animal: bought for friend points, it opens its detail; the next one costs more
	// points than are left.
	[Fact]
	public void BuyFpEventAnimal()
	{
		XML_Level level = ServerMasterData.Level;
		int old = level._fpEventBear;
		level._fpEventBear = 30;
		try
		{
			using (var play = new Play())
			{
				var s = play.Server.State;
				s.fp = 100;
					play.BootToLobby();
				play.Do("send " + Lobby + " BtnFpEvent");
				Press(play, "PopupFPAnimalEvent(Clone)", "BtnBuy");
				play.Until(() => Global._FPoint == 70);
				Assert.Equal(1, s.Animal((int)BlockType.block1000).upg);
				Assert.Equal(70, s.fp);
				Answer(play, "BtnYes");
				Press(play, "PopupAnimalDetail(Clone)", "BtnClose");
				Gone(play, "PopupAnimalDetail(Clone)");

				play.Do("send " + Lobby + " BtnFpEvent");
				Press(play, "PopupFPAnimalEvent(Clone)", "BtnBuy");
				play.Until(() => PopupMessage.instance != null);
				play.Do("wait 1");
				Assert.Equal(1, s.Animal((int)BlockType.block1000).upg);
				Assert.Equal(70, s.fp);
				}
		}
		finally { level._fpEventBear = old; }
	}

	// From level 4, with twenty games played and the spin's help seen, opening the item shop spins
	// directly: the free spin sends shop/drawItem and the drawn capsule's free count rises (an
	// animal capsule is a ticket in the message box).
	[Fact]
	public void ItemShopOpensTheFreeSpin()
	{
		using (var play = new Play())
		{
			var s = play.Server.State;
			s.lev = 4;
			s.spoint = 20;
			play.BootToLobby();
			PlayerPrefs.SetInt("HelpItemSpinnn", 1);
			int drawn = System.Linq.Enumerable.Sum(s.freeItem) + s.messages.Count;
			int shown = System.Linq.Enumerable.Sum(Global.freeItem) + Global._messagCount;
			OpenItemShop(play);
			Press(play, "PopupItemSpin(Clone)", "BtnSpin");
			play.Until(() => System.Linq.Enumerable.Sum(Global.freeItem) + Global._messagCount == shown + 1);
			Assert.Equal(drawn + 1, System.Linq.Enumerable.Sum(s.freeItem) + s.messages.Count);
			Assert.Equal(s.freeItem, Global.freeItem);
			Assert.Equal(100, s.jewel);
		}
	}

	// The item capsule spin for gems, from the item shop's spin button; the next gem spin finds no
	// gems left.
	[Fact]
	public void SpinItemCapsules()
	{
		using (var play = new Play())
		{
			var s = play.Server.State;
			s.jewel = 5;
			play.BootToLobby();
			OpenItemShop(play);
			play.Do("send " + Pop + "PopupItemShopN(Clone) BtnSpinItem");
			// Its first opening without a free spin tells how games earn one.
			play.Until(() => PopupItemSpin.instance != null && PopupMessage.instance != null);
			Answer(play, "BtnYes");
			Press(play, "PopupItemSpin(Clone)", "BtnSpinDai");
			Answer(play, "BtnYes");
			play.Until(() => s.jewel == 0);
			Assert.Equal(0, Global._gemCount);
			play.Until(() => PopupItemSpin.instance.btnSpin.functionName == "BtnOk" && PopupItemSpin.instance.btnSpin.gameObject.activeSelf);
			play.Do("wait 1");
			if (PopupMessage.instance != null) Answer(play, "BtnYes");
			play.Do("send " + Pop + "PopupItemSpin(Clone) BtnOk", "wait 1");

			Press(play, "PopupItemSpin(Clone)", "BtnSpinDai");
			play.Until(() => Offers("BtnJewelryShop"));
		}
	}

	// The cherry shop: the first offer turns 10 gems into 10,000 cherries; the daily cherry spin
	// takes 25 gems for a multiple of 1,000 cherries; the next spin finds no gems left.
	[Fact]
	public void BuyCherriesAndSpin()
	{
		using (var play = new Play())
		{
			var s = play.Server.State;
			s.coin = 0;
			s.jewel = 35;
			play.BootToLobby();
			play.Do("send /MenuTopUIRoot BtnCherryShop");
			Press(play, "PopupCherryShop(Clone)", "BtnBuy1");
			Answer(play, "BtnYes");
			play.Until(() => Global._allCherryCount == 10000);
			Assert.Equal(25, s.jewel);
			Answer(play, "BtnYes");	// bought
			play.Until(() => TopUI.instance._cherryCount.text == "10,000");

			Press(play, "PopupCherryShop(Clone)", "BtnCherrySpin");
			Press(play, "PopupCherrySpin(Clone)", "BtnSpin");
			Answer(play, "BtnYes");
			play.Until(() => Global._djspin == 2);
			Assert.Equal(0, s.jewel);
			Assert.Equal(0, Global._gemCount);
			Assert.Contains(s.coin, new[] { 11000, 12000, 13000, 15000, 20000 });
			play.Do("wait 5");
			Press(play, "PopupCherrySpin(Clone)", "BtnOk");
			Press(play, "PopupCherrySpin(Clone)", "BtnSpin");
			play.Until(() => Offers("BtnJewelryShop"));
		}
	}

	// The gem shop: buying gems goes to the channel's billing, which answers unpaid, so the
	// purchase fails; only when the billing is set to answer paid does it succeed. The gift of
	// Havi gives gems.
	[Fact]
	public void GemShopPurchaseAndGiftOfHavi()
	{
		using (var play = new Play())
		{
			var s = play.Server.State;
			s.jewel = 10;
			s.havicnt = 1;
			play.BootToLobby();
			play.Do("send /MenuTopUIRoot BtnJewelryShop");
			Press(play, "PopupJewelryShop(Clone)", "BtnBuy1");
			// A guest is asked to sign in with the channel first.
			Press(play, "PopupQuestion(Clone)", "OnClickYes");
			play.Until(() => PopupMessage.instance != null);
			Assert.Equal(LanguagePack.GetString("PurchaseItemFailed"), PopupMessage.instance._message);
			Answer(play, "BtnYes");
			Assert.Equal(10, Global._gemCount);

			UCGameSdk.SetPaymentAnswerForTest(true);
			try
			{
				Press(play, "PopupJewelryShop(Clone)", "BtnBuy1");
				Press(play, "PopupQuestion(Clone)", "OnClickYes");
				play.Until(() => PopupMessage.instance != null);
				Assert.Equal(LanguagePack.GetString("PurchaseItemSucceed"), PopupMessage.instance._message);
				Answer(play, "BtnYes");
			}
			finally { UCGameSdk.SetPaymentAnswerForTest(false); }

			Press(play, "PopupJewelryShop(Clone)", "BtnGiftOfHavi");
			play.Until(() => PopupMessage.instance != null && Global._gemCount > 10);
			Assert.Equal(s.jewel, Global._gemCount);
			Assert.Equal(0, s.havicnt);
			Assert.Equal(0, Global._haviCount);
			Answer(play, "BtnYes");
		}
	}

	// Clovers: a missing clover comes back on its timer (a notification is booked for the full
	// stock while the game is paused); the clover shop sells five clovers and the one-day
	// unlimited clovers; the next five cost more gems than are left.
	[Fact]
	public void CloversRegenerateAndCloverShop()
	{
		using (var play = new Play())
		{
			var s = play.Server.State;
			s.jewel = 50;
			s.clover = 4;
			s.cloverts = ServerState.Now() + 2;	// the fifth clover is due in two seconds
			play.BootToLobby();
			Assert.Equal(4, Global.cloverCount);
			EngineHost.SendApplicationPause(true);
			EngineHost.SendApplicationPause(false);
			play.Until(() => Global.cloverCount == 5, 200f);
			Assert.Empty(EngineHost.Exceptions);

			play.Do("send " + Lobby + " BtnMax");
			Press(play, "PopupCloverShop(Clone)", "BtnBuy");
			Answer(play, "BtnYes");
			play.Until(() => Global.cloverCount == 10);
			Assert.Equal(10, s.clover);
			Assert.Equal(38, s.jewel);
			Assert.Equal(38, Global._gemCount);
			Answer(play, "BtnYes");	// bought

			Press(play, "PopupCloverShop(Clone)", "BtnBuy1Day");
			Answer(play, "BtnYes");
			play.Until(() => Global.LeftTime(Global._clover1day) > 0);
			Assert.True(s.fcloverets > ServerState.Now());
			Assert.Equal(4, s.jewel);
			Answer(play, "BtnYes");	// bought
			Assert.True(PopupCloverShop.instance._1DayLeftTimeBallon.activeSelf);

			Press(play, "PopupCloverShop(Clone)", "BtnBuy");
			play.Until(() => Offers("BtnJewelryShop"));
		}
	}

	// Coupons from the options: each of the server's answers shows its message; the good one pays
	// its gems.
	[Fact]
	public void UseCoupons()
	{
		XML_Level level = ServerMasterData.Level;
		int old = level._eventCoupon;
		level._eventCoupon = 1;
		try
		{
			using (var play = new Play())
			{
				var s = play.Server.State;
				s.jewel = 5;
				s.coupons["FOROTHER"] = new int[] { 1, 10 };
				s.couponUsers["FOROTHER"] = "someone-else";
				s.coupons["OLD2014"] = new int[] { 1, 10 };
				s.couponEnds["OLD2014"] = ServerState.Now() - 86400;
					play.BootToLobby();
				play.Do("send /MenuTopUIRoot/_panelTop/TopUI BtnOption");
				foreach (var c in new[] {
					System.Tuple.Create("POKO2015", EString.eCouponMessage_Success),
					System.Tuple.Create("POKO2015", EString.eCouponMessage_AlreadyUsed),
					System.Tuple.Create("NOSUCH", EString.eCouponMessage_NotAvailable),
					System.Tuple.Create("FOROTHER", EString.eCouponMessage_NotUsableForUser),
					System.Tuple.Create("OLD2014", EString.eCouponMessage_NotUsableDate) })
				{
					Press(play, "PopupOption(Clone)", "BtnCoupon");
					play.Until(() => GameObject.Find(Pop + "PopupCoupon(Clone)") != null);
					play.Do("wait 0.5", "type " + Pop + "PopupCoupon(Clone)/_codeLabel " + c.Item1);
					play.Do("send " + Pop + "PopupCoupon(Clone) BtnCommit");
					play.Until(() => PopupMessage.instance != null);
					Assert.Equal(Global.instance.GetString(c.Item2), PopupMessage.instance._message);
					Answer(play, "BtnYes");
					Gone(play, "PopupCoupon(Clone)");
				}
				Assert.Equal(15, s.jewel);
				Assert.Equal(15, Global._gemCount);
				}
		}
		finally { level._eventCoupon = old; }
	}

	// The special gem offer after a game: buying it goes to the channel's billing, which answers
	// unpaid; closing the offer asks first.
	[Fact]
	public void SpecialGemOfferAfterAGame()
	{
		using (var play = new Play())
		{
			var s = play.Server.State;
			s.highscore = 1000000;	// no new record: the result shows at once
			s.jewel = 10;
			s.spotItem = new PokopangProtocols.ShopItemType { id = "spot100", isActive = 1, price = 60, name = "Gem Pack (L)",
				reward = new[] { new PokopangProtocols.RewardType { type = 1, count = 100, extra = 1 },
					new PokopangProtocols.RewardType { type = 1, count = 20, extra = 2 } } };	// extra: 1 paid, 2 free gems
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnStart");
			play.Until(() => PopupResult.instance != null, 200f);
			play.Do("wait 3", "send " + Pop + "PopupResult(Clone) BtnClose");
			Press(play, "PopupSpecialGem(Clone)", "BtnBuy");
			Assert.Equal("120", PopupSpecialGem.instance._afterGemCountLabel.text);
			Press(play, "PopupQuestion(Clone)", "OnClickYes");	// a guest signs in with the channel first
			play.Until(() => PopupMessage.instance != null);
			Assert.Equal(LanguagePack.GetString("PurchaseItemFailed"), PopupMessage.instance._message);
			Answer(play, "BtnYes");
			Assert.Equal(10, Global._gemCount);

			Press(play, "PopupSpecialGem(Clone)", "BtnClose");
			Answer(play, "BtnYes");
			Gone(play, "PopupSpecialGem(Clone)");
			Assert.Null(Global.instance.spotItem);
			Assert.Equal(10, s.jewel);
		}
	}

	// A guest who declines the channel sign-in never reaches the billing, even one that would
	// answer paid: the purchase fails.
	[Fact]
	public void GuestDecliningTheSignInBuysNothing()
	{
		using (var play = new Play())
		{
			play.BootToLobby();
			UCGameSdk.SetPaymentAnswerForTest(true);
			try
			{
				play.Do("send /MenuTopUIRoot BtnJewelryShop");
				Press(play, "PopupJewelryShop(Clone)", "BtnBuy1");
				Press(play, "PopupQuestion(Clone)", "OnClickNo");
				play.Until(() => PopupMessage.instance != null);
				Assert.Equal(LanguagePack.GetString("PurchaseItemFailed"), PopupMessage.instance._message);
				Assert.Equal(LoginType.GUEST, DataManager.instance.loginType);
			}
			finally { UCGameSdk.SetPaymentAnswerForTest(false); }
		}
	}

	// The item shop reloads master data as it opens: after a while in the lobby it opens with its
	// labels and no error, and so it does back in the lobby after a finished game.
	[Fact]
	public void ItemShopOpensAfterAWaitAndAfterAGame()
	{
		using (var play = new Play())
		{
			play.Server.State.highscore = 1000000;	// no new record: the result shows at once
			play.BootToLobby();
			play.Do("wait 25");
			OpenItemShop(play);
			play.Do("wait 1");
			Assert.Null(GameObject.Find("/UIRootError(Clone)"));
			Assert.Equal("(1/30)", PopupItemShopN._instance._blockLevel.text);

			play.Do("send " + Pop + "PopupItemShopN(Clone) BtnStart");
			// the result's buttons take input once its count-up has ended
			System.Reflection.FieldInfo counted = typeof(PopupResult).GetField("startEnd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			play.Until(() => PopupResult.instance != null && (bool)counted.GetValue(PopupResult.instance), 150);
			play.Do("send " + Pop + "PopupResult(Clone) BtnClose");
			play.Until(() => Application.loadedLevelName == "Menu" && ViewRank.startWorkEnd);
			play.Do("wait 25");
			OpenItemShop(play);
			play.Do("wait 1");
			Assert.Null(GameObject.Find("/UIRootError(Clone)"));
			Assert.Equal("(1/30)", PopupItemShopN._instance._blockLevel.text);
		}
	}
}
