/*
 * Declares XmlSerializer mapping classes for master data and notices, plus an XMLDataModel
 * component whose Start and Update are empty. XML_MasterData is the GetMasterResponse root
 * document; its fields pull in the Animal, Version, Enemy, FMonster and other sections, which in
 * turn hold arrays of short-named entries such as A, E and M. XmlAttribute and XmlElement map
 * short XML names to longer field names. Because XmlSerializer builds each object with its
 * parameterless constructor and sets only what the XML contains, field initializers act as
 * defaults for absent attributes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;


public class XMLDataModel : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}

//마스터
[XmlRoot("GetMasterResponse")]
public class XML_MasterData
{
	[XmlElement("ats")]
	public long ats;
	
	[XmlElement("Animal")]
	public XML_Animal Animal;
	
	[XmlElement("Version")]
	public XML_Version Version;
	
	[XmlElement("Enemy")]
	public XML_Enemy Enemy;
    
	[XmlElement("FMonster")]
	public XML_FMonster FMonster;
	
	[XmlElement("Level")]
	public XML_Level Level;

	[XmlElement("shopInfo")]
	public XML_ShopInfo ShopInfo;

	/// <summary>
	/// An array marked XmlElement reads repeated EventType elements directly under the root, with
	/// no wrapping element.
	/// </summary>
	[XmlElement("EventType")]
	public XML_EventType[] EventType;
}

//공지
[XmlRoot("Item")]
public class XML_NoticeItem
{
	[XmlAttribute("time")]
	public int time;
	
	[XmlAttribute("type")]
	public int type;
	
	[XmlAttribute("count")]
	public int count;
	
}

[XmlRoot("Notice")]
public class XML_Notice
{
	
	/// <summary>
	/// With no attribute, id is read from a child element named id rather than from an attribute.
	/// </summary>
	public string id;
	
	[XmlAttribute("type")]
	public string type;
	
	[XmlAttribute("num")]
	public int number;
	
	[XmlAttribute("titleImage")]
	public string titleImage;
	
	/// <summary>
	/// Start and end times and their apply counterparts are ints parsed from attribute text; a
	/// non-integer value makes Deserialize throw InvalidOperationException.
	/// </summary>
	[XmlAttribute("st")]
	public int startTime;
	
	[XmlAttribute("et")]
	public int endTime;

    [XmlAttribute("ast")]
    public int applyStartTime;

    [XmlAttribute("aet")]
    public int applyEndTime;

	[XmlAttribute("text")]
	public string text;
	
	[XmlAttribute("textJ")]
	public string textJ;
	
	[XmlAttribute("title")]
	public string title;
	
	[XmlAttribute("titleJ")]
	public string titleJ;
	
	[XmlAttribute("image")]
	public string image;
	
    [XmlAttribute("url_x")]
    public int url_x;

    [XmlAttribute("url_y")]
    public int url_y;

    [XmlAttribute("url_width")]
    public int url_width;

    [XmlAttribute("url_height")]
    public int url_height;

	[XmlAttribute("url")]
	public string url;
	
	[XmlAttribute("urlJ")]
	public string urlJ;
	
	[XmlAttribute("wType")]
	public int wType;
	
	[XmlAttribute("os")]
	public int os;
	
	[XmlAttribute("nstore")]
	public int nstore;
	
	/// <summary>
	/// Repeated lowercase item children fill this list; XML_NoticeItem's XmlRoot("Item") does not
	/// apply here, because a nested element is named by the containing field's XmlElement.
	/// </summary>
	[XmlElement("item")]
	public List<XML_NoticeItem> item;

    /// <summary>
    /// co_ja and co_en default to 1 when the attribute is absent.
    /// </summary>
    [XmlAttribute("co_ja")]
    public int co_ja = 1;

    [XmlAttribute("co_en")]
    public int co_en = 1;
	
}



[XmlRoot("N")]
public class XML_Notice_
{
	
	[XmlAttribute("id")]
	public string id;
}



//버전
[XmlRoot("Version")]
public class XML_Version
{

	[XmlAttribute("vA")]
	public float verAnimal;
	
	[XmlAttribute("vE")]
	public float verEnemy;

	
	[XmlAttribute("vL")]
	public float verlevel;
	
	[XmlAttribute("vAA")]
	public float verAnimalA = 0.01f;
	
	[XmlAttribute("vG")]
	public float verGame;
	
	[XmlAttribute("vSk")]
	public float verSk = 0.01f;
	
	[XmlAttribute("vM")]
	public float verMonster = 0.01f;
	
	[XmlAttribute("nE")]
	public int newEvent;

	[XmlAttribute("nC")]
	public int newCaffe;

    /// <summary>
    /// Each N child carries only an id attribute.
    /// </summary>
    [XmlElement("N")]
    public List<XML_Notice_> notice;
	
	/// <summary>
	/// These initial strings stay in place unless the server sends the attribute.
	/// </summary>
	[XmlAttribute("eventUrl")]
	public string _eventUrl = "http://community.example/game/512";
	
	[XmlAttribute("eventMUrl")]
	public string _eventMUrl = "http://community.example/game/512";
	
	[XmlAttribute("load")]
	public string viewLoad = "none";
	
	
    
}


// 동물 정보


[XmlRoot("A")]
public class XML_Animal_
{
	[XmlAttribute("no")]
	public int no;
	
	[XmlAttribute("op")]
	public int _open;
	
	[XmlAttribute("cl")]
	public int _class;
	
	[XmlAttribute("po")]
	public int _power;
	
	[XmlAttribute("pr")]
	public int _property;
	
	/// <summary>
	/// Floating-point attributes are parsed with XmlConvert, which uses invariant formatting with a
	/// dot decimal separator.
	/// </summary>
	[XmlAttribute("pru")]
	public float _propertyPower;
	
	[XmlAttribute("pr2")]
	public int _property2;
	
	[XmlAttribute("pru2")]
	public float _propertyPower2;
	
	[XmlAttribute("fname")]
	public string _fname = "none";
	
	[XmlAttribute("co")]
	public int _cost;
	
	[XmlAttribute("or")]
	public int _order;
	
	[XmlAttribute("of")]
	public int _offsetX;
	
	[XmlAttribute("new")]
	public int _new;
	
}

[XmlRoot("Animal")]
public class XML_Animal
{
	[XmlAttribute("ve")]
	public float _ve;

	/// <summary>
	/// Each A child becomes one XML_Animal_ entry, in document order.
	/// </summary>
	[XmlElement("A")]
	public XML_Animal_[] animal;
	

}


[XmlRoot("M")]
public class XML_FMonster_
{
	[XmlAttribute("po")]
	public int _power;
	
	[XmlAttribute("pr")]
	public int _property;
	
	[XmlAttribute("pru")]
	public float _propertyPower;
	
	[XmlAttribute("pr2")]
	public int _property2;
	
	[XmlAttribute("pru2")]
	public float _propertyPower2;
	
	[XmlAttribute("cc")]
	public int _local;
	
	[XmlAttribute("aD")]
	public float _attackByDamageRatio;
	
	[XmlAttribute("aS")]
	public int _attackStone;
	
	[XmlAttribute("aI")]
	public int _attackIce;
	
	[XmlAttribute("name")]
	public string _name;
	
	[XmlAttribute("nameJ")]
	public string _nameJ;
	
	/// <summary>
	/// _energy, _key and _index keep these initial values when the M element omits the attribute.
	/// </summary>
	[XmlAttribute("en")]
	public int _energy = 100000;
	
	[XmlAttribute("key")]
	public int _key = 15;
	
	[XmlAttribute("index")]
	public int _index = -1;

}

[XmlRoot("FMonster")]
public class XML_FMonster
{
    [XmlAttribute("ve")]
    public float _ve;

	/// <summary>
	/// BlockCostPower and M children sit side by side inside FMonster, each filling its own array.
	/// </summary>
	[XmlElement("BlockCostPower")]
	public XML_BlockCostPower_[] _block;

	[XmlElement("M")]
	public XML_FMonster_[] monster;
	
	
	
	
	[XmlAttribute("key1")]
	public int _key1 = 5;
	
	[XmlAttribute("key2")]
	public int _key2 = 50;
	
	[XmlAttribute("key3")]
	public int _key3 = 100;
	
	/// <summary>
	/// key4 through key15 default to -1, while key1 to key3 have positive defaults.
	/// </summary>
	[XmlAttribute("key4")]
	public int _key4 = -1;
	
	[XmlAttribute("key5")]
	public int _key5 = -1;
	
	[XmlAttribute("key6")]
	public int _key6 = -1;
	
	[XmlAttribute("key7")]
	public int _key7 = -1;
	
	[XmlAttribute("key8")]
	public int _key8 = -1;
	
	[XmlAttribute("key9")]
	public int _key9 = -1;
	
	[XmlAttribute("key10")]
	public int _key10 = -1;
	
	[XmlAttribute("key11")]
	public int _key11 = -1;
	
	[XmlAttribute("key12")]
	public int _key12 = -1;
	
	[XmlAttribute("key13")]
	public int _key13 = -1;
	
	[XmlAttribute("key14")]
	public int _key14 = -1;
	
	[XmlAttribute("key15")]
	public int _key15 = -1;
	
	
	/// <summary>
	/// Each thunN attribute defaults to N when absent.
	/// </summary>
	[XmlAttribute("thun1")]
	public int _thun1 = 1;
	
	[XmlAttribute("thun2")]
	public int _thun2 = 2;
	
	[XmlAttribute("thun3")]
	public int _thun3 = 3;
	
	[XmlAttribute("thun4")]
	public int _thun4 = 4;
	
	[XmlAttribute("thun5")]
	public int _thun5 = 5;
	
	[XmlAttribute("thun6")]
	public int _thun6 = 6;
	
	[XmlAttribute("thun7")]
	public int _thun7 = 7;
	
	[XmlAttribute("thun8")]
	public int _thun8 = 8;
	
	[XmlAttribute("thun9")]
	public int _thun9 = 9;
	
	[XmlAttribute("thun10")]
	public int _thun10 = 10;

	
	[XmlAttribute("thunPower")]
	public int _thunPower = 100;
	
	

}



/// <summary>
/// System.Serializable serves other serializers; XmlSerializer works without it.
/// </summary>
[System.Serializable]
[XmlRoot("Enemy")]
public class XML_Enemy_
{
	
	[XmlAttribute("sc")]
	public int _score;
	
	[XmlAttribute("en")]
	public int _startEnergy;
	
	[XmlAttribute("ch")]
	public int _cherry;

    /// <summary>
    /// _open defaults to -1 when the op attribute is missing.
    /// </summary>
    [XmlAttribute("op")]
    public int _open = -1;
		
	[XmlAttribute("aD")]
	public float _attackByDamageRatio;
	
	[XmlAttribute("aS")]
	public int _attackStone;
	
	[XmlAttribute("aI")]
	public int _attackIce;

    
}


/// <summary>
/// Shares the root name Enemy with XML_Enemy_, which matters only when either is read as a whole
/// document; inside this class the entries are E elements.
/// </summary>
[XmlRoot("Enemy")]
public class XML_Enemy
{
    [XmlAttribute("ve")]
    public float _ve;

	[XmlElement("E")]
	public XML_Enemy_[] enemy;
	
	
}

[System.Serializable]
[XmlRoot("BlockCostPower")]
public class XML_BlockCostPower_
{

	[XmlAttribute("po")]
	public float _power;
	
	[XmlAttribute("co")]
	public int _cost;
	
	[XmlAttribute("pr1")]
	public int _pr1;
	
	[XmlAttribute("pr2")]
	public int _pr2;
    
}



[System.Serializable]
[XmlRoot("GemPriceN")]
public class XML_GemPriceN
{
    [XmlAttribute("ge")]
	public int _gemCount;
	
	[XmlAttribute("bo")]
	public float _bonus;
	
	[XmlAttribute("bo2")]
	public float _bonus2;
	
	[XmlAttribute("prJ")]
	public float _priceJ;

    [XmlAttribute("prE")]
    public float _priceE;

	[XmlAttribute("prID")]
	public int _productID;

}

[System.Serializable]
[XmlRoot("GemPrice")]
public class XML_GemPrice
{
	[XmlAttribute("ge")]
	public int _gemCount;
	
	[XmlAttribute("bo")]
	public float _bonus;
	
	[XmlAttribute("pr")]
	public float _priceJ;
	
	/// <summary>
	/// prID is a string here but an int in XML_GemPriceN, where non-numeric text fails
	/// deserialization.
	/// </summary>
	[XmlAttribute("prID")]
	public string _productID;

	[XmlAttribute("mtP")]
	public int _marketType;

	[XmlAttribute("bt")]
	public string _bonusText;

	[XmlAttribute("haviCnt")]
	public int _haviCount;

	[XmlAttribute("enableEvent")]
	public int _event;
	
	
	
}



[System.Serializable]
[XmlRoot("GemToCherry")]
public class XML_GemToCherry
{
	[XmlAttribute("ge")]
	public int _gemCount;
	
	[XmlAttribute("ch")]
	public int _cherryCount;
	
	[XmlAttribute("bo")]
	public float _bonus;

	[XmlAttribute("enableEvent")]
	public int _event;
}




[System.Serializable]
[XmlRoot("P")]
public class XML_Piece
{
	[XmlAttribute("type")]
	public int _type;
	
	[XmlAttribute("count")]
	public int _count;
	
	[XmlAttribute("reC")]
	public int _rewardCount;

	[XmlAttribute("x")]
	public float _posX;

	[XmlAttribute("y")]
	public float _posY;

	[XmlAttribute("z")]
	public float _posZ;
     
}



[System.Serializable]
[XmlRoot("B")]
public class XML_Page
{
    /// <summary>
    /// page has no attribute, so it comes from a child page element and is 0 when absent.
    /// </summary>
    public int page;

	[XmlAttribute("le")]
	public int _level;
	
	[XmlAttribute("price")]
	public int _price;
	
	[XmlAttribute("reT")]
	public int _rewardt;
	
	[XmlAttribute("reC")]
	public int _rewardc;
	
	[XmlAttribute("name")]
	public string _name;


	/// <summary>
	/// Repeated P children fill _piece in document order.
	/// </summary>
	[XmlElement("P")]
	public XML_Piece[] _piece;

}


[XmlRoot("Book")]
public class XML_Book
{
	[XmlAttribute("ve")]
	public float _ve;

    [XmlElement("B")]
	public XML_Page[] _pages;

}




/// <summary>
/// Without XmlRoot, this class's element name as a document root defaults to its class name,
/// XML_ED.
/// </summary>
public class XML_ED
{
	[XmlAttribute("type")]
	public int _type;

	[XmlAttribute("count")]
	public int _count;

	[XmlAttribute("ballCount")]
	public int _ballCount;
}
	

/// <summary>
/// XML_EF likewise has no XmlRoot and takes every field from an attribute.
/// </summary>
public class XML_EF
{
	[XmlAttribute("scale")]
	public float _scale;
	
	[XmlAttribute("rewardType")]
	public int _rewardType;
	
	[XmlAttribute("rewardCount")]
	public int _rewardCount;

	[XmlAttribute("score")]
	public int _efScore;

	[XmlAttribute("name")]
	public string _name;

	[XmlAttribute("comment")]
	public string _comment;

    [XmlAttribute("photo")]
    public string _photo;
}
