// Stand-in for the game server's commands: every command the client sends, answered from the one
// ServerState with plain rules and serialized with the client's own reply types.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PokopangProtocols;

public partial class GameServer
{
	public const int FreeSummonSeconds = 86400;
	public const int CloverCoolTimeSeconds = 3600;
	public const int CloverFp = 10;			// FP for sending a clover
	public const int ReviewRewardCherry = 1000;
	public const int DailyCherrySpins = 3;

	static XML_Level Level { get { return ServerMasterData.Level; } }

	// One reward a day for seven days; type as in Pokopang.MessageItemType.
	static readonly RewardType[] AttendRewards =
	{
		new RewardType { type = 1, count = 3 },
		new RewardType { type = 2, count = 1000 },
		new RewardType { type = 3, count = 20 },
		new RewardType { type = 1, count = 5 },
		new RewardType { type = 2, count = 2000 },
		new RewardType { type = 3, count = 50 },
		new RewardType { type = 1, count = 8 },
	};

	void AddCommands()
	{
		commands["verifySession.privilix"] = p => new object();

		// auth
		commands["auth/getTime.privilix"] = p => new GetTimeResponse { ts = ServerState.Now() };
		commands["auth/checkClientId.privilix"] = CheckClientId;
		commands["auth/changeNormalUser.privilix"] = ChangeNormalUser;
		commands["auth/checkUserName.privilix"] = CheckUserName;
		commands["auth/login.privilix"] = Login;
		commands["play/join.privilix"] = Join;

		// data
		commands["play/getMaster.privilix"] = p => ServerMasterData.Xml(Str(p, "kind"));
		commands["play/getUserInfo.privilix"] = GetUserInfo;
		commands["friends/getFriendInfoList.privilix"] = GetFriendInfoList;
		commands["friends/getBestAnimalList.privilix"] = GetBestAnimalList;
		commands["friends/getCloverLog.privilix"] = p => new GetCloverLogResponse { data = State.cloverSentTs.Select(c => new Protocol_SendedClover_ { fsno = c.Key, ts = c.Value }).ToArray() };
		commands["friends/getInvtdFrnds.privilix"] = p => new GetInvtdFrndsResponse { data = State.friends.Select(f => new Protocol_GetInviteList_ { fsno = f.sno, ts = ServerState.Now() - 86400, flag = f.inviteFlag }).ToList() };
		commands["message/getMsgBoxList.privilix"] = p => new Protocol_MessageList { data = State.messages };

		// playing
		commands["play/startGame.privilix"] = StartGame;
		commands["play/finishGame.privilix"] = FinishGame;
		commands["play/buyBonusItem.privilix"] = BuyBonusItem;
		commands["play/callStrongestAni.privilix"] = p => { Pay("jewel", Level._fpRetry); return new CallStrongestAniResponse { balance = State.Balance() }; };
		commands["play/getGiftEvent.privilix"] = p => { State.ed++; return new Protocol_ResultEvent { giftcnt = State.ed, chk = 0 }; };
		commands["ranking/recvVfWinRwd.privilix"] = RecvVfWinRwd;
		commands["play/setforestsupport.privilix"] = SetForestSupport;
		commands["play/startgame_boss.nhn"] = StartGameBoss;
		commands["setresult_boss.nhn"] = SetResultBoss;

		// animals and slots
		commands["play/equipAni.privilix"] = EquipAni;
		commands["play/equipAni.nhn"] = EquipAni;
		commands["shop/addSlot.privilix"] = AddSlot;
		commands["shop/addslotboss.privilix"] = p => { Pay("jewel", Level._slotPrice3); State.bossSlot = 0; return new AddSlotBossResponse { balance = State.Balance() }; };
		commands["shop/slotboss.privilix"] = p => { State.bossSlot = Int(p, "ano"); return new object(); };
		commands["shop/slotboss.nhn"] = p => { State.bossSlot = Int(p, "blabla"); return new object(); };
		commands["shop/buyAni.privilix"] = BuyAni;
		commands["shop/drawAniByCherry.privilix"] = DrawAniByCherry;
		commands["shop/drawAniByJewel.privilix"] = DrawAniByJewel;
		commands["shop/drawAni10ByJewel.privilix"] = DrawAni10ByJewel;
		commands["shop/compositeAni.privilix"] = CompositeAni;
		// the client's PopupFPAnimalEvent.GetFpAnimalPrice: 50 FP a level already owned plus fpEventBear
		commands["shop/addanibss.privilix"] = p => { ServerAnimal bear = State.Animal((int)BlockType.block1000); Pay("fp", bear.upg * 50 + Level._fpEventBear); bear.upg++; return new object(); };

		// upgrades and shops
		commands["shop/upAttackLvl.privilix"] = UpAttackLvl;
		commands["shop/upbossatk.privilix"] = p => { Pay("jewel", Int(p, "blabla")); State.bblev++; return new UpAttackLvlResponse { balance = State.Balance() }; };
		commands["play/upatkb.privilix"] = p => { Pay("coin", Level._block[State.blev - 1]._cost); State.blev++; return new object(); };
		commands["shop/buyCherry.privilix"] = BuyCherry;
		commands["shop/buyClover.privilix"] = BuyClover;
		commands["shop/drawCherry.privilix"] = DrawCherry;
		commands["shop/drawCherryLckySpn.privilix"] = DrawCherryLuckySpin;
		commands["shop/drawCherry2LckySpn.privilix"] = DrawCherry2LuckySpin;
		commands["shop/drawItem.privilix"] = DrawItem;
		commands["etc/drawHavi.privilix"] = DrawHavi;

		// friends and messages
		commands["shop/sendDiamond.privilix"] = SendDiamond;
		commands["friends/pesterDiamond.privilix"] = p => { FriendOf(p); return new object(); };
		// RequestItem's ask for a clover, answered as the ask for gems
		commands["friends/pesterClover.privilix"] = p => { FriendOf(p); return new object(); };
		commands["friends/sendClover.privilix"] = SendClover;
		commands["friends/sendClover.nhn"] = SendClover;
		commands["friends/acptCloverReq.privilix"] = p => { TakeMessage(p, "cloverId"); State.fp += CloverFp; return new Protocol_Clover { balance = State.Balance() }; };
		commands["friends/rjctCloverReq.privilix"] = p => { TakeMessage(p, "cloverId"); return new object(); };
		commands["message/recvClover.privilix"] = p => { Receive(TakeMessage(p, "cloverId")); return new Protocol_Clover { balance = State.Balance() }; };
		commands["message/recvJewel.privilix"] = p => { Receive(TakeMessage(p, "jewelBoxId")); return new RecvJewelResponse { balance = State.Balance() }; };
		commands["message/recvGift.privilix"] = p => { Receive(TakeMessage(p, "giftId")); return new RecvGiftResponse { balance = State.Balance() }; };
		commands["message/recvAniByCoupon.privilix"] = RecvAniByCoupon;
		commands["message/recvAllClover.privilix"] = RecvAllClover;
		commands["etc/recvReviewRwd.privilix"] = RecvReviewRwd;
		commands["etc/recvWeekRwd.privilix"] = RecvWeekRwd;
		commands["etc/recvInviteRwd.privilix"] = RecvInviteRwd;
		commands["etc/useCoupon.privilix"] = UseCoupon;
		commands["etc/sendRecommend.privilix"] = SendRecommend;
		commands["etc/setConfig.privilix"] = SetConfig;
		commands["etc/setConfig.nhn"] = SetConfig;
	}

