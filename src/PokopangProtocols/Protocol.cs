using System.Collections.Generic;

namespace PokopangProtocols
{

    /// <summary>
    /// /play/RecvReviewRwd (리뷰관련)
    /// </summary>
    public class RecvReviewRwdResponse
    {

        public BalanceInfo balance; // 잔고정보
    }

    /// <summary>
    /// /play/prop_showoff (생각중 성공시 추가)
    /// </summary>
    public class showOffResponse
    {
        // SC 04
        public BalanceInfo balance; // 잔고정보
    }

    /// <summary>
    /// /user/useCoupon
    /// </summary>
    public class UseCouponResponse : AbstractResponseType
    {
        // SC 주의 02
        public int type;
        /// <summary>
        /// Reward list granted by the coupon; the resulting totals arrive separately in balance.
        /// </summary>
        public RewardType[] reward; // => Balace쪽으로 확인바람
        public BalanceInfo balance; // 잔고정보
    }

    public class RewardInfo
    {
        public RewardEvent[] rewardEvent;
    }

    public class RewardEvent
    {
        /// <summary>
        /// Defaults apply when the server omits a field, so a missing unit reads as 1 here but as 0
        /// in attendEventType.
        /// </summary>
        public int id = 0;
        public int unit = 1;
        public int type = 0;
        public int value = 0;

        public RewardType[] reward;
    }

    public class attendEventType
    {
        public int id = 0;
        public int type = 0;
        public int value = 0;
        public int unit = 0;
        public RewardType[] reward;
        public int bannerFlg = 0;
        public int multiple = 0;
    }


    public class AttendReward
    {
        /// <summary>
        /// Period bounds as integer values; the unit is not fixed by this type.
        /// </summary>
        public int startdt;
        public int enddt;
        public attendEventType[] attendEvent;
    }

    public class RetentionReward
    {
        public RewardEvent[] rewardEvent;
    }


    public class Retention
    {
        /// <summary>
        /// 1 means the retention offer is running, 0 means it has ended.
        /// </summary>
        public int isActive;                // 1:현재 리텐션보상 사용중 / 0:현재 리텐션보상 사용 종료
        public ShopItemType[] item;         // 판매아이템 정보
    }

    public class RecvInviteRwdResponse : AbstractResponseType
    {
        /// <summary>
        /// Invite counts before and after the reward, so the client can tell which thresholds were
        /// crossed.
        /// </summary>
        public int beforeCnt;       // 보상 획득전 횟수
        public int nowCnt;          // 보상 획득후 횟수
    }

    public class GetInvtdFrndsResponse : AbstractResponseType
    {
        public List<Protocol_GetInviteList_> data;
    }

    /// <summary>
    /// /play/recvGift
    /// </summary>
    public class RecvGiftResponse : AbstractResponseType
    {
        public BalanceInfo balance;  // 잔고정보
    }

    public class RecvJewelResponse : AbstractResponseType
    {
        public BalanceInfo balance;  // 잔고정보
    }

    public class RecvAllCloverResponse : AbstractResponseType
    {
        public BalanceInfo balance;  // 잔고정보
    }

    public class RecvClover : AbstractResponseType
    {
    }

    /// <summary>
    /// /user/getTime
    /// </summary>
    public class GetTimeResponse : AbstractResponseType
    {
        /// <summary>
        /// Server time; compare with the long timestamps in UserInfoType rather than the device
        /// clock.
        /// </summary>
        public long ts;       // 서버 시간
        public string url;
    }

    /// <summary>
    /// /user/v/check_user_name
    /// </summary>
    public class CheckUserNameResponse : AbstractResponseType
    {
        /// <summary>
        /// 0 is the only accepted result; any other code names the reason for rejection, and
        /// blockedWord names the matched word.
        /// </summary>
        public int result;          // 0:등록가능 / 1:중간공백코드포함 / 2:금지단어포함 / 3:길이제한위반 / 4:앞뒤공백,비가시문자 / 5:중복
        public string blockedWord;
    }

    /// <summary>
    /// 로그인
    /// /play/login
    /// * /play/login에서 내려오는 데이터
    /// </summary>
    public class LoginResponse : AbstractResponseType
    {
        /// <summary>
        /// 사용자 정보
        /// </summary>
        public UserInfoType userinfo;

