// Stand-in for the game server's player store: the one in-memory player the stand-in server
// (GameServer.cs) answers every command from, with a few seeded friends and messages.
using System;
using System.Collections.Generic;
using PokopangProtocols;

public class ServerAnimal
{
	public int ano;
	public int upg;
	public int slot = -1;
}

public class ServerFriend
{
	public string sno;
	public string name;
	public int highScore;
	public int lev = 1;
	public int mlev;
	public int maxcombo;
	public int lastAno;
	public int bestAno;
	public int bestAnoUpg;
	public int isRcvClover = 1;
	public string comments = string.Empty;
	// 1 once an invited friend has joined (friends/getInvtdFrnds flag)
	public int inviteFlag = 1;
}

public class ServerState
{
	// While not 0 every command is refused with this code, e.g. 6 (maintenance) or 8 (update,
	// failMessage "text|url"), the replies the client routes itself.
	public int failCode;
	public string failMessage = string.Empty;

	// account
	public Dictionary<string, string> accounts = new Dictionary<string, string>();	// cid -> userId
	public string sno = string.Empty;
	public string userId = string.Empty;
	public string nickName = string.Empty;
	public string sessionId;

	// balance
	public int lev = 1;
	public int exp;
	public int coin = 10000;
	public int jewel = 100;
	public int fp = 100;
	public int blev = 1;
	public int mlev;
	public int scnt = 1;
	public int havicnt = 1;
	public int clover = 5;
	public int cloverts;		// when the clovers are full again (0 = full)
	public int fcloverets;		// end of the 24 h unlimited clovers
	public int djspin = 3;
	public int spoint;
	public int[] freeItem = new int[10];
	public long fsummonets;
	public long fprsummonets;

	// records
	public int highscore;
	public int maxcombo;
	public int freview;
	public int bblev = 1;
	public int bossatk = -1;		// the boss under attack (-1: none)
	public int bossSlot = -1;
	public int bossKey;
	public int ed;
	public int maxrecordcnt;
	public int wrewardts;
	public int attendcnt;
	public int lastLoginDay;
	public int attendStart = Now();
	public bool receiveClover = true;
	public string comment = string.Empty;
	public List<int> scores = new List<int>();
	public string playCode;
	// a special gem offer shown after the next finished game (FinishGameResponse.spotItem), once
	public ShopItemType spotItem;
	public int playCount;
	public int inviteRewardCount;

	public MissionInfo mission = new MissionInfo();
	public Dictionary<int, ServerAnimal> animals = new Dictionary<int, ServerAnimal>();
	public List<ServerFriend> friends = new List<ServerFriend>();
	public List<Protocol_Message> messages = new List<Protocol_Message>();
	public List<LoginResponse_Notice> notices = new List<LoginResponse_Notice>();	// shown at login
	public long nextMessageId = 1;
	public Dictionary<string, int> cloverSentTs = new Dictionary<string, int>();	// fsno -> time a clover was sent
	public HashSet<string> recommended = new HashSet<string>();
	public HashSet<int> vfWinPaid = new HashSet<int>();
	public HashSet<int> bossesBeaten = new HashSet<int>();	// bosses cleared at least once
	public HashSet<string> usedCoupons = new HashSet<string>();
	// coupon number -> reward {type, count}; type as in Pokopang.MessageItemType
	public Dictionary<string, int[]> coupons = new Dictionary<string, int[]>();
	// coupon number -> the one player (sno) it is for; coupon number -> when it stops being valid
	public Dictionary<string, string> couponUsers = new Dictionary<string, string>();
	public Dictionary<string, int> couponEnds = new Dictionary<string, int>();
	public Random random = new Random();

	public static int Now()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public ServerState()
	{
		friends.Add(new ServerFriend { sno = "friend1", name = "Momo", highScore = 120000, lev = 12, mlev = 3, maxcombo = 40, lastAno = 104, bestAno = 104, bestAnoUpg = 3, comments = "Hello!" });
		friends.Add(new ServerFriend { sno = "friend2", name = "Toto", highScore = 80000, lev = 7, mlev = 1, maxcombo = 25, lastAno = 101, bestAno = 101, bestAnoUpg = 1, comments = "Let's play" });
		friends.Add(new ServerFriend { sno = "friend3", name = "Lulu", highScore = 45000, lev = 4, maxcombo = 12, lastAno = 107, bestAno = 107, bestAnoUpg = 2, isRcvClover = 0, inviteFlag = 0 });

		// one message of each kind the message box handles
		AddMessage("friend1", 4, 1, 0, "Momo", (int)Pokopang.DetailMessageType.GIFT_CLOVER);
		AddMessage("friend2", 4, 1, 0, "Toto", (int)Pokopang.DetailMessageType.REQ_CLOVER);
		AddMessage("friend1", 1, 5, 0, "Momo", (int)Pokopang.DetailMessageType.GIFT_DIAMOND);
		AddMessage("friend2", 1, 0, 0, "Toto", (int)Pokopang.DetailMessageType.REQ_DIAMOND);
		AddMessage(null, 2, 1000, 0, "Login reward", (int)Pokopang.DetailMessageType.REWARD_LOGIN);
		AddMessage(null, 3, 20, 0, "Event reward", (int)Pokopang.DetailMessageType.REWARD_EVENT_FP);
		AddMessage(null, 10, 1, 1, "Item gift", (int)Pokopang.DetailMessageType.REWARD_EVENT);
		AddMessage(null, 20, 1, (int)BlockType.blockRabbit2, "Animal gift", (int)Pokopang.DetailMessageType.REWARD_EVENT_ANI);
		AddMessage(null, 31, 1, 0, "Animal ticket", (int)Pokopang.DetailMessageType.REWARD_COUPON_ANIMAL_BRONZE);

		coupons["POKO2015"] = new int[] { 1, 10 };

		mission.theme = 1;
		mission.endts = Now() + 86400;
		mission.targetValue = 50000;
		mission.currValue = 0;
	}

