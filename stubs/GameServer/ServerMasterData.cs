// Stand-in for the game server's master data (play/getMaster): built with the client's own XML_*
// types. Every value not set here keeps the default the client's XML type declares.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public static class ServerMasterData
{
	public static readonly XML_MasterData Data = Build();

	// The animal table, in BlockType order: the normal animals 101..160, the specials 161..166 and the
	// event animals 300..303. Global._animalLevelData must list the same types in the same order.
	public static BlockType[] AnimalTypes()
	{
		List<BlockType> list = new List<BlockType>();
		foreach (BlockType t in Enum.GetValues(typeof(BlockType)))
		{
			int n = (int)t;
			if ((n > (int)BlockType.eAnimalStart && n <= (int)BlockType.blockWC) || (n >= (int)BlockType.blockEventRabbit1 && n <= (int)BlockType.blockEventCatboni))
				list.Add(t);
		}
		return list.ToArray();
	}

	static XML_MasterData Build()
	{
		XML_MasterData m = new XML_MasterData();
		m.ats = ServerState.Now();

		m.Version = new XML_Version();
		m.Version.verGame = 0.01f;
		m.Version.notice = new List<XML_Notice_> { new XML_Notice_ { id = "none" } };

		BlockType[] types = AnimalTypes();
		m.Animal = new XML_Animal();
		m.Animal.animal = new XML_Animal_[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			int no = (int)types[i];
			bool normal = no <= (int)BlockType.blockTiger3;
			XML_Animal_ a = new XML_Animal_();
			a.no = no;
			a._fname = types[i].ToString();
			a._open = normal ? 1 : 0;
			a._class = normal ? (no - 101) % 3 + 1 : 4;
			a._power = 100 + 10 * i;
			a._cost = a._class * 10;
			a._order = i + 1;	// the order lists strongest first (AnimalInfoComparer)
			m.Animal.animal[i] = a;
		}

		m.Enemy = new XML_Enemy();
		m.Enemy.enemy = new XML_Enemy_[30];
		for (int i = 0; i < m.Enemy.enemy.Length; i++)
		{
			XML_Enemy_ e = new XML_Enemy_();
			e._score = 1000 * (i + 1);
			e._startEnergy = 2000 * (i + 1);
			e._cherry = 10 * (i + 1);
			e._open = 1;
			e._attackByDamageRatio = 0.1f;
			m.Enemy.enemy[i] = e;
		}

		m.FMonster = new XML_FMonster();
		m.FMonster.monster = new XML_FMonster_[3];
		for (int i = 0; i < m.FMonster.monster.Length; i++)
		{
			XML_FMonster_ f = new XML_FMonster_();
			f._power = 100 * (i + 1);
			f._name = "Monster" + (i + 1);
			f._nameJ = f._name;
			f._index = i;
			f._key = 0;	// no key asked: the login gives the client no key count (BossMonsterItem.BtnStart)
			m.FMonster.monster[i] = f;
		}
		m.FMonster._block = new XML_BlockCostPower_[11];
		for (int i = 0; i < m.FMonster._block.Length; i++)
			m.FMonster._block[i] = new XML_BlockCostPower_ { _power = 10 + 5 * i, _cost = 5 * (i + 1), _pr1 = 0, _pr2 = 0 };

		XML_Level level = new XML_Level();
		level._block = new XML_BlockCostPower_[level._maxBlockLevel + 6];
		for (int i = 0; i < level._block.Length; i++)
		{
			int cost = 500 * (i + 1);
			level._block[i] = new XML_BlockCostPower_ { _power = 10 + 2 * i, _cost = cost, _pr1 = cost * 9 / 2, _pr2 = 5 * (i + 1) };
		}
		level._gemPrice = new XML_GemPrice[5];
		int[] gems = { 10, 30, 60, 120, 300 };
		for (int i = 0; i < gems.Length; i++)
			level._gemPrice[i] = new XML_GemPrice { _gemCount = gems[i], _bonus = 0, _priceJ = gems[i] / 10 * 6, _productID = "gem" + gems[i], _marketType = 5, _bonusText = string.Empty };
		// the cherry shop's six offers (PopupCherryShop.BtnBuy1..6)
		level._gemToCherry = new XML_GemToCherry[6];
		int[] gemToCherry = { 10, 30, 60, 120, 200, 300 };
		for (int i = 0; i < gemToCherry.Length; i++)
			level._gemToCherry[i] = new XML_GemToCherry { _gemCount = gemToCherry[i], _cherryCount = gemToCherry[i] * 1000, _bonus = 0 };
		level._GemGiftRequest = 1;	// friends can be asked for gems
		m.Level = level;

		m.ShopInfo = new XML_ShopInfo();
		m.ShopInfo.package = new XML_Package[0];
		m.ShopInfo.retention = new XML_Retention[0];

		m.EventType = new XML_EventType[0];
		return m;
	}

	// kind: MasterDataType numbers joined by "|"; 0 is everything.
	public static string Xml(string kind)
	{
		XML_MasterData all = Data;
		XML_MasterData m = new XML_MasterData();
		m.ats = all.ats;
		foreach (string k in (kind ?? "0").Split('|'))
		{
			int n;
			int.TryParse(k, out n);
			if (n == 0 || n == (int)MasterDataType.Animal) m.Animal = all.Animal;
			if (n == 0 || n == (int)MasterDataType.Version) m.Version = all.Version;
			if (n == 0 || n == (int)MasterDataType.Enemy) m.Enemy = all.Enemy;
			if (n == 0 || n == (int)MasterDataType.FMonster) m.FMonster = all.FMonster;
			if (n == 0 || n == (int)MasterDataType.Level) m.Level = all.Level;
			if (n == 0 || n == (int)MasterDataType.ShopInfo) m.ShopInfo = all.ShopInfo;
			if (n == 0 || n == (int)MasterDataType.EventType) m.EventType = all.EventType;
		}
		XmlSerializer serializer = new XmlSerializer(typeof(XML_MasterData));
		XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
		ns.Add(string.Empty, string.Empty);
		StringWriter text = new StringWriter();
		using (XmlWriter w = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
			serializer.Serialize(w, m, ns);
		return text.ToString();
	}

	public static XML_Level Level { get { return Data.Level; } }

	public static XML_Animal_ AnimalData(int ano)
	{
		return Array.Find(Data.Animal.animal, a => a.no == ano);
	}
}