        /// <summary>
        /// 동물 데이터
        /// [
        ///     {"ano":1,"upg":0,"slot":0},
        ///     {"ano":1,"upg":0,"slot":0},
        /// ]
        /// ano : 동물번호(type)
        /// upg : 동물업그레이드 레벨
        /// slot : 보유중인 슬롯번호, 미보유시는 -1
        /// </summary>
        public LoginResponse_AnimalData[] data;

        /// <summary>
        /// 동물 데이터
        /// [
        ///     {"bno":1,"upg":0},
        ///     {"bno":1,"upg":0},
        /// ]
        /// ano : 동물번호(type)
        /// upg : 동물업그레이드 레벨
        /// </summary>
        public LoginResponse_BossData[] bossdata;

        /// <summary>
        /// Arrays in this reply may be missing or empty in the JSON, so check for null before
        /// indexing.
        /// </summary>
        public MissionInfo[] mission;

        public LoginResponse_Notice[] notice;

        public LoginResponse_VFriend vfriend;

        public EventInfo[] eventinfo;

        #region 시스템 환경변수
        /// <summary>
        /// [
        /// {"code":"01","value":"1"...},
        /// {"code":"02","value":"3"...},
        /// ]
        /// 시스템 환경변수로 변경이 필요한 값이 있음.
        /// 지금은 획득 기회 2배 표시만 있음.
        /// </summary>
        public LoginResponse_SysProp[] SysProp;
        #endregion

        public ShopItemType packageItem;

        public Retention retention;

        public AttendReward attendReward;

        public RewardInfo tutorialReward;

        public RewardInfo reviewReard;

        public RewardInfo inviteReward;

        public RewardInfo rankingReward;
    }

    /// <summary>
    /// 사용자 정보
    /// {
    ///     "userid":"2aee4a1144abc931044102d5f11a5b24213c76dbb1ce",
    ///     "sessionid":"ff1570bcbce7b3383f7328681f7cdd7c-34504009",
    ///     "lev":13,
    ///     "fp":65740,
    ///     "exp":54272,
    ///     "coin":12435
    ///     "jewel":37,
    ///     "blev":5,
    ///     "mlev":3,
    ///     "scnt":9275603,
    ///     "pcnt":0,
    ///     "f1":1,
    ///     "f2":0,
    ///     "f3":0,
    ///     "f4":0,
    ///     "f5":0,
    ///     "f6":0,
    ///     "f7":0,
    ///     "f8":0,
    ///     "f9":0,
    ///     "f10":0,
    ///     "spoint":5,
    ///     "clover":96,
    ///     "cloverets":1437613137415,
    ///     "fcloverets":1437613137415,
    ///     "fsummonets":1437613137415,
    ///     "fprsummonets":1437613137415,
    ///     "msgcnt":1
    ///     "wrewardts":0,
    ///     "nowts":1437613137415,
    ///     "frecommend":1,
    ///     "djspin":0,
    ///     "fscore1":1,
    ///     "fscore2":1,
    ///     "fscore3":0,
    ///     "fscore4":0,
    ///     "fscore5":1,
    /// }
    /// </summary>
    public class UserInfoType
    {
        /// <summary>
        /// userid
        /// 고유 키 값, 로그인 시 인증에 사용
        /// </summary>
        public string userid;

        /// <summary>
        /// sessionid
        /// 세션을 관리하기 위한 키 값, 로그인 시 인증에 사용
        /// 게임 서버 와 인증서버는 별개의 서버지만, 내부에서 세션을 공유합니다.
        /// (이 값을 통해 인증, 재접속을 할 수 있으며, 이를 통해 두 서버간에 세션 공유를 위한 정책도 고려되어야 합니다)
        /// </summary>
        public string sessionid;

        /// <summary>
        /// lev 
        /// 레벨
        /// </summary>
        public int lev;

        /// <summary>
        /// fp 
        /// </summary>
        public int fp;

        /// <summary>
        /// exp 
        /// 경험치
        /// </summary>
        public int exp;

