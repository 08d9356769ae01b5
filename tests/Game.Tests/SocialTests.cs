using System.Linq;
using UnityEngine;
using Xunit;

// Lobby, friends, messages and events, each from the program's start.
public class SocialTests
{
	const string Top = "/MenuTopUIRoot/Camera/Anchor center";
	const string Lobby = "/M_Script/MenuUIRoot(Clone)";

	static ItemRank Row(string name)
	{
		return ViewRank._instance._grid.GetComponentsInChildren<ItemRank>().FirstOrDefault(r => r._profile != null && r._profile.nickName == name);
	}

	static void Click(GameObject go)
	{
		Assert.True(UICamera.Click(go), "click dropped: " + go.name);
		EngineHost.Run(0.3f);
	}

	// What a button wired to the object sends, then a little time.
	static void Send(GameObject go, string method)
	{
		go.SendMessage(method, go, SendMessageOptions.DontRequireReceiver);
		EngineHost.Run(0.3f);
	}

	static T Item<T>(string name, System.Func<T, string> nick) where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(i => nick(i) == name);
	}

	static bool MessageShown(string text)
	{
		return Object.FindObjectsOfType<PopupMessage>().Any(m => m._text.text == text);
	}

	static string Path(GameObject go)
	{
		string p = "/" + go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) p = "/" + t.name + p;
		return p;
	}

	// The friend ranking shows the server's friends; a friend's profile is read from the server; a
	// clover sent to a friend pays FP and starts the cool-down on the row's button.
	[Fact]
	public void FriendRankingProfileAndClover()
	{
		using (var play = new Play())
		{
			play.BootToLobby();
			// a new player is last on the list: scrolled down, the rows above come into view
			play.Do("drag " + Lobby + "/_grid/RankItemMy(Clone) 0,-500");
			play.Until(() => Row("Momo") != null && Row("Momo").textMessage.text == "Hello!");
			ItemRank momo = Row("Momo");
			Assert.Equal("120,000", momo.textScore.text);

			Send(momo.gameObject, "BtnProfile");
			play.Until(() => GameObject.Find(Top + "/PopupProfile(Clone)") != null);
			PopupProfile profile = GameObject.Find(Top + "/PopupProfile(Clone)").GetComponent<PopupProfile>();
			Assert.Equal("Momo", profile._name.text);
			Assert.Equal("120000", profile._bestScoreLabel.text);
			Assert.Equal("40", profile._maxComboLabel.text);
			play.Do("wait 1", "send " + Top + "/PopupProfile(Clone) BtnOk", "wait 1");

			int fp = Global._FPoint;
			Click(momo.btnClover);
			play.Do("wait 1", "send " + Top + "/PopupMessage(Clone) BtnYes");
			play.Until(() => momo.btnClover.GetComponent<UIButtonPoko>().functionName == "BtnTimer");
			Assert.Equal(fp + GameServer.CloverFp, Global._FPoint);
			Assert.True(play.Server.State.cloverSentTs.ContainsKey("friend1"));
			Click(momo.btnClover);
			Assert.Matches("^(5:00:00|4:59:[0-5][0-9])$", momo.textTime.text);
		}
	}


	static MessageItem Message(Pokopang.DetailMessageType type)
	{
		return PopupGift.instance._grid.GetComponentsInChildren<MessageItem>().FirstOrDefault(m => m._data.reward.msgType == (int)type);
	}

	// Accepts a message and waits until the box has removed it; result popups are closed.
	static void Accept(Play play, Pokopang.DetailMessageType type, string answer = null)
	{
		play.Until(() => Message(type) != null);
		MessageItem item = Message(type);
		Send(item.gameObject, "BtnAccept");
		if (answer == "No")
			Click(PopupMessage.instance.GetComponentsInChildren<UIButtonPoko>().First(b => b.target == item.gameObject).gameObject);
		else if (answer == "Yes")
			play.Do("wait 1", "send " + Top + "/PopupMessage(Clone) BtnYes");
		play.Until(() => item == null);
		CloseMessages(play);
	}

	static void CloseMessages(Play play)
	{
		play.Do("wait 1");
		while (PopupMessage.instance != null)
			play.Do("send " + Path(PopupMessage.instance.gameObject) + " BtnYes", "wait 1");
	}

	// Every kind of message in the box is accepted (gifts of gems, cherries, FP, items and an
	// animal, an animal ticket, a friend's clover sent back, a clover request granted and one
	// refused, a gem request ignored), then the remaining clover gifts are taken all at once.
	[Fact]
	public void MessageBoxAcceptsEveryKind()
	{
		using (var play = new Play())
		{
			ServerState state = play.Server.State;
			state.clover = 1;
			state.cloverts = ServerState.Now() + 3000;
			state.AddMessage("friend2", 4, 1, 0, "Toto", (int)Pokopang.DetailMessageType.REQ_CLOVER);
			state.AddMessage("friend3", 4, 1, 0, "Lulu", (int)Pokopang.DetailMessageType.GIFT_CLOVER_FP);
			state.AddMessage("friend3", 4, 1, 0, "Lulu", (int)Pokopang.DetailMessageType.GIFT_CLOVER_FP);
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnGift");
			play.Until(() => PopupGift.instance != null && PopupGift.instance._grid.GetComponentsInChildren<MessageItem>().Length > 0);
			int gems = Global._gemCount, cherries = Global._allCherryCount, fp = Global._FPoint;
			int rabbit2 = Global.instance._animalLevelData.First(a => a._type == BlockType.blockRabbit2).upgrade;

			Accept(play, Pokopang.DetailMessageType.GIFT_DIAMOND);
			Assert.Equal(gems + 5, Global._gemCount);
			Accept(play, Pokopang.DetailMessageType.REWARD_LOGIN);
			Assert.Equal(cherries + 1000, Global._allCherryCount);
			Accept(play, Pokopang.DetailMessageType.REWARD_EVENT_FP);
			Assert.Equal(fp + 20, Global._FPoint);
			Accept(play, Pokopang.DetailMessageType.REWARD_EVENT);
			Assert.Equal(1, state.freeItem[1]);
			Accept(play, Pokopang.DetailMessageType.REWARD_EVENT_ANI);
			Assert.Equal(rabbit2 + 1, Global.instance._animalLevelData.First(a => a._type == BlockType.blockRabbit2).upgrade);
			Accept(play, Pokopang.DetailMessageType.REWARD_COUPON_ANIMAL_BRONZE);
			play.Until(() => PopupAniSumm._instance != null && PopupAniSumm._instance._btnOk.activeSelf);
			play.Do("send " + Top + "/PopupAniSumm(Clone) BtnOk");
			play.Until(() => PopupAniSumm._instance == null);
			Accept(play, Pokopang.DetailMessageType.GIFT_CLOVER, "Yes");
			Assert.True(state.cloverSentTs.ContainsKey("friend1"));
			Accept(play, Pokopang.DetailMessageType.REQ_CLOVER, "Yes");
			Accept(play, Pokopang.DetailMessageType.REQ_CLOVER, "No");
			Accept(play, Pokopang.DetailMessageType.REQ_DIAMOND, "No");
			// left: the two clover gifts and the day's attendance reward
			Assert.Equal("GIFT_CLOVER_FP,GIFT_CLOVER_FP,REWARD_ATTEND_EVENT", string.Join(",", state.messages.Select(m => (Pokopang.DetailMessageType)m.reward.msgType)));

			play.Do("send " + Top + "/PopupGift(Clone) BtnGetAll", "wait 1", "send " + Top + "/PopupMessage(Clone) BtnYes");
			play.Until(() => MessageShown(Global.instance.GetString(EString.eMessageBox_GiftAcceptAll)));
			Assert.Equal("REWARD_ATTEND_EVENT", string.Join(",", state.messages.Select(m => (Pokopang.DetailMessageType)m.reward.msgType)));
			Assert.Equal(state.clover, Global.cloverCount);
			// the box is built again from what is left: no gift taken on its own comes back
			CloseMessages(play);
			play.Until(() => PopupGift.instance._grid.GetComponentsInChildren<MessageItem>().Length > 0);
			Assert.Equal("REWARD_ATTEND_EVENT", string.Join(",", PopupGift.instance._grid.GetComponentsInChildren<MessageItem>().Select(m => (Pokopang.DetailMessageType)m._data.reward.msgType)));
		}
	}

	// Asking a friend for a life (clover shop, request list) and for gems (gem shop, free gems):
	// each request reaches the server, the life request's row leaves the list and the gem
	// request's row is greyed out for a day.
	[Fact]
	public void AskFriendsForLivesAndGems()
	{
		using (var play = new Play())
		{
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnMax");
			play.Until(() => GameObject.Find(Top + "/PopupCloverShop(Clone)") != null);
			play.Do("wait 1", "send " + Top + "/PopupCloverShop(Clone) BtnRequest");
			play.Until(() => Item<RequestItem>("Momo", r => r._nickName.text) != null);
			RequestItem request = Item<RequestItem>("Momo", r => r._nickName.text);
			UserProfile momo = request._user;
			Send(request.gameObject, "BtnRequest");
			play.Until(() => request == null);
			Assert.True(momo.GetLastCloverRequestTime() > 0);
			Assert.NotNull(Item<RequestItem>("Toto", r => r._nickName.text));
			play.Do("send " + Top + "/PopupRequest(Clone) BtnClose", "wait 1", "send " + Top + "/PopupCloverShop(Clone) BtnClose", "wait 1");
			CloseMessages(play);

			play.Do("send /MenuTopUIRoot BtnJewelryShop");
			play.Until(() => GameObject.Find(Top + "/PopupJewelryShop(Clone)") != null);
			play.Do("wait 1", "send " + Top + "/PopupJewelryShop(Clone) BtnFreeDia");
			play.Until(() => Item<FreeGiftItem>("Toto", r => r._nickName.text) != null);
			FreeGiftItem gift = Item<FreeGiftItem>("Toto", r => r._nickName.text);
			Send(gift.gameObject, "BtnSendGift");
			play.Do("wait 1", "send " + Top + "/PopupMessage(Clone) BtnYes");
			play.Until(() => !gift._button.collider.enabled);
			Assert.True(Global.LeftTime(PlayerPrefs.GetInt("RequestGem_friend2", 0)) > 86000);
		}
	}

	// Recommending a friend: the list (opened through TopUIManager, which no code calls) sends the
	// recommendation, counts one more message and closes.
	[Fact]
	public void RecommendAFriend()
	{
		using (var play = new Play())
		{
			play.BootToLobby();
			int messages = Global._messagCount;
			play.Do("send /MenuTopUIRoot OpenPopupRecommend");
			play.Until(() => Item<RecommendItem>("Momo", r => r._nickName.text) != null);
			Send(Item<RecommendItem>("Momo", r => r._nickName.text).gameObject, "BtnSendGift");
			play.Do("wait 1", "send " + Top + "/PopupMessage(Clone) BtnYes");
			play.Until(() => PopupRecommend.instance == null);
			Assert.Contains("friend1", play.Server.State.recommended);
			Assert.Equal(messages + 1, Global._messagCount);
		}
	}

	// Invites: the friend-count reward reads the KTPlay friends, reports them to the server (the
	// first step's reward goes to the message box) and marks the step reached; the invite list
	// from the cherry shop shows how many invited friends joined.
	[Fact]
	public void InviteRewardsAndInviteList()
	{
		using (var play = new Play())
		{
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnFriendReward");
			play.Until(() => PopupFriendReward.instance != null && PopupFriendReward.instance.progressBar.value > 0);
			PopupFriendReward reward = PopupFriendReward.instance;
			Assert.Equal(3f / Global.instance.FRIEND_REWARD_MAX_FRIEND_COUNT, reward.progressBar.value);
			Assert.True(reward._completeSprites[0].enabled);
			Assert.False(reward._completeSprites[1].enabled);
			Assert.Equal(3, play.Server.State.inviteRewardCount);
			Assert.Contains(play.Server.State.messages, m => m.reward.msgType == (int)Pokopang.DetailMessageType.REWARD_INVITE);
			play.Do("send " + Top + "/PopupFriendReward(Clone) BtnClose", "wait 1");

			play.Do("send /MenuTopUIRoot BtnCherryShop");
			play.Until(() => GameObject.Find(Top + "/PopupCherryShop(Clone)") != null);
			play.Do("wait 1", "send " + Top + "/PopupCherryShop(Clone) BtnFree");
			play.Until(() => PopupInvite.instance != null && PopupInvite.instance._slide.value > 0);
			Assert.Equal(0.2f, PopupInvite.instance._slide.value);
			Assert.Contains("(2/10)", PopupInvite.instance._slideText.text);
		}
	}

	// Bragging: the player's own profile shares to Weibo through the social SDK, and the brag popup
	// (whose opener no code calls) shares to WeChat; each share ends in the success message.
	[Fact]
	public void BragAndShare()
	{
		using (var play = new Play())
		{
			play.BootToLobby();
			Send(ViewRank._instance._myUpRankItem.gameObject, "BtnProfile");
			play.Until(() => GameObject.Find(Top + "/PopupProfile(Clone)") != null);
			play.Do("wait 1", "send " + Top + "/PopupProfile(Clone) BtnBrag");
			play.Until(() => MessageShown(LanguagePack.GetString("PopupMessageShareSNS_Result_Success")));
			CloseMessages(play);
			play.Do("send " + Top + "/PopupProfile(Clone) BtnOk", "wait 1");
			Assert.Null(GameObject.Find(Top + "/PopupProfile(Clone)"));

			TopUIManager.instance.OpenPopupBrag(LanguagePack.GetString("PopupProfile_BragMessage"));
			play.Do("wait 1", "send " + Top + "/PopupBrag(Clone) OnClickWechat");
			play.Until(() => MessageShown(LanguagePack.GetString("PopupMessageShareSNS_Result_Success")));
			play.Until(() => GameObject.Find(Top + "/PopupBrag(Clone)") == null);
		}
	}

	// The lobby's start shows the server's notice (hidden for a few days once ticked), last week's
	// ranking with its reward (second place: 2 gems into the message box) and the attendance
	// event, one after the other, before the lobby takes input; the ranking's reset is within a week.
	[Fact]
	public void LobbyStartShowsNoticeWeeklyRankingAndAttendance()
	{
		using (var play = new Play())
		{
			play.Server.State.notices.Add(new PokopangProtocols.LoginResponse_Notice { contentType = 2, topImageName = "00", contentImage = "", contentText = "Closed on Monday" });
			play.Boot();
			KTPlay.lastWeek.Add(new KTUser { userId = "me", nickname = "Poko-1", score = 90000 });	// after Momo's 100000
			play.LogIn(false);
			play.Until(() => PopupNotice.instance != null && Item<NoticeItem>("Closed on Monday", n => n._text.text) != null);
			play.Do("wait 1", "send " + Top + "/PopupNotice(Clone) BtnCheck", "send " + Top + "/PopupNotice(Clone) BtnClose");
			Assert.True(SaveManager.GetInt("notice_", 0) > Global.GetTime9());

			play.Until(() => MessageShown(LanguagePack.GetString("eMessageLastRankGiftGet")));
			Assert.Contains(play.Server.State.messages, m => m.reward.msgType == (int)Pokopang.DetailMessageType.REWARD_RANKING && m.reward.type == 1 && m.reward.count == 2);
			CloseMessages(play);
			Send(PopupLastWeekRanking.instance.gameObject, "BtnClose");

			play.Until(() => GameObject.Find(Top + "/PopupAttendanceEvent(Clone)") != null);
			play.Do("wait 1");
			PopupAttendanceEvent attendance = GameObject.Find(Top + "/PopupAttendanceEvent(Clone)").GetComponent<PopupAttendanceEvent>();
			Assert.Equal(7, attendance.rewardItemGrid.transform.childCount);
			Assert.Contains("~", attendance.lblPeriod.text);
			Assert.False(ViewRank.startWorkEnd);
			play.Do("send " + Top + "/PopupAttendanceEvent(Clone) BtnClose");
			play.Until(() => ViewRank.startWorkEnd);
			string left = ViewRank._instance._titleDay.text, days = LanguagePack.GetString("ViewRank_Day");
			Assert.True(!left.EndsWith(days) || int.Parse(left.Replace(days, "")) < 8, left);
		}
	}

	// The daily mission, league and event-ball buttons open their information popups: the
	// mission's target, and the ball count with the rewards it can already buy.
	[Fact]
	public void MissionLeagueAndWorldCupInfo()
	{
		using (var play = new Play())
		{
			play.Server.State.ed = 100;
			play.BootToLobby();
			play.Do("send " + Lobby + " BtnMissionInfo");
			play.Until(() => MessageShown(LanguagePack.GetString("MissionPopup_Score").Replace("[0]", "50,000")));
			CloseMessages(play);

			play.Do("wait 1", "send " + Lobby + " BtnLeague");
			play.Until(() => GameObject.Find(Top + "/PopupKakaoLeague(Clone)") != null);
			play.Do("wait 1", "send " + Top + "/PopupKakaoLeague(Clone) BtnKakaoLeague", "wait 1");
			Assert.Null(GameObject.Find(Top + "/PopupKakaoLeague(Clone)"));

			play.Do("send " + Lobby + " BtnWorldCup");
			play.Until(() => PopupWorldCup._instance != null && PopupWorldCup._instance._ballCount.text == "100");
			EventItem[] items = PopupWorldCup._instance._grid.GetComponentsInChildren<EventItem>();
			Assert.Equal(10, items.Length);
			Assert.Equal(2, items.Count(i => i._bg.spriteName == "itemSelectBg_"));
		}
	}

	// Clover rules on the ranking: a friend who takes no clovers has the button off (a click on it
	// is dropped); a clover the server's log shows as sent (from elsewhere, a moment ago) puts the
	// row's button into the hour's cool-down, whose time the button shows.
	[Fact]
	public void CloverButtonOffOrCoolingDown()
	{
		using (var play = new Play())
		{
			play.Server.State.cloverSentTs["friend1"] = ServerState.Now();
			play.BootToLobby();
			play.Do("drag " + Lobby + "/_grid/RankItemMy(Clone) 0,-500");
			play.Until(() => Row("Lulu") != null && Row("Momo") != null && Row("Momo").textMessage.text == "Hello!");
			Assert.Equal("btnCloverOff", Row("Lulu").btnClover.GetComponentInChildren<UISprite>().spriteName);
			Assert.False(UICamera.Click(Row("Lulu").btnClover));	// its collider is off: the press is dropped

			ItemRank momo = Row("Momo");
			Assert.Equal("btnSended", momo.btnClover.GetComponentInChildren<UISprite>().spriteName);
			Click(momo.btnClover);
			Assert.Matches("^(1:00:00|0:59:[0-5][0-9])$", momo.textTime.text);
		}
	}

	// Last week's reward is paid once a week: with this week's already paid (error 51) the
	// ranking popup closes itself and the lobby start goes on to the attendance event.
	[Fact]
	public void WeeklyRewardOncePerWeek()
	{
		using (var play = new Play())
		{
			play.Server.State.wrewardts = ServerState.Now() - 86400;
			play.Boot();
			KTPlay.lastWeek.Add(new KTUser { userId = "me", nickname = "Poko-1", score = 90000 });
			play.LogIn(false);
			play.Until(() => GameObject.Find(Top + "/PopupAttendanceEvent(Clone)") != null);
			Assert.True(PopupLastWeekRanking._end);
			Assert.True(PopupLastWeekRanking.instance == null);
			Assert.DoesNotContain(play.Server.State.messages, m => m.reward.msgType == (int)Pokopang.DetailMessageType.REWARD_RANKING);
		}
	}

	// The review event: after a game that raises the level (from level 4 on), the lobby asks for a
	// review; Yes takes the reward (etc/recvReviewRwd: cherries and a clover) and opens the store.
	[Fact]
	public void ReviewRewardAfterALevelUp()
	{
		XML_Level level = ServerMasterData.Level;
		using (var play = new Play())
		{
			level.reviewEvent = 1;	// the server's master data turns the review event on
			try
			{
				ServerState state = play.Server.State;
				state.lev = 3;	// below 4 the game start offers no random boosts
				state.exp = (int)((3 + level._userEx1) * (3 / level._userEx2Low) * level._userEx3Low) - 1;	// one short of level 4
				state.highscore = 1000000;  // no new record: the result shows at once
				play.BootToLobby();
				play.Do("send " + Lobby + " BtnStart");
				play.Until(() => PopupResult.instance != null && Application.loadedLevelName == "Game", 120);
				play.Do("wait 3");
				Assert.Equal(4, state.lev);
				Send(PopupResult.instance.gameObject, "BtnClose");
				play.Until(() => Application.loadedLevelName == "LevelUp" && GameObject.Find("/ViewLevelUp") != null);
				play.Do("wait 1", "send /ViewLevelUp BtnClose");
				string review = Global.instance.GetString(EString.eMessageBox_MarketPoint);
				play.Until(() => Application.loadedLevelName == "Menu" && MessageShown(review));
				int cherries = state.coin;
				play.Do("wait 1", "send " + Top + "/PopupMessage(Clone) BtnYes");
				play.Until(() => ViewRank.startWorkEnd);
				Assert.Equal(1, state.freview);
				Assert.Equal(cherries + GameServer.ReviewRewardCherry, Global._allCherryCount);
			}
			finally
			{
				level.reviewEvent = 0;
			}
		}
	}

	// The player's own ranking comment: typed into the own row and submitted, it is stored on the
	// server (etc/setConfig kind 2) and kept as the profile's comment.
	[Fact]
	public void SetOwnRankingComment()
	{
		using (var play = new Play())
		{
			play.BootToLobby();
			string row = Lobby + "/_grid/RankItemMy(Clone)";
			play.Do("wait 2", "type " + row + "/inputText Hi all", "send " + row + " OnSubmit");
			play.Until(() => DataManager.instance.userProfile.scoreInfo.comment == "Hi all");
			Assert.Equal("Hi all", play.Server.State.comment);
			Assert.Equal("Hi all", ViewRank._instance._myUpRankItem.textMessage.text);
		}
	}
}
