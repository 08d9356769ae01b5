/*
 * Maps each UI string key to its English display text. The table is filled once in the constructor
 * and handed out through GetStringTable. Its keys match the Korean table one for one, so
 * LanguagePack.GetString finds the same names whichever table it loads; a key left out here comes
 * back from that lookup as an empty string.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using UnityEngine;

public class EnglishStringTable: StringTableInterface{
	/// <summary>
	/// Readonly fixes only the reference after construction; the entries can still be changed
	/// through the reference GetStringTable returns.
	/// </summary>
	private readonly Dictionary<string,string> stringTable;
	
	public EnglishStringTable()
	{	
		// Dictionary.Add throws ArgumentException on a repeated key, so listing a key twice makes
		// construction fail instead of overwriting the earlier text.
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("OK", "OK");
		dictionary.Add("Open", "OPEN");
		dictionary.Add("Equip", "EQUIP");
		dictionary.Add("GemShopTitle", "GEM SHOP");
		dictionary.Add("SendGift", "Send Gift");
		dictionary.Add("RequestToFriend", "Request To Friend");
		dictionary.Add("CherryShopTitle", "CHERRY SHOP");
		dictionary.Add("GetFreeCherry", "Get Free Cherry");
		dictionary.Add("CloverShopTitle", "CLOVER SHOP");
		dictionary.Add("BuyClover", "BUY");
		dictionary.Add("RequestClover", "REQUEST");
		dictionary.Add("OptionTitle", "OPTION");
		dictionary.Add("PushNotificationOption", "PUSH NOTIFICATION");
		dictionary.Add("CloverMessageOption", "CLOVER*MESSAGE");
		dictionary.Add("EventOption", "EVENT");
		dictionary.Add("NoticeOption", "NOTICE");
		dictionary.Add("HelpOption", "HELP");
		dictionary.Add("CreditOption", "CREDITS");
		dictionary.Add("TutorialOption", "TUTORIAL");
		dictionary.Add("CouponOption", "INPUT CODE");
		dictionary.Add("LogoutOption", "Logout");
		dictionary.Add("MessageTitle", "MESSAGE");
		dictionary.Add("AcceptAllClover", "ACCEPT ALL");
		dictionary.Add("AcceptMessage", "ACCEPT");
		dictionary.Add("OKMessage", "OK");
		dictionary.Add("MoreInfoMessage", "More Info");
		dictionary.Add("SummonMessage", "SUMMON");
		dictionary.Add("SendMessage", "SEND");
		dictionary.Add("DailyMissionTitle", "DAILY MISSION");
		dictionary.Add("AlertTitle", "INFO");
		dictionary.Add("ProfileTitle", "PROFILE");
		dictionary.Add("BestScoreProfile", "BEST SCORE");
		dictionary.Add("BestAnimalProfile", "BEST ANIMAL");
		dictionary.Add("BestMonsterProfile", "BEST MONSTER");
		dictionary.Add("MonsterListTitle", "MONSTER LIST");
		dictionary.Add("MonsterDetailTitle", "MONSTER");
		dictionary.Add("InviteTitle", "INVITE");
		dictionary.Add("InviteText", "INVITE");
		dictionary.Add("AnimalShopTitle", "ANIMAL SHOP");
		dictionary.Add("NormalSummon", "NORMAL SUMMON");
		dictionary.Add("PremiumSummon", "PREMIUM SUMMON");
		dictionary.Add("SynthesisAnimal", "SYNTHESIS");
		dictionary.Add("Cherry", "CHERRY");
		dictionary.Add("Bomb", "BOMB");
		dictionary.Add("Poison", "POISON");
		dictionary.Add("Rainbow", "RAINBOW");
		// Display text need not echo its key, as with "DoubleRainbow" here and "Unequip" showing
		// as "NONE", so callers must look up by key and never by shown text.
		dictionary.Add("DoubleRainbow", "DRAINBOW");
		dictionary.Add("SuperBomb", "SUPERBOMB");
		dictionary.Add("TimeBlock", "TIMEBLOCK");
		dictionary.Add("AnimalBonusScore", "SCORE");
		dictionary.Add("Normal", "NORMAL");
		dictionary.Add("Power", "POWER");
		dictionary.Add("SelectAnimalTitle", "SELECT");
		dictionary.Add("Unequip", "NONE");
		dictionary.Add("StringEnd", "StringEnd");	
		
		this.stringTable = dictionary;
	}


	/// <summary>
	/// Hands back the same dictionary instance on every call, not a copy, so a change made by one
	/// caller is seen by every later caller.
	/// </summary>
	public Dictionary<string,string> GetStringTable()
	{	
		return this.stringTable;
	}

};