        /// <summary>
        /// coin 
        /// 게임머니
        /// </summary>
        public int coin;

        /// <summary>
        /// jewel 
        /// 유료재화
        /// </summary>
        public int jewel;

        /// <summary>
        /// blev 
        /// 보스 레벨
        /// </summary>
        public int blev;

        /// <summary>
        /// mlev 
        /// 몬스터 레벨
        /// </summary>
        public int mlev;

        /// <summary>
        /// scnt 
        /// 점수 총합
        /// </summary>
        public int scnt;

        /// <summary>
        /// pcnt 
        /// 플레이카우트 총합
        /// </summary>
        public int pcnt;

        /// <summary>
        /// f1 
        /// f1 ~ f10 무료 소환 가능 기본으로 f1만 가능
        /// </summary>
        public int f1;

        /// <summary>
        /// f2 
        /// </summary>
        public int f2;

        /// <summary>
        /// f3 
        /// </summary>
        public int f3;

        /// <summary>
        /// f4 
        /// </summary>
        public int f4;

        /// <summary>
        /// f5 
        /// </summary>
        public int f5;

        /// <summary>
        /// f6 
        /// </summary>
        public int f6;

        /// <summary>
        /// f7 
        /// </summary>
        public int f7;

        /// <summary>
        /// f8 
        /// </summary>
        public int f8;

        /// <summary>
        /// f9 
        /// </summary>
        public int f9;

        /// <summary>
        /// f10 
        /// </summary>
        public int f10;

        /// <summary>
        /// spoint 
        /// 가챠 포인트
        /// </summary>
        public int spoint;

        /// <summary>
        /// clover 
        /// 클로버
        /// </summary>
        public int clover;

        /// <summary>
        /// cloverets 
        /// 씨앗 요청 , 타임 스탬프
        /// </summary>
        public long cloverets;
        /// <summary>
        /// Timestamps in the same long form as cloverets.
        /// </summary>
        public long fcloverets;
        public long fsummonets = 0;
        public long fprsummonets;

        /// <summary>
        /// msgcnt 
        /// 읽지 않은 인박스 개수
        /// </summary>
        public int msgcnt;

        /// <summary>
        /// wrewardts 
        /// 7일 단위 보상 기준 시간 타임 스탬프, 0일경우 서버는 보상받기 설정
        /// </summary>
        public long wrewardts;

        /// <summary>
        /// Server time at login, sent alongside the other timestamps so they can be compared on one
        /// clock.
        /// </summary>
        public long nowts;

        /// <summary>
        /// frecommend 
        /// 추천 스타트 가능시 1
        /// </summary>
        public int frecommend;

        /// <summary>
        /// 기록
        /// </summary>
        //***********
        public int maxrecordcnt;
        //***********

        /// <summary>
        /// 뽑기 회수
        /// </summary>
        public int djspin;

        #region 인트로 팝업

        /// <summary>
        /// 인트로 1페이지
        /// </summary>
        public int fscore1;

        /// <summary>
        /// 인트로 2페이지
        /// </summary>
        public int fscore2;

        /// <summary>
        /// 인트로 3페이지
        /// </summary>
        public int fscore3;

        /// <summary>
        /// 인트로 4페이지 // 신규 이미 알고잇음
        /// </summary>
        public int fscore4;

        /// <summary>
        /// 인트로 5페이지
        /// </summary>
        public int fscore5;

        #endregion

        /// <summary>
        /// 팝코 보상 받았는지 여부
        /// </summary>
        public int freview;

        /// <summary>
        /// 피버타임 레벨
        /// </summary>
        public int bblev;

        /// <summary>
        /// 보스공격 유무
        /// 보스와 싸웠는지 여부 , 데이터 -1(몬스터 사라짐, 몬스터 보상 표헌), 0(몬스터 사라지고, 몬스터 보상 숨김), 1(몬스터 보임)
        /// </summary>
        public int bossatk;

        /// <summary>
        /// 비로그인 상태 , 데이터 0(정상), 1(비로그인)
        /// </summary>
        public int ed;

        /// <summary>
        /// Count as sent by the server; no meaning is given for it here.
        /// </summary>
        public int havicnt;