	// ---- helpers ----

	// Takes a price from one balance, refusing when it is short.
	void Pay(string currency, int price)
	{
		if (price <= 0)
			return;
		int have = currency == "coin" ? State.coin : currency == "jewel" ? State.jewel : State.fp;
		if (have < price)
			throw new ServerError(ShortOfBalance, "not enough " + currency + ": " + have + " < " + price);
		if (currency == "coin") State.coin -= price;
		else if (currency == "jewel") State.jewel -= price;
		else State.fp -= price;
	}

	ServerFriend FriendOf(JObject p)
	{
		ServerFriend f = State.Friend(Str(p, "fsno"));
		if (f == null)
			throw new ServerError((int)NetworkException.MsgTargetUserNotFound, "user not found");
		return f;
	}

	Protocol_Message TakeMessage(JObject p, string key)
	{
		string id = Str(p, key);
		Protocol_Message m = State.messages.Find(x => x.id.ToString() == id);
		if (m == null)
			throw new ServerError((int)NetworkException.MsgTargetUserNotFound, "message not found");
		State.messages.Remove(m);
		return m;
	}

	// Credits a reward; type as in Pokopang.MessageItemType.
	void Receive(Protocol_Message m)
	{
		if (m.reward == null || m.reward.msgType == (int)Pokopang.DetailMessageType.REQ_CLOVER || m.reward.msgType == (int)Pokopang.DetailMessageType.REQ_DIAMOND)
			return;
		Grant(m.reward);
	}

	void Grant(RewardType r)
	{
		switch ((Pokopang.MessageItemType)r.type)
		{
		case Pokopang.MessageItemType.Gem: State.jewel += r.count; break;
		case Pokopang.MessageItemType.Cherry: State.coin += r.count; break;
		case Pokopang.MessageItemType.FP: State.fp += r.count; break;
		case Pokopang.MessageItemType.Clover: State.AddClover(r.count); break;
		case Pokopang.MessageItemType.GiftOfHavi: State.havicnt += r.count; break;
		case Pokopang.MessageItemType.Item:
			if (r.extra >= 0 && r.extra < State.freeItem.Length)
				State.freeItem[r.extra] += r.count;
			break;
		case Pokopang.MessageItemType.Animal: State.Animal(r.extra).upg++; break;
		}
	}

