namespace PokopangProtocols
{
    /// <summary>
    /// Common base of the server replies. No member is read; derived replies are also created
    /// directly, so it keeps a parameterless constructor.
    /// </summary>
    public abstract class AbstractResponseType
    {
    }

    /// <summary>
    /// 잔고정보. Reply "balance" objects; Global.SetBalance copies every field.
    /// cloverts is the clover refill time in seconds (UserInfoType names it cloverets).
    /// </summary>
    public class BalanceInfo
    {
        public int lev;
        public int exp;
        public int coin;
        public int jewel;
        public int fp;
        public int blev;
        public int mlev;
        public int scnt;
        public int havicnt;
        public int clover;
        public int cloverts;
        public long fsummonets;
        public long fprsummonets;
        public int djspin;
        public int spoint;
        public int f1;
        public int f2;
        public int f3;
        public int f4;
        public int f5;
        public int f6;
        public int f7;
        public int f8;
        public int f9;
        public int f10;
    }

    /// <summary>
    /// One reward: type follows Pokopang.MessageItemType, msgType Pokopang.DetailMessageType.
    /// The same five fields as XML_Reward, so it is that type under its wire name.
    /// </summary>
    public class RewardType : XML_Reward
    {
    }

    /// <summary>
    /// 동물 데이터 {ano, upg, slot}: the same as LoginResponse_AnimalData.
    /// </summary>
    public class UserAniType : LoginResponse_AnimalData
    {
    }

    /// <summary>
    /// 게임 시작 이벤트 {etype, evalue}: the same as XML_EventType. etype 1 cherry, 2 exp, 3 blueberry.
    /// </summary>
    public class EventInfo : XML_EventType
    {
    }

    /// <summary>
    /// 일일 미션. Times are seconds; only the first entry of a reply is used.
    /// </summary>
    public class MissionInfo
    {
        public int theme;
        public long endts;
        public long targetValue;
        public int clearflg;
        public int extraValue;
        public long currValue;
    }

    /// <summary>
    /// /auth/changeNormalUser. code 1 is success; otherwise message is a LanguagePack key.
    /// </summary>
    public class ChangeNormalUserResponse : AbstractResponseType
    {
        public int code;
        public string message;
    }

    /// <summary>
    /// /auth/checkClientId. userId is the KTPlay game user id.
    /// </summary>
    public class CheckClientIdResponse : AbstractResponseType
    {
        public string userId;
        public bool isNew;
        public string userName;
        public int level;
    }
}