        /// <summary>
        /// 기록(그래프)용 콤보 수
        /// </summary>
        //***********
        public int maxcombo;
        //***********

        /// <summary>
        /// 기록(그래프)용 최고 점수
        /// </summary>
        //***********
        public int highscore;
        //***********

        /// <summary>
        /// 누적접속일
        /// </summary>
        //***********
        public int attendcnt;
        //***********

        /// <summary>
        /// 잔존 유저 보상 체크 타임스탬프
        /// </summary>
        //***********
        public int retentionts;
        //***********
    }

    /// <summary>
    /// 동물 데이터
    /// [
    ///     {"ano":1,"upg":0,"slot":0},
    ///     {"ano":1,"upg":0,"slot":0},
    /// ]
    /// ano : 동물번호(type)
    /// upg : 동물업그레이드 레벨 (num + 1)
    /// slot : 보유중인 슬롯번호, 미보유시는 -1
    /// </summary>
    public class LoginResponse_AnimalData
    {
        /// <summary>
        /// slot holds -1 when the animal is not placed in any slot.
        /// </summary>
        public int ano;
        public int upg;
        public int slot;
    }

    /// <summary>
    /// 동물 데이터
    /// [
    ///     {"bno":1,"upg":0},
    ///     {"bno":1,"upg":0},
    /// ]
    /// ano : 동물번호(type)
    /// upg : 동물업그레이드 레벨
    /// </summary>
    public class LoginResponse_BossData
    {
        /// <summary>
        /// bno is the boss number; the summary above names it ano, but the JSON key is bno.
        /// </summary>
        public int bno;
        public int upg;
    }

    public class LoginResponse_Notice
    {
        /// <summary>
        /// 컨텐츠 유형
        /// </summary>
        public int contentType;

        /// <summary>
        /// 탑이미지 파일명
        /// </summary>
        public string topImageName;

        /// <summary>
        /// 마켓 유형
        /// </summary>
        public int marketType;

        /// <summary>
        /// 출력순서
        /// </summary>
        public int order;

        /// <summary>
        /// 이미지 파일명
        /// </summary>
        public string contentImage;

        /// <summary>
        /// 노출 문자열
        /// </summary>
        public string contentText;

        public LoginResponse_Notice_LinkInfo link;
    }
    public class LoginResponse_Notice_LinkInfo
    {
        /// <summary>
        /// Rectangle and link target for the notice's clickable area, as given by the server.
        /// </summary>
        public int x;
        public int y;
        public int width;
        public int height;
        public string url;
    }

    public class LoginResponse_VFriend
    {
        public LoginResponse_VFriend_Friend[] friend;
    }
    public class LoginResponse_VFriend_Friend
    {
        public int id;
        public string name;
        public string message;
        public string image;
        /// <summary>
        /// Multiplier used together with baseScore for the virtual friend.
        /// </summary>
        public float coef;
        public int baseScore;
        public int bestAno;
        public RewardType[] reward;
    }

    /// <summary>
    /// 시스템 환경변수
    /// {code: "01", value: "1"}
    /// </summary>
    public class LoginResponse_SysProp
    {
        /// <summary>
        /// Both code and value are strings, for example code "01" with value "1", so parse value
        /// before any numeric use.
        /// </summary>
        public string code;
        public string value;
    }

    /// <summary>
    /// 게임 시작시 /play/start
    /// </summary>
    public class StartGameResponse : AbstractResponseType
    {
        /// <summary>
        /// playCode
        /// 게임 시작에 대한 보안 코드
        /// 게임 종료 시에 사용됩니다. 게임 시작 시 마다 발급되며, 클라이언트가 조작한 점수 전송에 대한 보안 강화를 위해 사용됩니다.
        /// </summary>
        public string playCode;
        /// <summary>
        /// Balance after the start cost; playCode must be sent back when the game finishes.
        /// </summary>
        public BalanceInfo balance;
        public EventInfo[] eventinfo;
    }

    /// <summary>
    /// 게임 종료시 /play/finish
    /// </summary>
    public class FinishGameResponse : AbstractResponseType
    {
        public BalanceInfo balance;
        public FinishGameResultType result;
        public ShopItemType spotItem;
    }