	// A random animal that can be drawn (open in the master data), optionally of one class.
	int RandomAnimal(int animalClass, ICollection<int> except)
	{
		List<XML_Animal_> list = ServerMasterData.Data.Animal.animal.Where(a => a._open == 1 && (animalClass == 0 || a._class == animalClass) && (except == null || !except.Contains(a.no))).ToList();
		return list[State.random.Next(list.Count)].no;
	}

	UserAniType Draw(int ano)
	{
		ServerAnimal a = State.Animal(ano);
		a.upg++;
		return new UserAniType { ano = a.ano, upg = a.upg, slot = a.slot };
	}

	static int NeedExp(int lev)
	{
		XML_Level l = Level;
		if (lev <= 10)
			return (int)((lev + l._userEx1) * (lev / l._userEx2Low) * l._userEx3Low);
		return (int)((lev + l._userEx1) * (lev / l._userEx2) * l._userEx3);
	}

	// ---- auth ----

	object CheckClientId(JObject p)
	{
		string cid = Str(p, "cid");
		string userId;
		bool isNew = !State.accounts.TryGetValue(cid, out userId);
		if (isNew)
		{
			userId = "user" + (State.accounts.Count + 1);
			State.accounts[cid] = userId;
		}
		return new CheckClientIdResponse { userId = userId, isNew = isNew, userName = State.nickName, level = State.lev };
	}

	object ChangeNormalUser(JObject p)
	{
		string userId;
		if (!State.accounts.TryGetValue(Str(p, "cid"), out userId))
			return new ChangeNormalUserResponse { code = 0, message = "SWITCH_ACCOUNT_FAILED" };
		State.accounts[Str(p, "cidNew")] = userId;
		return new ChangeNormalUserResponse { code = 1, message = string.Empty };
	}

	// 0 ok, 1 taken (by a friend), 2 banned word; the client shows 1 and 2.
	object CheckUserName(JObject p)
	{
		string name = Str(p, "nickName");
		if (State.friends.Exists(f => f.name == name))
			return new CheckUserNameResponse { result = 1 };
		foreach (string word in new string[] { "admin", "gm" })
		{
			if (name.ToLowerInvariant().Contains(word))
				return new CheckUserNameResponse { result = 2, blockedWord = word };
		}
		return new CheckUserNameResponse { result = 0 };
	}

	object Login(JObject p)
	{
		JObject info = p["loginInfo"] as JObject ?? new JObject();
		State.sno = Str(p, "sno");
		State.userId = Str(p, "userId");
		State.nickName = Str(info, "nickName");
		State.sessionId = Guid.NewGuid().ToString("N");
		State.RefreshClover(Level.cloverReloadDelta);

		// The first login of a day gives the daily cherry spins back and pays that day's attendance
		// reward into the message box.
		int today = ServerState.Now() / 86400;
		if (today != State.lastLoginDay)
		{
			State.lastLoginDay = today;
			State.djspin = DailyCherrySpins;
			if (State.attendcnt < AttendRewards.Length)
			{
				RewardType reward = AttendRewards[State.attendcnt++];
				State.AddMessage(null, reward.type, reward.count, reward.extra, "Attendance", (int)Pokopang.DetailMessageType.REWARD_ATTEND_EVENT);
			}
		}

		LoginResponse r = new LoginResponse();
		r.userinfo = State.UserInfo();
		r.userinfo.fscore1 = 10000;
		r.userinfo.fscore2 = 30000;
		r.userinfo.fscore3 = 60000;
		r.data = State.AnimalList().Select(a => new LoginResponse_AnimalData { ano = a.ano, upg = a.upg, slot = a.slot }).ToArray();
		r.bossdata = new LoginResponse_BossData[0];
		r.mission = new MissionInfo[] { State.mission };
		r.vfriend = new LoginResponse_VFriend();
		r.vfriend.friend = new LoginResponse_VFriend_Friend[]
		{
			new LoginResponse_VFriend_Friend { id = 1, name = "Boni", message = "Beat me!", image = "vfriend1.png", bestAno = 101 },
			new LoginResponse_VFriend_Friend { id = 2, name = "Havi", message = "Catch me!", image = "vfriend2.png", bestAno = 104 },
			new LoginResponse_VFriend_Friend { id = 3, name = "Poko", message = "Top score!", image = "vfriend3.png", bestAno = 107 },
		};
		r.notice = State.notices.ToArray();
		r.attendReward = new AttendReward();
		r.attendReward.startdt = State.attendStart;
		r.attendReward.enddt = State.attendStart + 30 * 86400;
		r.attendReward.attendEvent = AttendRewards.Select((a, i) => new attendEventType { id = i + 1, type = 6, value = i + 1, unit = 1, reward = new RewardType[] { a } }).ToArray();
		r.inviteReward = new RewardInfo();
		r.inviteReward.rewardEvent = new RewardEvent[]
		{
			new RewardEvent { id = 1, type = 4, value = 3, reward = new RewardType[] { new RewardType { type = 1, count = 5 } } },
			new RewardEvent { id = 2, type = 4, value = 10, reward = new RewardType[] { new RewardType { type = 1, count = 10 } } },
			new RewardEvent { id = 3, type = 4, value = 20, reward = new RewardType[] { new RewardType { type = 1, count = 20 } } },
		};
		return r;
	}

