/*
 * Game-wide constants: enums for social platforms, OS and market types, login and purchase states,
 * UI views, items, rewards, network results and error codes, protocol message types and
 * string-table indices. The enums carry no behavior, so what matters is their integer values,
 * because a cast from int picks whichever member has that number. Where an enum has no member at
 * 0, a field left at its default holds an unnamed value. Gaps in explicit numbering leave integers
 * that match no member, and rewardType takes its values straight from Pokopang.MessageItemType.
 */
using System;
using Pokopang;


/// <summary>
/// #############
/// 상수 전용 클래스
/// #############
/// </summary>

/// <summary>
/// 플랫폼
/// </summary>
public enum Platform
{
    /// <summary>
    /// 新浪微博
    /// </summary>
    SINA,

    /// <summary>
    /// 微信
    /// </summary>
    WEIXIN,

    /// <summary>
    /// 微信
    /// </summary>
    WEIXIN_CIRCLE,

    /// <summary>
    /// QQ好友
    /// </summary>
    QQ,

    /// <summary>
    /// QQ空间
    /// </summary>
    QZONE,

    /// <summary>
    /// 人人网
    /// </summary>
    RENREN,

    /// <summary>
    /// 豆瓣
    /// </summary>
    DOUBAN,

    /// <summary>
    /// 来往动态
    /// </summary>
    LAIWANG,

    /// <summary>
    /// 来往
    /// </summary>
    LAIWANG_CIRCLE,

    /// <summary>
    /// 易信
    /// </summary>
    YIXIN,

    /// <summary>
    /// 易信
    /// </summary>
    YIXIN_CIRCLE,

    /// <summary>
    /// Twitter
    /// </summary>
    TWITTER = 12,

    /// <summary>
    /// Instagram
    /// </summary>
    INSTAGRAM,
    
    /// <summary>
    /// 短信分享
    /// </summary>
    SMS,
    
    /// <summary>
    /// 邮件分享
    /// </summary>
    EMAIL,
    
    /// <summary>
    /// 腾讯微博
    /// </summary>
    TENCENT_WEIBO
}
/// <summary>
/// UNDEFINED sits at 0, so an OsType field that is never assigned reads as UNDEFINED.
/// </summary>
public enum OsType
{
	UNDEFINED = 0,
	iOS = 1, //IOS
	ANDROID = 2 // ANDROID
}
/// <summary>
/// UNDEFINED is -1 rather than 0, so an unassigned MarketType reads as ALL, not UNDEFINED; a test
/// for UNDEFINED will not catch a value that was never set.
/// </summary>
public enum MarketType 
{
	UNDEFINED = -1,
	ALL = 0, //전체
	APP_STORE = 1, //앱스토어
	GOOGLE_PLAY = 2, //구글플레이
	TAOBAO = 3, //타오바오
	LENGJING = 4, //랭징마켓
	UC = 5,//UC
}

/// <summary>
/// No member is 0, so default(LoginType) is an unnamed value equal to neither UNDEFINED (-1) nor
/// PLATFORM (1), and its ToString gives "0".
/// </summary>
public enum LoginType
{
	UNDEFINED = -1,
	PLATFORM = 1, //플랫폼 로그인
	GUEST = 2 //게스트
}

/// <summary>
/// eRanking is 0 and so is the default; eShop is 1.
/// </summary>
public enum FirstViewType
{
	eRanking,
	eShop
}

/// <summary>
/// Numbered 0 to 4 by declaration order. The first two names match TipLoadType and share its
/// values, but value 2 is ItemShopOpen here and Mission there, so converting between the two enums
/// through int maps by number, not by name.
/// </summary>
public enum TipType
{
	BlockUpgrade,// = 0
	AnimalBlock,
	ItemShopOpen,
	FreePreminumAnimalSummon,
	FreeAnimalSummon
}

public enum TipLoadType
{
	BlockUpgrade,// = 0
	AnimalBlock,
	Mission,
	Blueberry,
	Invite,
	AnimalLevelUp,
	Level3DailyMission,
	Level3Reward,
	Level5Reward,
	Level7Reward
}

/// <summary>
/// 구매 상품 타입
/// </summary>
public enum ProductType {
	/// <summary>
	/// UNDEFINED takes the implicit 0 and is the default; BASIC through RETENTION follow as 1 to 4.
	/// </summary>
	UNDEFINED,
	BASIC, //일반상품
	PACKAGE, //패키지
	SPOT, //스팟
	RETENTION, //리텐션
}