    public class FinishGameResultType : AbstractResponseType
    {
        /// <summary>
        /// Fields default to null or 0 when the server leaves them out.
        /// </summary>
        public MissionInfo[] mission = null;
        public int isMaxScore = 0;
        public int levelUpReward = 0;
        public int[] vfNo = null;
    }

    //SH 주의 02
    public class ShopItemType : AbstractResponseType
    {
        /// <summary>
        /// 주의 : "string fixed"의 종류입니다.
        /// 아이템 ID
        /// </summary>
        public string id;

        /// <summary>
        /// 아이템 판매 여부
        /// </summary>
        public int isActive;

        /// <summary>
        /// 가격
        /// </summary>
        public float price;

        /// <summary>
        /// 주의 : "string이 아닙니다." 위치를 잘 확인해주세요.
        /// 마켓 코드 번호
        /// </summary>
        public int marketType;

        /// <summary>
        /// 리워드
        /// </summary>
        public RewardType[] reward;

        /// <summary>
        /// 아이템명
        /// </summary>
        public string name;

        /// <summary>
        /// 아이템 이미지
        /// </summary>
        public string image;

        /// <summary>
        /// 확률 (100분율 단위)
        /// </summary>
        public float prob;

        /// <summary>
        /// 아이템 설명
        /// </summary>
        public string desc;

        /// <summary>
        /// 주의 : Package와 PackageItem의 데이터의 종류가 전혀 다르므로 주의가 필요합니다. 다 숫자입니다.
        /// 이벤트 활성화 여부(활성되면 구매불가)
        /// </summary>
        public int enableEvent;
    }

    /// <summary>
    /// 보스 보너스 상품 구입
    /// </summary>
    public class BuyBonusItemResponse : AbstractResponseType
    {
        public BalanceInfo balance;
    }

    /// <summary>
    /// 강한 동물 소환
    /// /play/callStrongestAni_FC
    /// </summary>
    public class CallStrongestAniResponse : AbstractResponseType
    {
        public BalanceInfo balance;
    }

    /// <summary>
    /// 14.	최고 동물 정보 조회
    /// /user/getBestAnimalList
    /// </summary>
    public class GetBestAnimalListResponse : AbstractResponseType
    {
        /// <summary>
        /// Raw string that the caller still has to parse.
        /// </summary>
        public string data;
    }

    /// <summary>
    /// request
    /// /user/getUserInfo
    /// </summary>
    public class GetUserInfoResponse : AbstractResponseType
    {
        public UserInfoType userinfo;

        public UserAniType[] data;
    }

    /// <summary>
    /// ]도감용 친구 정보
    /// { "fsno":"3,4,6", "lastAno":3, "isRcvClover":1, "comments":"안녕 잘지냈어?"},
    /// { "fsno":"-3,4,6", "lastAno":3, "isRcvClover":1, "comments":"잘 있어!"} // 음수로 해놨으니까, 도감 까봤을 때 선물을 보내지 말라는 의미~
    /// </summary>
    public class FriendInfoType
    {
        /// <summary>
        /// 친구들의 일련번호. 콤마로 구분.
        /// </summary>
        public string fsno;

        /// <summary>
        /// 친구중 가장 최근에 얻은 동물 번호. 지금은 필요없고, 나중에 강한 동물 친구 필터링 기능 추가하면 쓰일듯.
        /// </summary>
        public int lastAno;

        /// <summary>
        /// 선물을 주었는지 여부. 무조건 0 으로 보내빈다. 이미 보냈으면 음수로 해서 보낸다. -1 ~ -9까지가 의미있는 값.
        /// </summary>
        public int isRcvClover;

        /// <summary>
        /// 친구의 코멘트. 외부에서 javascript쪽으로 전달되므로 자유방임.
        /// </summary>
        public string comments;

        /// <summary>
        /// 친구 최고기록
        /// </summary>
        public int highScore; // 2013.05.24 추가

        /// <summary>
        /// 친구 최강 동물
        /// </summary>
        public int bestAno; // 2013.05.24 추가