	// The legacy register (unreachable in the client: it waits for a result of -10 that never comes).
	object Join(JObject p)
	{
		Protocol_user u = new Protocol_user();
		u.coin = State.coin;
		u.jewel = State.jewel;
		u.lev = State.lev;
		u.exp = State.exp;
		u.blev = State.blev;
		u.clover = State.clover;
		u.cloverts = State.cloverts;
		u.fp = State.fp;
		u.scnt = State.scnt;
		u.msgcnt = State.messages.Count;
		u.mlev = State.mlev;
		u.djspin = State.djspin;
		u.bblev = State.bblev;
		u.bossslot = State.bossSlot;
		u.data = State.AnimalList().Select(a => new Protocol_AnimalList_ { ano = a.ano, upg = a.upg, slot = a.slot }).ToList();
		u.bossdata = new List<Protocol_BossMonsterList_>();
		return u;
	}

	// ---- data ----

	object GetUserInfo(JObject p)
	{
		string fsno = Str(p, "fsno");
		GetUserInfoResponse r = new GetUserInfoResponse();
		if (fsno == State.sno)
		{
			r.userinfo = State.UserInfo();
			r.data = State.AnimalList().Where(a => a.slot >= 0).ToArray();
			return r;
		}
		ServerFriend f = FriendOf(p);
		r.userinfo = new UserInfoType { lev = f.lev, highscore = f.highScore, maxcombo = f.maxcombo, mlev = f.mlev };
		r.data = new UserAniType[] { new UserAniType { ano = f.bestAno, upg = f.bestAnoUpg, slot = 0 } };
		return r;
	}

	object GetFriendInfoList(JObject p)
	{
		List<string> infos = new List<string>();
		foreach (string sno in Str(p, "fsno").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
		{
			FriendInfoType_Modified fi = new FriendInfoType_Modified { sno = sno, isRcvClover = 1, comments = string.Empty };
			ServerFriend f = State.Friend(sno);
			if (sno == State.sno)
			{
				ServerAnimal best = State.animals.Values.Where(a => a.upg > 0).OrderByDescending(a => a.ano).FirstOrDefault();
				fi.isRcvClover = State.receiveClover ? 1 : 0;
				fi.comments = State.comment;
				fi.highScore = State.highscore;
				fi.lastAno = best == null ? 0 : best.ano;
				fi.bestAno = fi.lastAno;
				fi.bestAnoUpg = best == null ? 0 : best.upg;
			}
			else if (f != null)
			{
				fi.isRcvClover = f.isRcvClover;
				fi.comments = f.comments;
				fi.highScore = f.highScore;
				fi.lastAno = f.lastAno;
				fi.bestAno = f.bestAno;
				fi.bestAnoUpg = f.bestAnoUpg;
			}
			infos.Add(JsonConvert.SerializeObject(fi, JsonSettings));
		}
		return new GetFriendInfoListResponse { friendInfo = infos.ToArray() };
	}

	// "sno:ano:upg,..." for the friends it knows.
	object GetBestAnimalList(JObject p)
	{
		List<string> parts = new List<string>();
		foreach (string sno in Str(p, "fsno").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
		{
			ServerFriend f = State.Friend(sno);
			if (f != null)
				parts.Add(f.sno + ":" + f.bestAno + ":" + f.bestAnoUpg);
		}
		return new GetBestAnimalListResponse { data = string.Join(",", parts) };
	}

	// ---- playing ----

	// Item numbers are 1-based slots of Global.freeItem / ItemUseTemp: 1 friend power (FP), 2 double
	// rainbow, 3 time, 4 colour remove (all three together at the bundle price), 5 super bomb.
	object StartGame(JObject p)
	{
		State.RefreshClover(Level.cloverReloadDelta);
		bool unlimited = State.fcloverets > ServerState.Now();
		if (!unlimited && State.clover <= 0)
			throw new ServerError(ShortOfBalance, "no clover");

		List<int> free = Str(p, "freeItem").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
		foreach (int i in free)
		{
			if (i < 1 || i > State.freeItem.Length || State.freeItem[i - 1] <= 0)
				throw new ServerError(ShortOfBalance, "no free item " + i);
		}
		List<int> paid = Str(p, "paidItem").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
		int fpPrice = paid.Contains(1) ? Level._powerUpCost_FP : 0;
		int coinPrice = 0;
		if (paid.Contains(2) && paid.Contains(3) && paid.Contains(4))
			coinPrice += Level._powerUpCost_AllSelect;
		else
			coinPrice += (paid.Contains(2) ? Level._powerUpCost_Rainbow : 0) + (paid.Contains(3) ? Level._powerUpCost_Time : 0) + (paid.Contains(4) ? Level._powerUpCost_SkipBlock : 0);
		coinPrice += paid.Contains(5) ? Level._powerUpCost_Bomb : 0;
		if (State.fp < fpPrice || State.coin < coinPrice)
			throw new ServerError(ShortOfBalance, "not enough for the items");
		Pay("fp", fpPrice);
		Pay("coin", coinPrice);
		foreach (int i in free)
			State.freeItem[i - 1]--;
		if (!unlimited)
			State.UseClover(Level.cloverReloadDelta);