/// <summary>
/// Implicit values 0 to 5 in declaration order, with NONE as the default;
/// PlatformBinder.GetPurchaseState returns one of these.
/// </summary>
public enum PurchaseState {
	NONE,
	PROGRESS,
	NEED_APPLY_GAME_SERVER,
	NEED_CONFIRM_GAME_SERVER,
	SUCCESS,
	FAIL,
}

/// <summary>
/// eRank is 0 and eCloverShop 9; inserting a member mid-list renumbers every member after it, which
/// changes the meaning of any stored or cast integer.
/// </summary>
public enum ViewType
{
	eRank,
	eOption,
	eInvite,
	eResult,
	eItemShop,
	eItemShopA,
	eItemShopB,
	eGift,
	eCherryShop,
	eCloverShop
}

/// <summary>
/// eFriendPoint is 0 and the default; eSuperBomb is 4.
/// </summary>
public enum ItemType
{
	eFriendPoint,
	eRainbow,
	eTime,
	eSkipBlock,
	eSuperBomb
}

/// <summary>
/// Implicit values 0 to 14. Locked and unlocked pairs are not a fixed distance apart:
/// superBombLocked is 4 and superBomb 10, while paintLocked is 6 and paint 11, so one cannot be
/// derived from the other by adding a constant.
/// </summary>
public enum ItemTypeN
{
	rainbowBlockIcon,
	clock,
	removeColor,
	allitemUse,
	superBombLocked,
	feverFP,
	paintLocked,
	itemBlueberryLocked,
	throwStarLocked,
	eSpinItem04Locked,
	superBomb,
	paint,
	itemBlueberry,
	throwStar,
	eSpinItem04

}

/// <summary>
/// None is 0 and the default; Silver, Gold and Platinum follow as 1, 2 and 3.
/// </summary>
public enum LevelTypeN{
	None = 0,
	Silver,
	Gold,
	Platinum
}

/// <summary>
/// Explicit values 0 to 5 with NONE at 0, so an unset field reads as NONE.
/// </summary>
public enum RewardItemType
{
	NONE = 0,
	TIME = 1,
	CHERRY = 2,
	KEY = 3,
	GEM = 4,
	ANIMALTICKET = 5
	
}


/// <summary>
/// True is declared first, but False holds 0, so default(Result) is False and (int)Result.True is
/// 1.
/// </summary>
public enum Result
{
	True = 1,
	False = 0
}
	
/// <summary>
/// eNone is last, at 4, so an unassigned GameState reads as eStart (0), not eNone.
/// </summary>
public enum GameState
{
	eStart = 0,
	ePlay,
	eStop,
	eEnd,
	eNone
}
	
/// <summary>
/// 성공, 실패 여부
/// </summary>
public enum NetworkResult
{
	/// <summary>
	/// Fail holds 0, so default(NetworkResult) is Fail.
	/// </summary>
	Success = 1,
	Fail = 0
}
    
/// <summary>
/// Explicit codes with gaps and no member at 0; any int other than 1, 6, 8, 9, 33 to 35, 51, 60 and
/// 71 to 73 converts to an unnamed value.
/// </summary>
public enum NetworkException
{			
	Success = 1,
	Maintainance = 6,		
	Update = 8,		
	Prohibit = 9,				
	MsgRecvDeny = 33,	
	MsgTargetUserNotFound = 34,
	MsgSendCoolTime = 35,	
	RewardAlreadyPaid = 51,	
	PurchaseNotYetCoolTime = 60,
	CouponAlreadyUsed = 71,
	/// <summary>
	/// Implicit, so it continues from CouponAlreadyUsed (71): CouponInvalidDate is 72 and
	/// CouponLimitError 73.
	/// </summary>
	CouponInvalidDate,
	CouponLimitError
}

/// <summary>
/// No member is 0, so a default ErrorCode is unnamed and matches neither UNDEFINED nor SUCCESS.
/// </summary>
public enum ErrorCode{
	UNDEFINED = -1,
	SUCCESS = 1,
	TIMEOUT = 9, //타임아웃
	NETWORK_ERROR = 10, //네트워크 에러
	BCHECK_ERROR = 11, //bcheck 에러
	LOAD_CDN_DATA_ERROR = 99,
	/// <summary>
	/// Has no explicit value and so follows LOAD_CDN_DATA_ERROR as 100; a member inserted before it
	/// would shift this number.
	/// </summary>
	CHECK_JSON,
	CHECKSUM_ERROR = 111,
	MASTERDATA_ERROR = 130,
	SWITCH_ACCOUNT_ERROR = 140,
	/// <summary>
	/// 플랫폼 ID NULL 오류
	/// </summary>	
	PLATFORM_ID_NULL = 1000,
};

