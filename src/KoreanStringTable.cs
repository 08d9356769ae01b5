/*
 * Maps the same UI string keys as the English table to Korean display text, filled once in the
 * constructor. Keeping the key set identical, entry for entry, means switching LanguagePack to
 * this table changes only the text shown, never which lookups succeed.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using UnityEngine;

public class KoreanStringTable: StringTableInterface{
	/// <summary>
	/// Set once by the constructor; its contents stay open to change through the reference
	/// GetStringTable returns.
	/// </summary>
	private readonly Dictionary<string,string> stringTable;
	
	public KoreanStringTable()
	{	
		// A key added twice makes Dictionary.Add throw, so a repeated entry stops construction
		// rather than replacing the first text.
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("OK", "확인");
		dictionary.Add("Open", "열기");
		dictionary.Add("Equip", "장착");
		dictionary.Add("GemShopTitle", "다이아몬드 상점");
		dictionary.Add("SendGift", "선물하기");
		dictionary.Add("RequestToFriend", "친구에게 조르기");
		dictionary.Add("CherryShopTitle", "체리 상점");
		dictionary.Add("GetFreeCherry", "무료 체리 받기");
		dictionary.Add("CloverShopTitle", "클로버 상점");
		dictionary.Add("BuyClover", "교환");
		dictionary.Add("RequestClover", "클로버 요청");
		dictionary.Add("OptionTitle", "설정");
		dictionary.Add("PushNotificationOption", "푸시알림");
		dictionary.Add("CloverMessageOption", "클로버*메시지");
		dictionary.Add("EventOption", "이벤트");
		dictionary.Add("NoticeOption", "공식카페");
		dictionary.Add("HelpOption", "고객센터");
		dictionary.Add("CreditOption", "만든 사람들");
		dictionary.Add("TutorialOption", "튜토리얼");
		dictionary.Add("CouponOption", "쿠폰등록");
		dictionary.Add("LogoutOption", "로그아웃");
		dictionary.Add("MessageTitle", "메시지함");
		dictionary.Add("AcceptAllClover", "클로버 모두받기");
		dictionary.Add("AcceptMessage", "받기");
		dictionary.Add("OKMessage", "확인");
		dictionary.Add("MoreInfoMessage", "공식카페 바로가기");
		dictionary.Add("SummonMessage", "동물뽑기");
		dictionary.Add("SendMessage", "보내기");
		dictionary.Add("DailyMissionTitle", "오늘의 미션");
		dictionary.Add("AlertTitle", "알림");
		dictionary.Add("ProfileTitle", "프로필");
		dictionary.Add("BestScoreProfile", "최고 점수");
		dictionary.Add("BestAnimalProfile", "최고 동물");
		dictionary.Add("BestMonsterProfile", "최종 몬스터");
		dictionary.Add("MonsterListTitle", "몬스터 리스트");
		dictionary.Add("MonsterDetailTitle", "몬스터 정보");
		dictionary.Add("InviteTitle", "초대");
		dictionary.Add("InviteText", "초대");
		dictionary.Add("AnimalShopTitle", "동물 상점");
		dictionary.Add("NormalSummon", "일반 뽑기");
		dictionary.Add("PremiumSummon", "고급 뽑기");
		dictionary.Add("SynthesisAnimal", "동물 합성");
		dictionary.Add("Cherry", "체리");
		dictionary.Add("Bomb", "폭탄");
		dictionary.Add("Poison", "독");
		dictionary.Add("Rainbow", "레인보우");
		dictionary.Add("DoubleRainbow", "D레인보우");
		dictionary.Add("SuperBomb", "SUPERBOMB");
		dictionary.Add("TimeBlock", "시계블록");
		dictionary.Add("AnimalBonusScore", "보너스");
		dictionary.Add("Normal", "일반");
		dictionary.Add("Power", "파워");
		dictionary.Add("SelectAnimalTitle", "동물 선택");
		dictionary.Add("Unequip", "장착해제");
		// "StringEnd" maps to its own key in both tables and is the last entry added.
		dictionary.Add("StringEnd", "StringEnd");	
		
		this.stringTable = dictionary;
	}


	/// <summary>
	/// Every call returns this one shared instance, so callers see each other's changes.
	/// </summary>
	public Dictionary<string,string> GetStringTable()
	{	
		return this.stringTable;
	}

};