		State.playCode = Guid.NewGuid().ToString("N");
		return new StartGameResponse { playCode = State.playCode, balance = State.Balance(), eventinfo = new EventInfo[0] };
	}

	object FinishGame(JObject p)
	{
		// No playCode check: the first (tutorial) game after the prologue is played without startGame.
		State.playCode = null;
		JObject g = p["gameResult"] as JObject ?? new JObject();
		int score = Int(g, "score");
		int previousBest = State.highscore;

		State.playCount++;
		State.scores.Add(score);
		State.coin += Int(g, "cherry");
		State.exp += Int(g, "exp");
		while (State.lev < Level._maxLevel && State.exp >= NeedExp(State.lev))
		{
			State.exp -= NeedExp(State.lev);
			State.lev++;
		}
		State.mlev = Math.Max(State.mlev, Int(g, "mlev"));
		State.maxcombo = Math.Max(State.maxcombo, Int(g, "combo"));
		State.highscore = Math.Max(State.highscore, score);
		State.bossKey += Int(g, "bossKeyQty");
		if (State.mission.theme == 1 && State.mission.clearflg == 0)
		{
			State.mission.currValue = Math.Max(State.mission.currValue, score);
			if (State.mission.currValue >= State.mission.targetValue)
				State.mission.clearflg = 1;
		}

		FinishGameResponse r = new FinishGameResponse();
		r.balance = State.Balance();
		r.spotItem = State.spotItem;
		State.spotItem = null;
		r.result = new FinishGameResultType();
		r.result.mission = new MissionInfo[] { State.mission };
		r.result.isMaxScore = score > previousBest ? 1 : 0;
		int[] vfScores = { 10000, 30000, 60000 };
		r.result.vfNo = Enumerable.Range(0, vfScores.Length).Where(i => score > vfScores[i] && !State.vfWinPaid.Contains(i)).ToArray();
		return r;
	}

	// 1-4 random boosts, 5 magic seconds, 6 premium magic seconds; paid in gems.
	object BuyBonusItem(JObject p)
	{
		int type = Int(p, "bonusType");
		Pay("jewel", type == 5 ? Level._bonusItemCost : type == 6 ? Level._bonusItemPremiumCost : Level._randomItemCost);
		return new BuyBonusItemResponse { balance = State.Balance() };
	}

	object RecvVfWinRwd(JObject p)
	{
		int no = Int(p, "vfNo");
		if (!State.vfWinPaid.Add(no))
			throw new ServerError((int)NetworkException.RewardAlreadyPaid, "already paid");
		State.AddMessage(null, 1, 1, 0, "Virtual friend reward", (int)Pokopang.DetailMessageType.REWARD_WIN);
		return new object();
	}

	// The client sends neither tier nor price, so nothing is charged: three random helpers.
	object SetForestSupport(JObject p)
	{
		UserAniType[] data = new UserAniType[3];
		for (int i = 0; i < data.Length; i++)
			data[i] = new UserAniType { ano = RandomAnimal(0, null), upg = 1, slot = i };
		return new Protocol_Support { data = data, coin = State.coin, jewel = State.jewel };
	}

	object StartGameBoss(JObject p)
	{
		State.playCode = Guid.NewGuid().ToString("N");
		return new Protocol_BossBattleStart { coin = State.coin, jewel = State.jewel, bosskey = State.bossKey };
	}

	// The client credits the boss rewards it sends, and the server adds them. The key of each battle
	// and the two gems of a boss's first clear (bossHp -1) it shows without sending: the server
	// grants those.
	object SetResultBoss(JObject p)
	{
		State.bossatk = Int(p, "bossAtk");
		bool firstClear = Int(p, "bossHp") == -1 && State.bossesBeaten.Add(State.bossatk);
		State.coin += Int(p, "coin");
		State.jewel += Int(p, "jewel") + (firstClear ? 2 : 0);
		State.bossKey = Math.Max(0, State.bossKey + Int(p, "bossKey") + 1);
		return new FinishGameResponse { balance = State.Balance() };
	}

	// ---- animals and slots ----

	// slot -1 takes the animal off; an animal already in the slot leaves it.
	object EquipAni(JObject p)
	{
		int ano = Int(p, "ano");
		int slot = Int(p, "slot");
		ServerAnimal a;
		if (!State.animals.TryGetValue(ano, out a) || a.upg <= 0)
			throw new ServerError(ShortOfBalance, "animal not owned");
		if (slot >= State.scnt)
			throw new ServerError(ShortOfBalance, "slot not bought");
		foreach (ServerAnimal other in State.animals.Values)
		{
			if (slot >= 0 && other.slot == slot)
				other.slot = -1;
		}
		a.slot = slot;
		return new object();
	}