	public Protocol_Message AddMessage(string fsno, int type, int count, int extra, string text, int msgType)
	{
		Protocol_Message m = new Protocol_Message();
		m.id = nextMessageId++;
		m.type = type;
		m.fsno = fsno;
		m.ts = Now();
		m.reward = new RewardType { type = type, count = count, extra = extra, message = text, msgType = msgType };
		messages.Add(m);
		return m;
	}

	public ServerFriend Friend(string fsno)
	{
		return friends.Find(f => f.sno == fsno);
	}

	public ServerAnimal Animal(int ano)
	{
		ServerAnimal a;
		if (!animals.TryGetValue(ano, out a))
		{
			a = new ServerAnimal { ano = ano };
			animals[ano] = a;
		}
		return a;
	}

	// Clovers come back one per reload delta until there are 5; cloverts is the time they are full.
	public void RefreshClover(int delta)
	{
		if (clover >= 5 || cloverts == 0)
		{
			if (clover >= 5)
				cloverts = 0;
			return;
		}
		int remain = cloverts - Now();
		if (remain <= 0)
		{
			clover = 5;
			cloverts = 0;
			return;
		}
		int missing = (remain + delta - 1) / delta;
		clover = Math.Max(clover, 5 - missing);
	}

	public void UseClover(int delta)
	{
		RefreshClover(delta);
		if (clover < 5)
			cloverts += delta;
		else
			cloverts = Now() + delta;
		clover--;
	}

	public void AddClover(int count)
	{
		clover += count;
		if (clover >= 5)
			cloverts = 0;
	}

	public BalanceInfo Balance()
	{
		BalanceInfo b = new BalanceInfo();
		b.lev = lev;
		b.exp = exp;
		b.coin = coin;
		b.jewel = jewel;
		b.fp = fp;
		b.blev = blev;
		b.mlev = mlev;
		b.scnt = scnt;
		b.havicnt = havicnt;
		b.clover = clover;
		b.cloverts = cloverts;
		b.fsummonets = fsummonets;
		b.fprsummonets = fprsummonets;
		b.djspin = djspin;
		b.spoint = spoint;
		b.f1 = freeItem[0];
		b.f2 = freeItem[1];
		b.f3 = freeItem[2];
		b.f4 = freeItem[3];
		b.f5 = freeItem[4];
		b.f6 = freeItem[5];
		b.f7 = freeItem[6];
		b.f8 = freeItem[7];
		b.f9 = freeItem[8];
		b.f10 = freeItem[9];
		return b;
	}

	public UserInfoType UserInfo()
	{
		UserInfoType u = new UserInfoType();
		u.userid = userId;
		u.sessionid = sessionId;
		u.lev = lev;
		u.fp = fp;
		u.exp = exp;
		u.coin = coin;
		u.jewel = jewel;
		u.blev = blev;
		u.mlev = mlev;
		u.scnt = scnt;
		u.pcnt = playCount;
		u.f1 = freeItem[0];
		u.f2 = freeItem[1];
		u.f3 = freeItem[2];
		u.f4 = freeItem[3];
		u.f5 = freeItem[4];
		u.f6 = freeItem[5];
		u.f7 = freeItem[6];
		u.f8 = freeItem[7];
		u.f9 = freeItem[8];
		u.f10 = freeItem[9];
		u.spoint = spoint;
		u.clover = clover;
		u.cloverets = cloverts;
		u.fcloverets = fcloverets;
		u.fsummonets = fsummonets;
		u.fprsummonets = fprsummonets;
		u.msgcnt = messages.Count;
		u.wrewardts = wrewardts;
		u.nowts = Now();
		u.maxrecordcnt = maxrecordcnt;
		u.djspin = djspin;
		u.freview = freview;
		u.bblev = bblev;
		u.bossatk = bossatk;
		u.ed = ed;
		u.havicnt = havicnt;
		u.maxcombo = maxcombo;
		u.highscore = highscore;
		u.attendcnt = attendcnt;
		return u;
	}

	public UserAniType[] AnimalList()
	{
		List<UserAniType> list = new List<UserAniType>();
		foreach (ServerAnimal a in animals.Values)
		{
			if (a.upg > 0)
				list.Add(new UserAniType { ano = a.ano, upg = a.upg, slot = a.slot });
		}
		return list.ToArray();
	}
}
