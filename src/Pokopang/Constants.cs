using UnityEngine;
/// <summary>
/// Values start at 1, so 0 is not a member; a zero read from data names no reward item.
/// </summary>
internal enum eREWARD_ITEMTYPE{
	FP = 1,
	RAINBOW,
	CLOCK,
	REMOVE_COLOR,
	SUPER_BOMB,
	PAINT,
	BLUEBERRY,
	STAR_FEVER
}

namespace Pokopang{
	/// <summary>
	/// Codes are explicit and sparse (10, 20, 31-34, 777), so they likely match stored or sent
	/// values; never renumber them.
	/// </summary>
	public enum MessageItemType{
		Unknown = -1,
		Gem = 1,
		Cherry = 2,
		FP = 3,
		Clover = 4,
		GiftOfHavi = 5,
		Item = 10,
		Animal = 20,
		BronzeAnimalTicket = 31,
		SilverAnimalTicket = 32,
		GoldAnimalTicket = 33,
		PlatinumAnimalTicket = 34,
		Cafe = 777,
	}
	/// <summary>
	/// Each member has a fixed number, so inserting or reordering must keep existing values
	/// unchanged.
	/// </summary>
	public enum DetailMessageType{
		Unknown = -1,
		//기프트
		GIFT_CLOVER = 1,
		GIFT_CLOVER_FP = 2,
		REQ_CLOVER = 3,
		
		// 보상 - 로그인
		REWARD_LOGIN = 4,
		REWARD_LOGIN_FP = 5,
		REWARD_LOGIN_ANI = 6,
		
		// 보상 - 이벤트
		REWARD_EVENT = 7,
		REWARD_EVENT_FP = 8,
		REWARD_EVENT_ANI = 9,
		
		// 보상 - FAKE
		REWARD_FAKE = 10,
		REWARD_FAKE_ANI = 11,
		
		// 보상 - 랭킹
		REWARD_RANKING = 12,
		
		// 보상 - 미션
		REWARD_MISSION = 13,
		
		// 보상 - 승리
		REWARD_WIN = 14,
		
		// 보상 - 초대
		REWARD_INVITE = 15,
		
		// 보상 - 출석
		REWARD_CHECK = 16,
		
		// 보상 - 블록승급
		REWARD_BUILD_UP = 17,
		
		// 보상 - 이벤트(엑설런트리워드)
		REWARD_EVENT_ER = 18,
		
		// 복구
		REWARD_ERR_RESTORE = 19,
		
		// 환불 
		REWARD_PAYBACK = 20,
		
		// 추천
		REWARD_RECOMMENDER = 21,
		REWARD_RECOMMENDEE = 22,

		DRAW_ITEM_SPIN = 23,
		
		// 다이아
		GIFT_DIAMOND = 24,
		GIFT_DIAMOND_FP = 25,
		REQ_DIAMOND = 26,
		
		// 보상 - 리뷰
		REWARD_REVIEW = 27,
		
		// 관리자
		ADMIN_AD_GENERAL = 28,
		ADMIN_AD_EVENT = 29,
		ADMIN_IVT_GENERAL = 30,
		
		// 보상 - 과금 다이아
		REWARD_BUY_DIAMOND = 31,
		REWARD_BUY_PACKAGE = 32,
		REWARD_BUY_SPOT = 33,
		REWARD_BUY_RETENTION = 34,
		
		//쿠폰		
		REWARD_COUPON_ANIMAL = 35,
		REWARD_COUPON_ANIMAL_PLATINUM = 36,
		REWARD_COUPON_ANIMAL_GOLD = 37,
		REWARD_COUPON_ANIMAL_SILVER = 38,
		REWARD_COUPON_ANIMAL_BRONZE = 39,
		REWARD_COUPON_DIRECT = 40,
		
		// 일드 보상
		REWARD_LEVELUP = 41,
		
		/// <summary>
		/// New types take the next free number after 41; reusing an old number would collide with
		/// an existing type.
		/// </summary>
		REWARD_MONSTER_STAGE = 42,
		REWARD_ATTEND_EVENT = 43,
	}
}
