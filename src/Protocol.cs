using System;
using System.Collections.Generic;

/// <summary>
/// Result codes handed to command callbacks (1 on success, as NetworkResult.Success).
/// </summary>
public class Protocol
{
	public enum ERROR
	{
		SUCCESS = 1
	}
}

/// <summary>
/// /play/join (legacy login). Counters are read with an (int) cast, so they are kept as long.
/// </summary>
public class Protocol_user
{
	public long coin;
	public long jewel;
	public long lev;
	public long exp;
	public long blev;
	public long clover;
	public long cloverts;
	public long fp;
	public long scnt;
	public long msgcnt;
	public long mlev;
	public int djspin;
	public int maxrecordcnt;
	public int fscore1;
	public int fscore2;
	public int fscore3;
	public int pcnt;
	public long dmtype;		// type + target * 1000
	public long dmts;
	public long dmcount;
	public long f1;
	public long f2;
	public long f3;
	public long f4;
	public long f5;
	public long f6;
	public long f7;
	public long f8;
	public long f9;
	public long f10;
	public long wreward;
	public long spoint;
	public int freview;
	public long pokowidget;
	public int dplaycnt;
	public long bossslot;
	public long bblev;
	public long bosskeycnt;
	public long bossnumcnt;
	public long bossatk;
	public long bosshp;
	public long ed;
	public List<Protocol_AnimalList_> data;
	public List<Protocol_BossMonsterList_> bossdata;
}

/// <summary>
/// {ano, upg, slot}: LoginResponse_AnimalData under its legacy name.
/// </summary>
public class Protocol_AnimalList_ : PokopangProtocols.LoginResponse_AnimalData
{
}

/// <summary>
/// {bno, upg}: LoginResponse_BossData under its legacy name.
/// </summary>
public class Protocol_BossMonsterList_ : PokopangProtocols.LoginResponse_BossData
{
}

/// <summary>
/// /auth/getTime read as int seconds (GetTimeResponse reads ts as long).
/// </summary>
public class Protocol_GetTime
{
	public int ts;
	public string url;
}

/// <summary>
/// Clover log: GetCloverLogResponse under its legacy name.
/// </summary>
public class Protocol_SendedClover : PokopangProtocols.GetCloverLogResponse
{
}

public class Protocol_SendedClover_
{
	public string fsno;
	public int ts;
}

/// <summary>
/// Invited friends: GetInvtdFrndsResponse under its legacy name.
/// </summary>
public class Protocol_GetInviteList : PokopangProtocols.GetInvtdFrndsResponse
{
}

public class Protocol_GetInviteList_
{
	public string fsno;
	public int ts;
	public int flag;		// 1 = joined
}

/// <summary>
/// One mailbox message. message and value are copied from reward on the client; _user and _item
/// are client-side only.
/// </summary>
public class Protocol_Message
{
	public long id;
	public int type;
	public string fsno;
	public int ts;
	public int value;
	public string message;
	public PokopangProtocols.RewardType reward;
	[NonSerialized] public UserProfile _user;
	[NonSerialized] public MessageItem _item;
}

public class Protocol_MessageList
{
	public List<Protocol_Message> data;
}

public class Protocol_Clover
{
	public PokopangProtocols.BalanceInfo balance;
}

public class Protocol_CloverSend
{
	public int sent;
	public int fp;
	public int clover;
}

public class Protocol_Refill
{
	public int clover;
}

/// <summary>
/// An animal received: {ano, upg} as UserAniType.
/// </summary>
public class Protocol_GetAnimal : PokopangProtocols.UserAniType
{
}

public class Protocol_BuyAnimal : PokopangProtocols.UserAniType
{
}

public class Protocol_Synthesis
{
	public int ano;
	public int upg;
	public int jewel;
	public int coin;
}

public class Protocol_Spin
{
	public float multi;
	public PokopangProtocols.BalanceInfo balance;
}

public class Protocol_CherrySpin
{
	public int multi;
	public int spin;
	public PokopangProtocols.BalanceInfo balance;
}

public class Protocol_Jewelry
{
	public int jewel;
}

public class Protocol_Like
{
	public int result;		// 1 = open the like page, 2 = already used
}

public class Protocol_Recommend
{
	public int result;		// 1 = ok
}

public class Protocol_Invite
{
	public int cnt;
	public int ano;
	public int coin;
	public int jewel;
	public int fp;
}

public class Protocol_ResultEvent
{
	public int giftcnt;
	public int chk;
}

public class Protocol_Support
{
	public PokopangProtocols.UserAniType[] data;
	public int coin;
	public int jewel;
}

public class Protocol_BossBattleStart
{
	public int coin;
	public int jewel;
	public int bosskey;
}

public class Protocol_Start
{
	public List<Protocol_StartEvent> type;
}

/// <summary>
/// {etype, evalue}: EventInfo under its legacy name.
/// </summary>
public class Protocol_StartEvent : PokopangProtocols.EventInfo
{
}
