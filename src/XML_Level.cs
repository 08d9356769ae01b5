/*
 * Maps XML documents onto plain classes for XmlSerializer. XML_Level reads the Level root: its
 * attributes are tuning numbers, and its child element arrays hold block, gem and EF entries.
 * XmlSerializer builds objects with the default constructor, so any attribute missing from the
 * document keeps its field initializer. XML_ShopInfo holds package and retention lists; each lists
 * XML_Item entries, and each item carries XML_Reward entries. XML_EventType is a separate
 * type/value pair.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using Ionic.Zip;




/// <summary>
/// COMBO + RAINBOW : _comboScore
/// PANG : _pangScore
/// ITEM -> SPIN : _randomItemCost
/// ITEM -> BONUS : _bonusItemCost(normal)
/// BONUS -> ITEM(premium) : _bonusItemPremiumCost
/// BOSS -> BONUS : _bossBonusScore
/// BLOCK -> ATTACK : _blockAttackScore
/// USEREX : _userEx - (2,3,30)
/// </summary>



[XmlRoot("Level")]
public class XML_Level
{
	/// <summary>
	/// Fields without initializers, like this one, read as 0 when the attribute is absent.
	/// </summary>
	[XmlAttribute("ve")]
	public float _ve;
	
	[XmlAttribute("eventCoupon")]
	public int _eventCoupon;

	[XmlAttribute("eventFirstBuy")]
	public int _eventFirstBuy;

	/// <summary>
	/// XmlElement on an array means the entries appear as repeated BlockCostPower children directly
	/// under Level, with no wrapping element.
	/// </summary>
	[XmlElement("BlockCostPower")]
	public XML_BlockCostPower_[] _block;

	[XmlAttribute("AllMessageOldEnable")]
	public int _allMessageOldEnable;
	
	[XmlElement("GemPrice")]
	public XML_GemPrice[] _gemPrice;

	[XmlElement("GemToCherryN")]
	public XML_GemToCherry[] _gemToCherry;

	[XmlElement("GemPriceN")]
	public XML_GemPriceN[] _gemPriceN;

	[XmlElement("EF")]
	public XML_EF[] _efContents;


	[XmlAttribute("change_pass")]
	public int _change_pass;

	[XmlAttribute("fpEventBear")]
	public int _fpEventBear;

	[XmlAttribute("reviewEvent")]
	public int reviewEvent;
	

	[XmlAttribute("pushRanking")]
	public int _pushRanking;

	[XmlAttribute("gemGift")]
	public int _GemGift;

	[XmlAttribute("gemGiftRequest")]
	public int _GemGiftRequest;



	[XmlAttribute("blockSaleS")]
	public int _blockSaleS;

	[XmlAttribute("blockSaleE")]
	public int _blockSaleE;



	[XmlAttribute("myBestScore")]
	public int _myBestScore;
	[XmlAttribute("bossRdCherryMin")]
	public int _bossRdCherryMin;




	[XmlAttribute("leagueState")]
	public int _leagueState;

	[XmlAttribute("ed")]
	public int _ed;
	
	
	
	[XmlAttribute("pangFirstDelay")]
	public float _pangFirstDelay = 0.2f;
	[XmlAttribute("pangLeftDelay")]
	public float _pangLeftDelay = 0.05f;
	[XmlAttribute("comboScore")]
	public float _comboScore = 0.1f;
	[XmlAttribute("rainbowMakeScore")]
	public int _rainbowMakeScore = 30;
	[XmlAttribute("rainbowMakeAddScore")]
	public int _rainbowMakeAddScore = 60;
	[XmlAttribute("pangScore")]
	public int _pangScore = 15;
	[XmlAttribute("randomItemCost")]
	public int _randomItemCost = 5;
	[XmlAttribute("bonusItemCost")]
	public int _bonusItemCost = 7;
	[XmlAttribute("bonusItemPremiumCost")]
	public int _bonusItemPremiumCost = 10;
	[XmlAttribute("bossBonusScore")]
	public float _bossBonusScore = 0.01f;
	[XmlAttribute("blockAttackScore")]
	public float _blockAttackScore = 15f;
	[XmlAttribute("userEx1")]
	public float _userEx1 = 2f;
	[XmlAttribute("userEx2")]
	public float _userEx2 = 3f;
	[XmlAttribute("userEx3")]
	public float _userEx3 = 30f;
	[XmlAttribute("userEx2Low")]
	public float _userEx2Low = 2f;
	[XmlAttribute("userEx3Low")]
	public float _userEx3Low = 30f;
	[XmlAttribute("bunusScore1")]
	public float _bunusScore1 = 0.001f;
	[XmlAttribute("bunusScore2")]
	public float _bunusScore2 = 0.005f;
	[XmlAttribute("spinItemCountFree")]
	public int _spinItem_playCountFree = 20;
	[XmlAttribute("powerUpCost_DRainbow")]
	public int _powerUpCost_Rainbow = 1200;
	[XmlAttribute("powerUpCost_Time")]
	public int _powerUpCost_Time = 1200;
	[XmlAttribute("powerUpCost_SkipBlock")]
	public int _powerUpCost_SkipBlock = 1500;
	[XmlAttribute("powerUpCost_Bomb")]
	public int _powerUpCost_Bomb = 2000;
	[XmlAttribute("powerUpCost_FP")]
	public int _powerUpCost_FP = 20;
	[XmlAttribute("powerUpCost_AllSelect")]
	public int _powerUpCost_AllSelect = 5000;

	[XmlAttribute("missionScoreMin")]
	public int mission_BestScoreScaleMin = 4;
	[XmlAttribute("missionScoreMax")]
	public int mission_BestScoreScaleMax = 7;
	[XmlAttribute("missionBossAllMin")]
	public int mission_BossAllMin = 3;
	[XmlAttribute("missionBossAllMax")]
	public int mission_BossAllMax = 6;
	[XmlAttribute("missionBossTargetMin")]
	public int mission_BossTargetMin = 5;
	[XmlAttribute("missionBossTargetMax")]
	public int mission_BossTargetMax = 10;

	[XmlAttribute("makeBigCherry")]
	public int makeBigCherry = 10;
	[XmlAttribute("makeBigCherryBS")]
	public int makeBigCherryBS = 5;



	[XmlAttribute("animalAttackScore")]
	public float _animalAttackScore = 25f;
	[XmlAttribute("bombDelta")]
	public float _bombDelta = 0.1f;
	[XmlAttribute("cherryCount")]
	public int _cherryCount = 1;
	[XmlAttribute("blueberryCount")]
	public int _blueberryCount = 10;
	[XmlAttribute("blockMoveMin")]
	public float _blockMoveMin = 0.2f;
	[XmlAttribute("blockMoveMax")]
	public float _blockMoveMax = 0.2f;
	[XmlAttribute("blockMoveMu")]
	public float _blockMoveMu = 0.15f;
	[XmlAttribute("gameEndItemShowPercentage")]
	public float _gameEndItemShowPercentage = 0.7f;
	[XmlAttribute("stoneDamage")]
	public int _stoneDamage = 300;
	[XmlAttribute("stoneScore")]
	public int _stoneScore = 3000;
	[XmlAttribute("iceScore")]
	public int _iceScore = 2000;
	[XmlAttribute("starModeLen")]
	public float _starModeLen = 8f;
	[XmlAttribute("starModePower")]
	public float _starModePower = 0.8f;
	[XmlAttribute("randomItemPro")]
	public int _randomItemPro = 5;
	[XmlAttribute("bonusItemPro")]
	public int _bonusItemPro = 1;
	/// <summary>
	/// The default is 20 * 60 = 1200.
	/// </summary>
	[XmlAttribute("focusReboot")]
	public int _focusReboot = 20 * 60;
	[XmlAttribute("maxBlockLevel")]
	public int _maxBlockLevel = 30;
	[XmlAttribute("animalPowerUp")]
	public float _animalPowerUp = 0.2f;
	[XmlAttribute("summonsPrice")]
	public int _summonsPrice = 6000;
	[XmlAttribute("summonsPriceCon")]
	public int _summonsPriceCon = 5000;
	[XmlAttribute("summonsPriceP")]
	public int _summonsPriceP = 100;
	[XmlAttribute("summonsPricePCon")]
	public int _summonsPricePCon = 88;
	[XmlAttribute("summonsPriceTen")]
	public int _summonsPriceTen = 500;
	[XmlAttribute("summonsPriceTenCon")]
	public int _summonsPriceTenCon = 438;
	[XmlAttribute("fpRetry")]
	public int _fpRetry = 3;
	[XmlAttribute("maxLevel")]
	public int _maxLevel = 40;
	[XmlAttribute("RCEnable")]
	public int _rankCommendEnable = 1;
	[XmlAttribute("RankResetHour")]
	public int _rankResetHour = 5;


	
	[XmlAttribute("SlotPrice1")]
	public int _slotPrice1 = 30;
	[XmlAttribute("SlotPrice2")]
	public int _slotPrice2 = 45;
	[XmlAttribute("SlotPrice3")]
	public int _slotPrice3 = 70;
	[XmlAttribute("luckLevelBlockMakeMin")]
	public int _luckLevelBlockMakeMin = 3;
	[XmlAttribute("luckLevelBlockMakeMax")]
	public int _luckLevelBlockMakeMax = 7;
	/// <summary>
	/// The default is negative, so this range starts below zero unless the document overrides it.
	/// </summary>
	[XmlAttribute("luckBlockMakeMin")]
	public int _luckBlockMakeMin = -1;
	[XmlAttribute("luckBlockMakeMax")]
	public int _luckBlockMakeMax = 7;
	[XmlAttribute("luckBlockScore")]
	public int _luckBlockScore = 15000;
	[XmlAttribute("makeSuperBomb")]
	public int _makeSuperBomb = 1;
	[XmlAttribute("cloverReloadDelta")]
	public int cloverReloadDelta = 480;
	[XmlAttribute("specialGem")]
	public int _specialGem = 50;
	[XmlAttribute("showOffFp")]
	public int _showOffFp = 10;
	[XmlAttribute("pushRankingNight")]
	public int _pushRankingNight = 1;
	[XmlAttribute("synthesisP")]
	public int _synthesisP = 20;
	[XmlAttribute("synthesisG")]
	public int _synthesisG = 30;
	[XmlAttribute("synthesisS")]
	public int _synthesisS = 40;
	[XmlAttribute("synthesisPCost")]
	public int _synthesisP_Cost = 20;
	[XmlAttribute("synthesisGCost")]
	public int _synthesisG_Cost = 10000;
	[XmlAttribute("synthesisSCost")]
	public int _synthesisS_Cost = 3000;
	[XmlAttribute("recommendGemMy")]
	public int _recommendGemMy = 5;
	[XmlAttribute("recommendGemFriend")]
	public int _recommendGemFriend = 10;
	[XmlAttribute("blockSale")]
	public float _blockSale = 1.0f;
	/// <summary>
	/// A missing attribute leaves this as an empty string rather than null.
	/// </summary>
	[XmlAttribute("likeAddress")]
	public string _likeAddress = string.Empty;

	

	// 체리뽑기
	[XmlAttribute("cherrySpinCost")]
	public int _cherrySpinCost = 25;
	// 아이템뽑기
	[XmlAttribute("spinItemCost")]
	public int _spinItemCost = 5;



	[XmlAttribute("vsBossSuppJewel")]
	public int _vsBossSuppJewel = 7;
	[XmlAttribute("vsBossSuppCherry")]
	public int _vsBossSuppCherry = 3000;
	[XmlAttribute("bossRdCherryMax")]
	public int _bossRdCherryMax = 1000;
	[XmlAttribute("klUrl")]
	public string _klUrl = "http://studio.example";
	[XmlAttribute("leagueInfoUrl")]
	public string _leagueInfoUrl = "http://studio.example";
	[XmlAttribute("gemToClover")]
	public int _gemToClover = 12;
	[XmlAttribute("gemToClover1Day")]
	public int _gemToClover1Day = 34;
}


/// <summary>
/// Root for shop data; package and retention entries are repeated child elements, not wrapped
/// lists.
/// </summary>
[XmlRoot("shopInfo")]
public class XML_ShopInfo
{
	[XmlElement("package")]
	public XML_Package[] package;
	[XmlElement("retention")]
	public XML_Retention[] retention;
}

/// <summary>
/// XmlRoot only applies when this type is deserialized as a document root; as a child, the
/// XmlElement name on the parent field decides.
/// </summary>
[XmlRoot("retention")]
public class XML_Retention
{
	[XmlAttribute("isActive")]
	public int isActive;
	[XmlElement("item")]
	public XML_Item[] item;
}

[XmlRoot("package")]
public class XML_Package
{
	[XmlAttribute("name")]
	public string name;
	[XmlAttribute("isActive")]
	public int isActive;
	[XmlElement("item")]
	public XML_Item[] item;
}

[XmlRoot("item")]
public class XML_Item
{
	[XmlAttribute("name")]
	public string name;
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("isActive")]
	public int isActive;
	[XmlAttribute("enableEvent")]
	public int enableEvent;
	/// <summary>
	/// Unlike name and id, price and the fields after it are child elements, not attributes.
	/// </summary>
	[XmlElement("price")]
	public float price;
	[XmlElement("marketType")]
	public int marketType;
	/// <summary>
	/// Each reward is a repeated reward child of the item.
	/// </summary>
	[XmlElement("reward")]
	public XML_Reward[] reward;
	[XmlElement("desc")]
	public string desc;
	[XmlElement("image")]
	public string image;
	[XmlElement("prob")]
	public float prob;

}


[XmlRoot("reward")]
public class XML_Reward
{
	/// <summary>
	/// An int attribute or element with non-numeric text makes Deserialize throw an
	/// InvalidOperationException.
	/// </summary>
	[XmlElement("type")]
	public int type;
	[XmlElement("count")]
	public int count;
	[XmlElement("extra")]
	public int extra;
	[XmlElement("message")]
	public string message;
	[XmlElement("msgType")]
	public int msgType;
}


/// <summary>
/// A standalone root with two child elements: an int type code and a float value.
/// </summary>
[XmlRoot("eventType")]
public class XML_EventType
{
	[XmlElement("etype")]
	public int etype;
	[XmlElement("evalue")]
	public float evalue;
}