public enum EventRewardType{
	LOGIN = 1,
	TUTORIAL = 2,
	REVIEW = 3,
	FRIEND = 4,
	WEEKLY_RANKING = 5,
	ATTENDANCE = 6
}

/// <summary>
/// Values are grouped by hundreds: 100 to 400 in steps of 100 for DIAMOND, CHERRY, FP and CLOVER,
/// 501 to 508 for the ITEM members, 600 to 630 in steps of 10 for the SUMMON members, and 701 and
/// 702 for diamond send and request.
/// </summary>
public enum Protocol_MessageType
{
    REQUEST_CLOVER = 10,
	
    DIAMOND = 100,
    CHERRY = 200,
    FP = 300,
    CLOVER = 400,

    ITEM_USE_FRIEND_ANIMAL = 501,
	ITEM_DOUBLE_RAINBOW = 502,
	ITEM_EXTRA_SECONDS = 503,
	ITEM_REMOVE_COLOR = 504,
	ITEM_SUPER_BOMB = 505,
	ITEM_PAINT = 506,
	ITEM_BLUEBERRY = 507,
	ITEM_STAR_FEVER = 508,

    SUMMON_ANIMAL_NORMAL = 600,    
    SUMMON_ANIMAL_SILVER = 610,    
    SUMMON_ANIMAL_GOLD = 620,    
    SUMMON_ANIMAL_PLATINUM = 630,    
	
    SEND_DIAMOND = 701,
    REQUEST_DIAMOND = 702,
	
    WIN_EVENT = 777
}
/// <summary>
/// All is 0 and the default; the other kinds run 1 to 7.
/// </summary>
public enum MasterDataType{
	All = 0,
	Animal = 1,
	Version = 2,
	Enemy = 3,
	FMonster = 4,
	Level = 5,
	ShopInfo = 6,
	EventType = 7
}
public enum MissionType{
	eSCORE = 1,
	eKILL_MONSTER = 2,
	eKILL_TARGETMONSTER = 3,
	eRAINBOW_BOMB = 4,
	eREMOVE_BLOCK = 5,
	ePLAY_COUNT = 6,
	eSUPER_BOMB = 7
}
/// <summary>
/// eNone is 0 and the default; eDead is 6.
/// </summary>
public enum EnemyState
{
	eNone,
	eAppear,
	eMoveFront,
	eIdle,
	eDamage,
	eAttack,
	eDead
}