	object AddSlot(JObject p)
	{
		if (State.scnt >= 3)
			throw new ServerError(ShortOfBalance, "all slots bought");
		// the client's Global.GetSlotPrice: slot n (the first is free) costs _slotPrice[n - 1]
		int[] prices = { Level._slotPrice1, Level._slotPrice2, Level._slotPrice3 };
		Pay("jewel", prices[State.scnt - 1]);
		State.scnt++;
		return new AddSlotResponse { balance = State.Balance() };
	}

	object BuyAni(JObject p)
	{
		XML_Animal_ data = ServerMasterData.AnimalData(Int(p, "ano"));
		if (data == null)
			throw new ServerError(ShortOfBalance, "no such animal");
		Pay("jewel", data._cost);
		UserAniType a = Draw(data.no);
		return new Protocol_BuyAnimal { ano = a.ano, upg = a.upg, slot = a.slot };
	}

	// No isRedraw: the first free rabbit. Otherwise free once a day, then the (re)draw price in cherries.
	object DrawAniByCherry(JObject p)
	{
		if (p["isRedraw"] == null)
		{
			if (State.animals.Values.Any(a => a.upg > 0))
				throw new ServerError(ShortOfBalance, "the free rabbit is for a new player");
			return new DrawAniResponse { data = Draw((int)BlockType.blockRabbit1), balance = State.Balance() };
		}
		if (State.fsummonets <= ServerState.Now())
			State.fsummonets = ServerState.Now() + FreeSummonSeconds;
		else
			Pay("coin", Int(p, "isRedraw") == 1 ? Level._summonsPriceCon : Level._summonsPrice);
		return new DrawAniResponse { data = Draw(RandomAnimal(0, null)), balance = State.Balance() };
	}

	object DrawAniByJewel(JObject p)
	{
		if (State.fprsummonets <= ServerState.Now())
			State.fprsummonets = ServerState.Now() + FreeSummonSeconds;
		else
			Pay("jewel", Int(p, "isRedraw") == 1 ? Level._summonsPricePCon : Level._summonsPriceP);
		return new DrawAniResponse { data = Draw(RandomAnimal(0, null)), balance = State.Balance() };
	}

	object DrawAni10ByJewel(JObject p)
	{
		Pay("jewel", Int(p, "isRedraw") == 1 ? Level._summonsPriceTenCon : Level._summonsPriceTen);
		UserAniType[] data = new UserAniType[10];
		for (int i = 0; i < data.Length; i++)
			data[i] = Draw(RandomAnimal(0, null));
		return new DrawAni10ByJewelResponse { data = data, balance = State.Balance() };
	}

	// The materials lose the levels the client names; the result is a random animal of the next class
	// that is not one of the materials.
	object CompositeAni(JObject p)
	{
		int[] anos = Str(p, "anoList").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
		int[] uses = Str(p, "aniGradeList").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
		for (int i = 0; i < anos.Length; i++)
		{
			ServerAnimal a;
			if (!State.animals.TryGetValue(anos[i], out a) || i >= uses.Length || a.upg < uses[i])
				throw new ServerError(ShortOfBalance, "material not owned");
		}
		int jewel = Int(p, "jewel");
		int cherry = Int(p, "cherry");
		if (State.jewel < jewel || State.coin < cherry)
			throw new ServerError(ShortOfBalance, "not enough for the synthesis");
		Pay("jewel", jewel);
		Pay("coin", cherry);
		for (int i = 0; i < anos.Length; i++)
		{
			ServerAnimal a = State.animals[anos[i]];
			a.upg -= uses[i];
			if (a.upg <= 0)
				a.slot = -1;
		}
		int grade = Math.Min(Math.Max(Int(p, "compositeGrade") + 1, 1), 3);
		UserAniType r = Draw(RandomAnimal(grade, anos));
		return new Protocol_Synthesis { ano = r.ano, upg = r.upg, jewel = State.jewel, coin = State.coin };
	}

	// ---- upgrades and shops ----

	// "0": one level for cherries. "1": five levels, for the five-level cherry price when the cherries
	// cover it, else for the gem price (the client sends "1" for both).
	object UpAttackLvl(JObject p)
	{
		XML_BlockCostPower_ block = Level._block[Math.Max(State.blev - 1, 0)];
		if (Str(p, "upgradeType") == "0")
		{
			Pay("coin", block._cost);
			State.blev++;
		}
		else
		{
			if (State.coin >= block._pr1)
				Pay("coin", block._pr1);
			else
				Pay("jewel", block._pr2);
			State.blev += 5;
		}
		State.blev = Math.Min(State.blev, Level._maxBlockLevel);
		return new UpAttackLvlResponse { balance = State.Balance() };
	}