        /// <summary>
        /// 친구 최강 동물 레벨
        /// </summary>
        public int bestAnoUpg; // 2013.05.24 추가
    }

    /// <summary>
    /// Same layout as FriendInfoType except that the serial list is keyed sno instead of fsno.
    /// </summary>
    public class FriendInfoType_Modified
    {

        /// <summary>
        /// 친구들의 일련번호. 콤마로 구분.
        /// </summary>
        public string sno;

        /// <summary>
        /// 친구중 가장 최근에 얻은 동물 번호. 지금은 필요없고, 나중에 강한 동물 친구 필터링 기능 추가하면 쓰일듯.
        /// </summary>
        public int lastAno;

        /// <summary>
        /// 선물을 주었는지 여부. 무조건 0 으로 보내빈다. 이미 보냈으면 음수로 해서 보낸다. -1 ~ -9까지가 의미있는 값.
        /// </summary>
        public int isRcvClover;

        /// <summary>
        /// 친구의 코멘트. 외부에서 javascript쪽으로 전달되므로 자유방임.
        /// </summary>
        public string comments;

        /// <summary>
        /// 친구 최고기록
        /// </summary>
        public int highScore; // 2013.05.24 추가

        /// <summary>
        /// 친구 최강 동물
        /// </summary>
        public int bestAno; // 2013.05.24 추가

        /// <summary>
        /// 친구 최강 동물 레벨
        /// </summary>
        public int bestAnoUpg; // 2013.05.24 추가
    }

    /// <summary>
    /// stype type = 0;
    /// 도감용 친구정보 목록조회 (코드 재정의 필요함)
    /// </summary>
    public class GetFriendInfoListResponse : AbstractResponseType
    {
        /// <summary>
        /// Each entry is a serialized friend record that must be parsed separately.
        /// </summary>
        public string[] friendInfo; 
    }

    public class ApplyConsumeResponse : AbstractResponseType
    {
        /// <summary>
        /// Purchase-consume result; look at errorCode and msg when isSuccess is not set.
        /// </summary>
        public int isSuccess;
        public string appOrderId;
        public long coinOrderId;
        public string consumeToken;
        public string errorCode;
        public string msg;
        public string productId;
        public bool purchaseCompleted;
    }

    /// <summary>
    /// /buy/bySincloG google 구매
    /// /buy/byGpStore google 구매
    /// </summary>
    public class CheckPurchaseResponse : AbstractResponseType
    {
        public BalanceInfo balance;

        /// <summary>
        /// Purchase state code reported by the server.
        /// </summary>
        public int state; // 78, 102
    }

    public class SendCloverResponse
    {
        // SC 주의 02
        public BalanceInfo balance;  // 잔고정보
    }

    public class GetCloverLogResponse
    {
        public Protocol_SendedClover_[] data;
    }

    public class RecvWeekRwdResponse
    {
        public BalanceInfo balance; // 잔고정보
        // SC 주의 04
        public RewardType[] reward;
    }

    // SC 00
    public class AddSlotResponse
    {
        public BalanceInfo balance;  // 잔고정보
    }

    public class AddSlotBossResponse
    {
        public BalanceInfo balance;  // 잔고정보
    }

    /// <summary>
    /// /play/upAttackLvl 보스 공격력 증가
    /// </summary>
    public class UpAttackLvlResponse
    {
        public BalanceInfo balance;
    }

    /// <summary>
    /// /play/buyCherry
    /// </summary>
    public class BuyCherryResponse
    {
        public BalanceInfo balance;
    }

    /// <summary>
    /// 뽑기 확인 SC00
    /// </summary>
    public class DrawAniResponse
    {
        public BalanceInfo balance;
        /// <summary>
        /// A single-draw result holds one animal; the ten-draw reply below holds an array.
        /// </summary>
        public UserAniType data;
    }

    /// <summary>
    /// 뽑기 확인 SC00
    /// </summary>
    public class DrawAni10ByJewelResponse
    {
        public BalanceInfo balance;
        public UserAniType[] data;
    }

    /// <summary>
    /// 뽑기 확인 SC 주2
    /// </summary>
    public class DrawHaviResponse : AbstractResponseType
    {
        public BalanceInfo balance;
    }
}