public enum EString
{
	eMessageGiftEmptyClover = 0,
	eMessageLastRankGiftGet = 1,
	eLastRankInfo = 2,
	eMessageGiftGet_Gem = 3,
	eMessageGiftGet_Cherry = 4,
	eMessageGiftGet_FP = 5,
	eMessageGiftGet_Clover = 6,
	eMessageGiftGet_Item = 7,
	/// <summary>
	/// No member is numbered 9 to 57, so an int in that range converts to an unnamed EString.
	/// </summary>
	eMessageGiftInfoStart = 8,
	eMessageBox_NotSupportDevice = 58,
	eMessageBox_KakaoIDLogin = 59,
	eMessageBox_MoreTwoLevelCherry = 60,
	eLoadTip_Invite = 61,
	eMessageBox_MinuteRequestSendCloverNoMessage = 62,
	eMessageBox_MinuteSendCloverNoMessage = 63,
	eKakaoStory_LuckSpin = 64,
	eKakaoStory_Bestscore = 65,
	eMessageBox_OptionMessageOnOff = 66,
	eMessageBox_OptionMessageOn_kakaoOff = 67,
	eCouponInfo = 68,
	eMessageBox_InvitedFriend = 69,
	eMessageBox_RequestSendCloverNoMessage = 70,
	eMessageBox_SendCloverNoMessage = 71,
	eMessageBox_InviteCountMax = 72,
	eMessageBox_MessageBlock = 73,
	eMessageBox_Unregister = 74,
	eCouponMessage_NoEvent = 75,
	eCouponMessage_Success = 76,
	eCouponMessage_AlreadyUsed = 77,
	eCouponMessage_NotUsableForUser = 78,
	eCouponMessage_NotUsableDate = 79,
	eEventSummer_Complete = 80,
	eEventSummer_Info = 81,
	eEventSummer_Result = 82,
	eMessageBox_MessageAllGet = 83,
	eEventPresent_Clover = 84,
	eEventPresent_Cherry = 85,
	eEventPresent_Diamond = 86,
	eEventPresent_Item = 87,
	eEventPresent_Summon = 88,
	eMessageBox_BlockUpgrade = 89,
	eAnimalInfo_Normal = 90,
	eAnimalInfo_BOMB = 91,
	eAnimalInfo_POISON = 92,
	eAnimalInfo_CHERRY = 93,
	eAnimalInfo_RAINBOW = 94,
	eAnimalInfo_DRAINBOW = 95,
	eAnimalInfo_SBOMB = 96,
	eAnimalInfo_Bear1 = 97,
	eAnimalInfo_Bear2 = 98,
	eAnimalInfo_Bear3 = 99,
	eEnemyInfo_Normal = 100,
	eEnemyInfo_Ice = 101,
	eEnemyInfo_Stone = 102,
	eMessageBox_SpinJustEat = 103,
	eMessageBox_SpinTry = 104,
	eMessageBox_SpinShare = 105,
	eMessageBox_MarketPoint = 106,
	eMessageBox_MarketPointResult = 107,
	eMessageBox_ErrorNetworkRetry = 108,
	eUserBuyProperty = 109,
	eTimeBeforeDay = 110,
	eTimeBeforeHour = 111,
	eTimeBeforeMinite = 112,
	eCreditHelp = 113,
	eDontHaveAnimal = 114,
	eLineLogin = 115,
	eNotice_DontShow = 116,
	eLineNickname = 117,
	eLineTitle = 118,
	eLineText = 119,
	eLineSubText = 120,
	eTimeLine_Send = 121,
	eTimeLine_SendSuccess = 122,
	eTimeLine_SendFail = 123,
	eTimeLine_Boss = 124,
	eLineMessage_SendClover = 125,
	eLineMessage_SendClover_vFP = 126,
	eLineMessageSub_SendClover = 127,
	eLineMessageAlt_SendClover = 128,
	eLineMessage_SendCloverFP = 129,
	eLineMessageSub_SendCloverFP = 130,
	eLineMessageAlt_SendCloverFP = 131,
	eLineMessage_Invite = 132,
	eLineMessageSub_Invite = 133,
	eLineMessageAlt_Invite = 134,
	eLineMessage_Request = 135,
	eLineMessageSub_Request = 136,
	eLineMessageAlt_Request = 137,
	eLineMessage_ShowOff = 138,
	eLineMessageSub_ShowOff = 139,
	eLineMessageAlt_ShowOff = 140,
	eMessageBox_Exit = 141,
	eMessageBox_ErrorNetwork = 142,
	eMessageBox_ErrorGAME_INFO = 143,
	eMessageBox_ErrorRESOURCE_UPDATE_FAIL = 144,
	eMessageBox_ErrorBLOCKED_DEVICE = 145,
	eMessageBox_Error_NOT_USABLE_DEVICE = 146,
	eMessageBox_Error_SERVICE_CLOSED = 147,
	eMessageBox_Error_INTERNAL_ERROR = 148,
	eMessageBox_Error_ACCESS_DENIED = 149,
	eMessageBox_ErrorSendMessage = 150,
	eMessageBox_ErrorFriendList = 151,
	eMessageBox_ErrorScoreList = 152,
	eMessageBox_EmptyCherry = 153,
	eMessageBox_EmptyGem = 154,
	eMessageBox_EmptyClover = 155,
	eMessageBox_EmptyFP = 156,
	eMessageBox_CloverSendSuccess = 157,
	eMessageBox_CloverSendSuccess_vFP = 158,
	eMessageBox_CloverSendFail = 159,
	eMessageBox_InviteSendSuccess = 160,
	eMessageBox_InviteSendFail = 161,
	eMessageBox_RequestSendSuccess = 162,
	eMessageBox_RequestSendFail = 163,
	eMessageBox_SelectFriendPower = 164,
	eMessageBox_SelectFriendPowerResult = 165,
	eMessageBox_SlotOpen = 166,
	eMessageBox_SlotOpenFail = 167,
	eMessageBox_FPThankClover = 168,
	eMessageBox_ShowOff = 169,
	eMessageBox_ShowOffFail = 170,
	eMessageBox_GiftCloverFPSend = 171,
	eMessageBox_GiftCloverSend = 172,
	eMessageBox_GiftRequestSend = 173,
	eMessageBox_GiftAcceptAll = 174,
	eMessageBox_NewMonster = 175,
	eMessageBox_BuyGem = 176,
	eMessageBox_BuyCherry = 177,
	eMessageBox_BuyClover = 178,
	eMessageBox_BuyEnd = 179,
	eMessageBox_AnimalBuy = 180,
	eMessageBox_LevelupCherry = 181,
	eRandomItem_TimeBonus = 182,
	eRandomItem_RainbowBlocks = 183,
	eRandomItem_IamPainter = 184,
	eRandomItem_MagicSeconds = 185,
	eRandomItem_DoubleRainbow = 186,
	eRanking_Comment = 187,
	eRequestNobody = 188,
	eInvite_NoFriend = 189,
	eInvite_Comment = 190,
	eGift_Help = 191,
	eGift_No = 192,
	eGift_CommentClover = 193,
	eGift_CommentCloverFP = 194,
	eGift_CommentRequest = 195,
	eHelp_Animal = 196,
	eHelp_BlockUpgrade = 197,
	eHelp_FP = 198,
	eHelp_Mission = 199,
	eHelp_Stone = 200,
	eHelp_Ice = 201,
	eTip_BlockUpgrade = 202,
	eTip_AnimalBlock = 203,
	eTip_Mission = 204,
	eTip_ItemShopOpen = 205,
	eTip_Blueberry = 206,
	eTip_AnimalBlockLoading = 207,
	eTip_BlockUpgradeLoading = 208,
	eMission_LeftTime = 209,
	eMission_Score = 210,
	eMission_BossAll = 211,
	eMission_BossTarget = 212,
	eMissionPopup_Score = 213,
	eMissionPopup_BossAll = 214,
	eMissionPopup_BossTarget = 215,
	eMissionPopup_Info = 216,
	eMissionComplete = 217,
	eMissionCompleteExit = 218,
	eSpinInfo = 219,
	eSpinCancle = 220,
	eSpinRetry = 221,
	eInviteGauge = 222,
	eInviteGaugeEnd = 223,
	eInvitePresent = 224,
	eToturialGame01 = 225,
	eToturialGame02 = 226,
	eToturialGame03 = 227,
	eToturialGame04 = 228,
	eToturialGame05 = 229,
	eToturialGame06 = 230,
	eToturialGame06_ = 231,
	eToturialGame06__ = 232,
	eToturialGame07 = 233,
	eToturialGame07Tu = 234,
	eToturialGameFP01 = 235,
	eToturialGameFP02 = 236,
	eToturialGameFP03 = 237,
	eToturialMenuBlockUpgrade01 = 238,
	eToturialMenuBlockUpgrade02 = 239,
	eToturialMenuBlockUpgrade03 = 240,
	eToturialMenuAnimalBuy01 = 241,
	eToturialMenuAnimalBuy02 = 242,
	eToturialMenuAnimalBuy03 = 243,
	eToturialMenuItemShop01 = 244,
	eToturialMenuItemShop02 = 245,
	eToturialMenuItemShop03 = 246,
	ePowerUpInfo = 247,
	ePowerUpItem0 = 248,
	ePowerUpItem1 = 249,
	ePowerUpItem2 = 250,
	ePowerUpItem3 = 251,
	ePowerUpItem4 = 252,
	eAnimalPowerInfo = 253,
	/// <summary>
	/// The next named value is 453, leaving 255 to 452 without members.
	/// </summary>
	eAnimalName00 = 254,
	eAnimalNameEvent01 = 453,
	eAnimalNameEvent02 = 454,
	/// <summary>
	/// The next named value is eBossName40 at 504, so 456 to 503 have no members.
	/// </summary>
	eBossName00 = 455,
	eBossName40 = 504,
	ePowerUpItem_DRAINBOW = 505,
	ePowerUpItem_ALL = 506,
	eSpecialGemShop = 507,
	eGemPresentInfo = 508,
	eGemPresentResult = 509,
	eGemPresentMessageArrive = 510,
	eGemPresentMessageArriveFp = 511,
	eGemRequest = 512,
	eGemRequestMessage = 513,
	eGemRequestMessagePopup = 514,
	eSpecialItem_GemPopup = 515,
	eFPItemInfo_BestAnimal = 516,
	eItemSpin_Info = 517,
	eItemSpin_state = 518,
	ePromotion_Success = 519,
	eMessageBox_BlockUpgradeInfo = 520,
	eGemRequest_Off = 521,
	eGemRequest_IOS_CantSend = 522,
	eToturialSpinItem01 = 523,
	eToturialSpinItem02 = 524,
	eTip_BlockUpgrade_Button = 525,
	eTip_AnimalBlock_Button = 526,
	eMessageBox_SpecialGemShopGiveUp = 527,
	ePowerUpInfo_LowLevel = 528,
	eMessageBox_ShowOffMessageFail = 529,
	eAnimalInfo_TIME = 530,
	eSynthesis_SelectAnimal = 531,
	eSynthesis_NeadAnimal = 532,
	eSynthesis_FullAnimal = 533,
	eSynthesis_Start = 534,
	eInviteCherry = 535,
	eRecommendInfo = 536,
	eRecommendPopup = 537,
	eRecommendError = 538,
	eInvitePresent_1 = 539,
	eInvitePresent_2 = 540,
	eInvitePresent_3 = 541,
	eInvitePresent_4 = 542,
	eCouponMessage_NotAvailable = 543,
	eSynthesis_Warning = 544,
	eRecommend_Warning = 545,
	eMessageBox_SpinItemPaintInfo = 546,
	ePowerUpItem5 = 547,
	eMessageBox_SpinItemBlueberry = 548,
	ePowerUpItem6 = 549,
	eMessageBox_SpinItemEmpty = 550,
	eCherrySpin_B_Des = 551,
	eMessageBox_CherrySpinAlert = 552,
	eCherrySpin_A_Des = 553,
	eCherrySpin_E_Des = 554,
	eMyBestScoreEvent_Name = 555,
	eMyBestScoreEvent_Comment = 556,
	eMyBestScoreEvent_Score = 557,
	eMessageBox_MyBestScore = 558,
	eSpecialItem_MagicSNor = 559,
	eSpecialItem_MagicSPre = 560,
	eItemStarInfo = 561,
	eMessageBox_SpinItemItemStar = 562,
	eAnimalInfo_ScoreBonus = 563,
	eHelpBossKey = 564,
	eForestHelperDes = 565,
	eTutorialKey1 = 566,
	eTutorialKey11 = 567,
	eTutorialKey2 = 568,
	eTutorialKey3 = 569,
	eMessageBoxKey = 570,
	eMessageBoxMonsterSlotOpen = 571,
	eTutorialSupport = 572,
	eMessageBox_EventFriends = 573,
	/// <summary>
	/// Followed by 624, so 575 to 623 have no members.
	/// </summary>
	eMessageGiftInfoStart2 = 574,
	eMessageBox_SummNor = 624,
	eMessageBox_SummPre = 625,
	eMessageBox_TeComplete = 626,
	eMessageBox_TeNotComplete = 627,
	eMessageBox_TeCompleted = 628,
	eMessageBox_Level20 = 629,
	eBossBattleDescription = 630,
	eMessageBox_BossBattleKeyEmpty = 631,
	eMessageBox_BossBattleStart = 632,
	eDescription_Event = 633,
	eMessageBox_EventDescription = 634
}

/// <summary>
/// Reward codes of RewardType.type as the attendance event reads them (the codes of
/// Pokopang.MessageItemType).
/// </summary>
public enum rewardType
{
	/// <summary>
	/// Each value is fixed from MessageItemType at compile time, so REWARD_CASH is 1 and
	/// REWARD_INGAME_ITEM is 10, and renumbering MessageItemType renumbers these with it.
	/// </summary>
	REWARD_CASH = (int)Pokopang.MessageItemType.Gem,
	REWARD_RUBY = (int)Pokopang.MessageItemType.Cherry,
	REWARD_FRONT_POINT = (int)Pokopang.MessageItemType.FP,
	REWARD_LOTUS = (int)Pokopang.MessageItemType.Clover,
	REWARD_INGAME_ITEM = (int)Pokopang.MessageItemType.Item
}

/// <summary>
/// Image names under Help/ for PopupMessage.
/// </summary>
public enum SpriteType
{
	/// <summary>
	/// Sole member, at 0, so default(SpriteType) is Clover.
	/// </summary>
	Clover
}