	object BuyCherry(JObject p)
	{
		int id = Int(p, "cherryShopId");
		if (id < 0 || id >= Level._gemToCherry.Length)
			throw new ServerError(ShortOfBalance, "no such offer");
		XML_GemToCherry offer = Level._gemToCherry[id];
		Pay("jewel", offer._gemCount);
		State.coin += offer._cherryCount;
		return new BuyCherryResponse { balance = State.Balance() };
	}

	// "1": five clovers; "9": unlimited clovers for 24 hours.
	object BuyClover(JObject p)
	{
		if (Str(p, "cloverShopId") == "9")
		{
			if (State.fcloverets > ServerState.Now())
				throw new ServerError((int)NetworkException.PurchaseNotYetCoolTime, "already unlimited");
			Pay("jewel", Level._gemToClover1Day);
			State.fcloverets = ServerState.Now() + 86400;
		}
		else
		{
			Pay("jewel", Level._gemToClover);
			State.RefreshClover(Level.cloverReloadDelta);	// the clovers come back over time
			State.AddClover(5);
		}
		return new object();
	}

	// The daily cherry spin: a few spins a day, multiplier times 1000 cherries.
	object DrawCherry(JObject p)
	{
		if (State.djspin <= 0)
			throw new ServerError(ShortOfBalance, "no spin left");
		Pay("jewel", Level._cherrySpinCost);
		int[] multis = { 1, 2, 3, 5, 10 };
		int multi = multis[State.random.Next(multis.Length)];
		State.coin += 1000 * multi;
		State.djspin--;
		return new Protocol_CherrySpin { multi = multi, spin = State.djspin, balance = State.Balance() };
	}

	static readonly float[] LuckyMultis = { 1f, 1.5f, 2f, 3f };

	// The bonus-stage spin: the cherries times the multiplier, and one clover.
	object DrawCherryLuckySpin(JObject p)
	{
		// isAddCherry 0: the player declined the spin and takes the cherries as they are.
		float multi = Int(p, "isAddCherry") == 1 ? LuckyMultis[State.random.Next(LuckyMultis.Length)] : 1f;
		State.coin += (int)(Int(p, "cherry") * multi);
		State.AddClover(1);
		return new Protocol_Spin { multi = multi, balance = State.Balance() };
	}

	// The gem retry, at the client's price: (cherry / 400 + 1) * 5 gems.
	object DrawCherry2LuckySpin(JObject p)
	{
		int cherry = Int(p, "cherry");
		Pay("jewel", (cherry / 400 + 1) * 5);
		float multi = LuckyMultis[State.random.Next(LuckyMultis.Length)];
		State.coin += (int)(cherry * multi);
		return new Protocol_Spin { multi = multi, balance = State.Balance() };
	}

	// The client rolls the items; item0..item9 go to the free items, item10 (animal balls) to the
	// message box as tickets.
	object DrawItem(JObject p)
	{
		Pay("jewel", Int(p, "usedJewel"));
		for (int i = 0; i < State.freeItem.Length; i++)
			State.freeItem[i] += Int(p, "item" + i);
		for (int i = 0; i < Int(p, "item10"); i++)
			State.AddMessage(null, 31, 1, 0, "Animal ticket", (int)Pokopang.DetailMessageType.DRAW_ITEM_SPIN);
		return new object();
	}

	// One Havi gift: a few gems.
	object DrawHavi(JObject p)
	{
		if (State.havicnt <= 0)
			throw new ServerError(ShortOfBalance, "no gift of Havi");
		State.havicnt--;
		State.jewel += 1 + State.random.Next(5);
		return new DrawHaviResponse { balance = State.Balance() };
	}

	// ---- friends and messages ----

	// productId is the index of the gem product; its gems go from the player to the friend.
	object SendDiamond(JObject p)
	{
		ServerFriend f = FriendOf(p);
		int id = Int(p, "productId");
		List<XML_GemPrice> products = Level._gemPrice.Where(g => g._marketType == 5).OrderBy(g => g._gemCount).ToList();
		if (id < 0 || id >= products.Count)
			throw new ServerError(ShortOfBalance, "no such product");
		Pay("jewel", products[id]._gemCount);
		return new Protocol_Jewelry { jewel = State.jewel };
	}

	object SendClover(JObject p)
	{
		ServerFriend f = FriendOf(p);
		if (f.isRcvClover != 1)
			throw new ServerError((int)NetworkException.MsgRecvDeny, "the friend takes no clovers");
		int sent;
		if (State.cloverSentTs.TryGetValue(f.sno, out sent) && sent + CloverCoolTimeSeconds > ServerState.Now())
			throw new ServerError((int)NetworkException.MsgSendCoolTime, "sent a short while ago");
		State.cloverSentTs[f.sno] = ServerState.Now();
		State.fp += CloverFp;
		return new SendCloverResponse { balance = State.Balance() };
	}

	// A ticket gives a random animal of its class (bronze 1 .. platinum 3).
	object RecvAniByCoupon(JObject p)
	{
		Protocol_Message m = TakeMessage(p, "giftId");
		int animalClass = Math.Min(Math.Max(m.reward.type - 30, 1), 3);
		UserAniType a = Draw(RandomAnimal(animalClass, null));
		return new Protocol_GetAnimal { ano = a.ano, upg = a.upg, slot = a.slot };
	}

	object RecvAllClover(JObject p)
	{
		foreach (Protocol_Message m in State.messages.ToArray())
		{
			if (m.reward != null && m.reward.type == (int)Pokopang.MessageItemType.Clover && m.reward.msgType != (int)Pokopang.DetailMessageType.REQ_CLOVER)
			{
				State.messages.Remove(m);
				Receive(m);
			}
		}
		return new RecvAllCloverResponse { balance = State.Balance() };
	}

	object RecvReviewRwd(JObject p)
	{
		if (State.freview != 0)
			throw new ServerError((int)NetworkException.RewardAlreadyPaid, "already paid");
		State.freview = 1;
		State.coin += ReviewRewardCherry;
		State.AddClover(1);
		return new RecvReviewRwdResponse { balance = State.Balance() };
	}

	// Once a week; the reward goes to the message box: gems for the top 3, else cherries.
	object RecvWeekRwd(JObject p)
	{
		if (State.wrewardts + 7 * 86400 > ServerState.Now())
			throw new ServerError((int)NetworkException.RewardAlreadyPaid, "already paid this week");
		State.wrewardts = ServerState.Now();
		int ranking = Int(p, "ranking");
		RewardType reward = ranking >= 1 && ranking <= 3
			? new RewardType { type = 1, count = 4 - ranking, message = "Weekly ranking", msgType = (int)Pokopang.DetailMessageType.REWARD_RANKING }
			: new RewardType { type = 2, count = 1000, message = "Weekly ranking", msgType = (int)Pokopang.DetailMessageType.REWARD_RANKING };
		State.AddMessage(null, reward.type, reward.count, 0, reward.message, reward.msgType);
		return new RecvWeekRwdResponse { reward = new RewardType[] { reward }, balance = State.Balance() };
	}

	// Steps of loginResponse.inviteReward crossed since the last call go to the message box.
	object RecvInviteRwd(JObject p)
	{
		int before = State.inviteRewardCount;
		int now = Math.Max(before, Int(p, "friendCnt"));
		foreach (int step in new int[] { 3, 10, 20 })
		{
			if (before < step && now >= step)
				State.AddMessage(null, 1, step == 3 ? 5 : step, 0, "Invite reward", (int)Pokopang.DetailMessageType.REWARD_INVITE);
		}
		State.inviteRewardCount = now;
		return new RecvInviteRwdResponse { beforeCnt = before, nowCnt = now };
	}

	// type 1 ok, 0 unknown coupon, -1 already used, -2 for another player, -3 expired.
	object UseCoupon(JObject p)
	{
		string no = Str(p, "couponNo");
		int[] reward;
		if (!State.coupons.TryGetValue(no, out reward))
			return new UseCouponResponse { type = 0 };
		string user;
		if (State.couponUsers.TryGetValue(no, out user) && user != State.sno)
			return new UseCouponResponse { type = -2 };
		int end;
		if (State.couponEnds.TryGetValue(no, out end) && end <= ServerState.Now())
			return new UseCouponResponse { type = -3 };
		if (!State.usedCoupons.Add(no))
			return new UseCouponResponse { type = -1 };
		RewardType r = new RewardType { type = reward[0], count = reward[1], message = "Coupon", msgType = (int)Pokopang.DetailMessageType.REWARD_COUPON_DIRECT };
		Grant(r);
		return new UseCouponResponse { type = 1, reward = new RewardType[] { r }, balance = State.Balance() };
	}

	// Once per friend: the player gets the recommender's gems in the message box.
	object SendRecommend(JObject p)
	{
		ServerFriend f = FriendOf(p);
		if (!State.recommended.Add(f.sno))
			throw new ServerError((int)NetworkException.RewardAlreadyPaid, "already recommended");
		State.AddMessage(null, 1, Level._recommendGemMy, 0, "Recommend reward", (int)Pokopang.DetailMessageType.REWARD_RECOMMENDER);
		return new Protocol_Recommend { result = 1 };
	}

	// kind 1: receive clovers (value 0/1); kind 2: ranking comment (a banned word is refused with 9).
	object SetConfig(JObject p)
	{
		int kind = Int(p, "kind");
		if (kind == 1)
		{
			State.receiveClover = Int(p, "value") != 0;
		}
		else if (kind == 2)
		{
			string comment = Str(p, "value");
			if (comment.ToLowerInvariant().Contains("admin"))
				throw new ServerError((int)NetworkException.Prohibit, "prohibited word");
			State.comment = comment;
		}
		return new object();
	}
}
