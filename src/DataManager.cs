using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.IO;

using System;
using System.Text;
using System.Security.Cryptography;

using System.Runtime.InteropServices;

public class DataManager : MonoBehaviour {
	public static DataManager instance = null;
	public static DataLoadState state = DataLoadState.eNone;

	// master data loaded
	public bool isMasterDataReceived { get; set; }

	/****************************************************************
	 * User & Friends
	 *****************************************************************/
	private Dictionary<string /* sno */, UserProfile> _userMap = new Dictionary<string /* sno */, UserProfile>();
	private List<UserProfile> _socialFriendList = new List<UserProfile>();

	//kt friend
	private List<GameScoreInfo> _lastWeekScoreList = new List<GameScoreInfo>();

	// user info
	private UserProfile _userProfile;
	public UserProfile userProfile { get { return _userProfile; } set { _userProfile = value; } }

	// friends
	public List<UserProfile> gameFriendList {
		get {
			List<UserProfile> list = new List<UserProfile>();
			foreach (var user in _userMap.Values) {
				if (user.sno != userProfile.sno)
					list.Add(user);
			}
			return list;
		}
	}

	public List<UserProfile> socialFriendList { get { return _socialFriendList; } }

	// rank
	public List<GameScoreInfo> gameScoreList { get {
			List<GameScoreInfo> list = new List<GameScoreInfo>();
			foreach (var user in _userMap.Values) {
				list.Add(user.scoreInfo);
			}
			list.Sort(new GameScoreComparer());
			int prevRank = 1;
			foreach (var scoreInfo in list) {
				scoreInfo.grade = prevRank++;
			}

			return list;
		}
	}

	//last Week Friend
	public List<GameScoreInfo> lastWeekScoreList { get { return _lastWeekScoreList; } }

	// login
	private bool _isLogin;
	public bool isLogin { get { return _isLogin; } set { _isLogin = value; } }

	// dataLoadComplete
	private bool _dataManagerInfoLoadCompleted = false;
	public bool dataManagerInfoLoadCompleted {
		get { return _dataManagerInfoLoadCompleted; }
		set { _dataManagerInfoLoadCompleted = value; }
	}

	// auth key (After Login)
	private string _authKey = "tt";
	public string authKey { get { return _authKey; } set { _authKey = value; } }

	//Animal Data
	private List<Protocol_AnimalList_> _sAnimalData = null;
	public List<Protocol_AnimalList_> sAnimalData { get { return _sAnimalData; } set { _sAnimalData = value; } }
	//BossMonster Data
	private List<Protocol_BossMonsterList_> _sBossMonsterData = null;
	public List<Protocol_BossMonsterList_> sBossMonsterData { get { return _sBossMonsterData; } set { _sBossMonsterData = value; } }

	private int login_result;

	private PokopangProtocols.LoginResponse_Notice[] _notice;
	public PokopangProtocols.LoginResponse_Notice[] notice { get { return _notice; } set { _notice = value; } }

	public LoginType loginType = LoginType.UNDEFINED;

	const int QueryCountMax = 499;

	bool isMasterDataReloaded = false;

	GameObject reUIRootLoading;

	AnimalInfoComparer animalComparer = new AnimalInfoComparer();

	//clover send - cloverlist
	bool sendCloverInfo = false;

	//for Loading
	GameObject objLoading = null;
	int objLoadingCount = 0;

	//for Review
	public bool bPopupReview1 = false;
	public bool bPopupReview2 = false;

	bool time_result = false;

	[DllImport ("__Internal")]
	public static extern void SetGuestIdToKeychain(string guestId);

	[DllImport ("__Internal")]
	public static extern string GetGuestIdFromKeychain();

	void Awake() {
		if (instance != null) {
			DestroyImmediate(gameObject);
			return;
		}

		state = DataLoadState.eNone;

		instance = this;
		DontDestroyOnLoad(this);

		//UIRoot를 읽어두기
		reUIRootLoading = Resources.Load("Prefab/UIRootLoading") as GameObject;
	}

	IEnumerator Start() {
		//데이터 로드 시작

		MyDebugLogger.Log("Game Server = " + Global.gameServerAddress);
		MyDebugLogger.Log("Market Type = " + MarketType.UC);

		ViewLoad.IsWaitingStartButton = true;
		loginType = LoginType.GUEST;
		if (PlayerPrefs.HasKey("AUTO_LOGIN")) {
			ViewLoad.IsWaitingStartButton = false;
			loginType = LoginType.PLATFORM;
		}
		
		while (ViewLoad.IsWaitingStartButton)
			yield return null;

		Dictionary<string, object> dic = new Dictionary<string, object>();
		CommandManager.instance.AddCommand("auth/getTime.privilix", dic, GetTimeResponseDelegate, false, null, null);
		while (true) {
			if (time_result)
				break;
			StartCoroutine(Global.ComputeTimeout("GetTime"));
			yield return null;
		}
		StartCoroutine(Global.ComputeTimeout("GetTime", true));

		if (Application.loadedLevelName == "Load") {
			while (!ViewLoad.Instance.IsReady) {
				yield return null;
				StartCoroutine(Global.ComputeTimeout("Loading 'Load' scene"));
			}
		}

		MyDebugLogger.Log("LoginPlatform");
		state = DataLoadState.PlatformLogin;
		IEnumerator e = LoginPlatform();
		while (e.MoveNext()) {
			yield return e.Current;
		}
		MyDebugLogger.Log("LoginPlatform - end");

		MyDebugLogger.Log("LoadFriendInfo");
		state = DataLoadState.LoadFriendInfo;
		e = LoadFriendInfo();
		while (e.MoveNext()) {
			StartCoroutine(Global.ComputeTimeout("LoadFriendInfo"));
			yield return e.Current;
		}
		MyDebugLogger.Log("LoadFriendInfo - end");

		//Game Login
		MyDebugLogger.Log("LoginGameServer");
		state = DataLoadState.GameServerLogin;
		e = LoginGameServer();
		while (e.MoveNext()) {
			StartCoroutine(Global.ComputeTimeout("LoginGameServer"));
			yield return e.Current;
		}
		MyDebugLogger.Log("LoginGameServer - end");

		state = DataLoadState.eUpdataData;

		Dictionary<string, object> requestParam = new Dictionary<string, object>();
		requestParam.Add("kind", "0");

		CommandManager.instance.AddCommand("play/getMaster.privilix", requestParam, GetMasterResponseDelegate, true, null, null);
		while (true) {
			if (isMasterDataReceived)
				break;
			StartCoroutine(Global.ComputeTimeout("GetMaster"));
			yield return null;
		}

		// after get master
		WWW www = new WWW(Global.cdnAddress + "stringK");
		yield return www;
		if (www.error != null) {
			MyDebugLogger.LogWarning(www.url);
			MyDebugLogger.LogError(www.error);
			www.Dispose();
			
			CommandManager.instance.OpenPopupError(ErrorCode.LOAD_CDN_DATA_ERROR, null);
			
			while (true) {
				yield return null;
			}
		}
		MemoryStream stream = new MemoryStream(www.bytes);
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(StringArrayData));
		
		Global.instance._stringData = (StringArrayData)xmlSerializer.Deserialize(stream);
		
		yield return null;
		
		yield return null;
		
		_dataManagerInfoLoadCompleted = true;
		yield return null;
	}

	void OnDestroy() {
		if (objLoading != null)
			Destroy(objLoading);
	}

	Dictionary<string, object> MakeMasterDataRequestParam(MasterDataType[] typeList) {
		Dictionary<string, object> dic = new Dictionary<string, object>();
		int count = typeList.Length;
		string str = ((int)typeList[0]).ToString();
		for (int i = 1; i < count; i++) {
			str += "|" + ((int)typeList[i]).ToString();
		}
		dic.Add("kind", str);
		
		return dic;
	}
	public void ReloadMasterDataWithCallback(MasterDataType[] type, Action callback) {
		StartCoroutine(ReloadMasterData(type, callback));
	}
	public IEnumerator ReloadMasterData(MasterDataType[] typeList, Action callback = null) {
		if (typeList.Length <= 0)
			yield break;

		isMasterDataReloaded = false;
		
		Dictionary<string, object> getMasterRequest = MakeMasterDataRequestParam(typeList);
		CommandManager.instance.AddCommand("play/getMaster.privilix", getMasterRequest, ReloadMasterDataRequestResult, true, null, null);
		while (true) {
			if (isMasterDataReloaded)
				break;
			StartCoroutine(Global.ComputeTimeout("GetMasterReload"));
			yield return null;
		}
		Global.timeoutDic.Remove("GetMasterReload");

		if (callback != null)
			callback();

		MyDebugLogger.Log("DataManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name +
		                  " - master data reloaded : " + getMasterRequest["kind"]);
	}

	IEnumerator GetMasterResponseDelegate(int result, string response) {
		PlayerPrefs.SetString("master", response);
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(XML_MasterData));
		XML_MasterData masterData = (XML_MasterData)xmlSerializer.Deserialize(new StringReader(response));
		yield return StartCoroutine(UpdateMasterData(masterData));
		isMasterDataReceived = true;
		yield return null;
	}
	IEnumerator ReloadMasterDataRequestResult(int result, string response) {
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(XML_MasterData));
		XML_MasterData masterData = (XML_MasterData)xmlSerializer.Deserialize(new StringReader(response));
		yield return StartCoroutine(UpdateMasterData(masterData));
		isMasterDataReloaded = true;
		yield return null;
	}

	IEnumerator UpdateMasterData(XML_MasterData masterData) {
		if (masterData.Version != null)
			yield return StartCoroutine(UpdateVersionData(masterData.Version));
		if (masterData.Animal != null)
			yield return StartCoroutine(UpdateAnimalData(masterData.Animal));
		if (masterData.Enemy != null)
			yield return StartCoroutine(UpdateEnemyData(masterData.Enemy));
		if (masterData.FMonster != null)
			yield return StartCoroutine(UpdateMonsterData(masterData.FMonster));
		if (masterData.Level != null)
			yield return StartCoroutine(UpdateLevelData(masterData.Level));

		if (masterData.ShopInfo != null)
			UpdateShopInfoData(masterData.ShopInfo);

		if (masterData.EventType != null)
			UpdateEventTypeData(masterData.EventType);
	}

	public void UpdateMasterData(XML_Version version, XML_Animal animal, XML_Enemy enemy, XML_FMonster monster, XML_Level level, XML_ShopInfo shopInfo, XML_EventType[] eventType) {
		if (version != null)
			StartCoroutine(UpdateVersionData(version));
		if (animal != null)
			StartCoroutine(UpdateAnimalData(animal));
		if (enemy != null)
			StartCoroutine(UpdateEnemyData(enemy));
		if (monster != null)
			StartCoroutine(UpdateMonsterData(monster));
		if (level != null)
			StartCoroutine(UpdateLevelData(level));
		if (shopInfo != null)
			UpdateShopInfoData(shopInfo);
		if (eventType != null)
			Debug.LogError("DataManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - eventType");
	}

	IEnumerator UpdateVersionData(XML_Version version) {
		if (version.verGame > Global.instance.version)
		{
			CommandManager.instance.OpenPopupError(ErrorCode.LOAD_CDN_DATA_ERROR, null);
			
			while (true) {
				yield return null;
			}
		}

		Global._newEvent = version.newEvent;
		Global._newCaffe = version.newCaffe;
		PopupOption.eventUrl = version._eventUrl;
		PopupOption.eventMessageUrl = version._eventMUrl;

		//viewload load
		if (version.viewLoad != string.Empty && version.viewLoad != "none" && version.viewLoad != PlayerPrefs.GetString("_ViewLoad_", "none")) {
			int seccessCount = 0;
			string[] fileName = {"loadingBg", "loadingBoni", "loadingHavi", "happyBoni0", "happyBoni1", "scoreBoni0", "scoreBoni1", "loadingTitle"};
			for (int i=0; i<8; i++) {
				Texture2D image = null;
				string url = Global.cdnAddress + version.viewLoad + fileName[i] + ".png";
				WWW www = new WWW(url);
				yield return www;
				if (www.error == null && www.texture != null && www.text.Length > 0) {
					image = www.texture;
					SaveData(image.EncodeToPNG(), version.viewLoad + fileName[i] + ".png");
					seccessCount++;
				}
				if (www.error != null) {
					Debug.LogWarning("Failed to load url = " + url);
				}
				www.Dispose();
			}

			if (seccessCount == 8)
				PlayerPrefs.SetString("_ViewLoad_", version.viewLoad);
		}

		//notice 0527
		for (int i=0; i<version.notice.Count; i++) {
			if (version.notice[i].id == "notice0527_e") {
				version.notice.RemoveAt(i);
				break;
			}
		}
	}

	IEnumerator UpdateAnimalData(XML_Animal animal) {
		// check animal data validity
		Global.instance._animalLevelDataOrder.Clear();
		if (animal.animal.Length != Global.instance._animalLevelData.Length) {
			MyDebugLogger.LogError("animal.animal.Length = " + animal.animal.Length);
			MyDebugLogger.LogError("Global.instance._animalLevelData.Length = " + Global.instance._animalLevelData.Length);
			
			Debug.LogWarning("DataManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + 
			                 " - animal.animal.Length != Global.instance._animalLevelData.Length");

			CommandManager.instance.OpenPopupError(ErrorCode.MASTERDATA_ERROR, "INVALID MASTERDATA");

			while (true) {
				yield return null;
			}
		}

		int count = 0;
		foreach (var info in Global.instance._animalLevelData) {
			XML_Animal_ data = animal.animal[count];
			if (data._fname != info._type.ToString()) {
				MyDebugLogger.LogError("data._fname = " + data._fname);
				MyDebugLogger.LogError("info._type.ToString() = " + info._type.ToString());
				
				Debug.LogWarning("DataManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + 
				                 " - data._fname : " + data._fname);

				CommandManager.instance.OpenPopupError(ErrorCode.MASTERDATA_ERROR, "INVALID MASTERDATA");

				while (true) {
					yield return null;
				}
			}

			info.no = data.no;
			info.classInfo = data._class;
			info.power = data._power;
			info.propertyPower = (int)data._propertyPower;
			info.propertyCount = 5;
			info._property = (AnimalProperty)data._property;
			info.propertyPower2 = (int)data._propertyPower2;
			info._property2 = (AnimalProperty)data._property2;
			info.propertyCount2 = 5;
			info._order = data._order;
			info._orderHelpIndex = count;
			info._offsetX = data._offsetX;
			info.open = data._open == 0 ? false : true;
			info.isNew = data._new == 0 ? false : true;
			info._cost = data._cost;
			Global.instance._animalLevelDataOrder.Add(info);

			count++;
		}
		Global.instance._animalLevelDataOrder.Sort(animalComparer);

		yield return null;
	}
	
	IEnumerator UpdateEnemyData(XML_Enemy enemy) {
		int count = 0;
		if (enemy.enemy.Length < Global.instance._bossData.Count)
			Global.instance._bossData.RemoveRange(enemy.enemy.Length, Global.instance._bossData.Count - enemy.enemy.Length);
		foreach (var info in Global.instance._bossData) {
			if (enemy.enemy.Length > count) {
				XML_Enemy_ data = enemy.enemy[count];

				info.score = data._score;
				info.startEnergy = data._startEnergy;
				info.cherry = data._cherry;
				info.attackByDamageRatio = data._attackByDamageRatio;
				info.attackStone = data._attackStone;
				info.attackIce = data._attackIce;
				info.isOpen = data._open == 1 || data._open == -1;
			}
			count++;
		}

		RemoveUnusedEnemies();
		yield return null;
	}
	
	void RemoveUnusedEnemies() {
		List<BossData> removeList = new List<BossData>();
		foreach (var bossData in Global.instance._bossData) {
			if (!bossData.isOpen)
				removeList.Add(bossData);
		}

		foreach (var removeBossData in removeList) {
			Global.instance._bossData.Remove(removeBossData);
		}
	}

	IEnumerator UpdateMonsterData(XML_FMonster monster) {
		Global.instance._monsterData.Clear();
		for (int i = 0; i < monster.monster.Length; i++) {
			MonsterData mon = new MonsterData();
			mon.energy = monster.monster[i]._energy;
			mon.power = monster.monster[i]._power;
			mon.property = monster.monster[i]._property;
			mon.propertyPower = monster.monster[i]._propertyPower;
			mon.property2 = monster.monster[i]._property2;
			mon.propertyPower2 = monster.monster[i]._propertyPower2;
			mon._local = monster.monster[i]._local;
			mon.key = monster.monster[i]._key;
			mon.index = monster.monster[i]._index;
			mon._name = monster.monster[i]._name;
			mon.attackByDamageRatio = monster.monster[i]._attackByDamageRatio;
			mon.attackIce = monster.monster[i]._attackIce;
			mon.attackStone = monster.monster[i]._attackStone;

			Global.instance._monsterData.Add(mon);
		}

		Global.bossKeyMake[0] = monster._key1;
		Global.bossKeyMake[1] = monster._key2;
		Global.bossKeyMake[2] = monster._key3;
		Global.bossKeyMake[3] = monster._key4;
		Global.bossKeyMake[4] = monster._key5;
		Global.bossKeyMake[5] = monster._key6;
		Global.bossKeyMake[6] = monster._key7;
		Global.bossKeyMake[7] = monster._key8;
		Global.bossKeyMake[8] = monster._key9;
		Global.bossKeyMake[9] = monster._key10;
		Global.bossKeyMake[10] = monster._key11;
		Global.bossKeyMake[11] = monster._key12;
		Global.bossKeyMake[12] = monster._key13;
		Global.bossKeyMake[13] = monster._key14;
		Global.bossKeyMake[14] = monster._key15;

		Global.bossThunderMake[0] = monster._thun1;
		Global.bossThunderMake[1] = monster._thun2;
		Global.bossThunderMake[2] = monster._thun3;
		Global.bossThunderMake[3] = monster._thun4;
		Global.bossThunderMake[4] = monster._thun5;
		Global.bossThunderMake[5] = monster._thun6;
		Global.bossThunderMake[6] = monster._thun7;
		Global.bossThunderMake[7] = monster._thun8;
		Global.bossThunderMake[8] = monster._thun9;
		Global.bossThunderMake[9] = monster._thun10;

		Global.bossThunderPower = monster._thunPower;

		if (monster._block != null) {
			Global.instance._bossBlockAttack = new BlockAttackInfo[monster._block.Length];
			int count = 0;
			foreach (var blockData in monster._block) {
				Global.instance._bossBlockAttack[count] = new BlockAttackInfo();
				Global.instance._bossBlockAttack[count]._cost = blockData._cost;
				Global.instance._bossBlockAttack[count]._power = blockData._power;
				Global.instance._bossBlockAttack[count]._pr1 = blockData._pr1;
				Global.instance._bossBlockAttack[count]._pr2 = blockData._pr2;
				count++;
			}
		}

		yield return null;
	}

	IEnumerator UpdateLevelData(XML_Level level) {
		Global._comboScore = level._comboScore;
		Global.rainbowMakeScore = level._rainbowMakeScore;
		Global.rainbowMakeAddScore = level._rainbowMakeAddScore;
		Global.pangScore = level._pangScore;
		Global.randomItemCost = level._randomItemCost;
		Global.bonusItemCost = level._bonusItemCost;
		Global.bonusItemPremiumCost = level._bonusItemPremiumCost;
		Global.bossBonusScore = level._bossBonusScore;
		Global.blockAttackScore = level._blockAttackScore;
		Global.userEx1 = level._userEx1;
		Global.userEx2 = level._userEx2;
		Global.userEx3 = level._userEx3;
		Global.userEx2Low = level._userEx2Low;
		Global.userEx3Low = level._userEx3Low;
		Global.bunusScore1 = level._bunusScore1;
		Global.bunusScore2 = level._bunusScore2;

		Global._spinItem_playCountFree = level._spinItem_playCountFree;
		Global.hasGivenDailyFreeSpinItem = true;

		Global.powerUpCost_Rainbow_event = false;
		Global.powerUpCost_Time_event = false;
		Global.powerUpCost_SkipBlock_event = false;
		Global.powerUpCost_FP_event = false;
		Global.powerUpCost_SuperBomb_event = false;
		Global.powerUpCost_AllSelect_event = false;
		if (Global.powerUpCost_Rainbow_old > level._powerUpCost_Rainbow)
			Global.powerUpCost_Rainbow_event = true;
		if (Global.powerUpCost_Time_old > level._powerUpCost_Time)
			Global.powerUpCost_Time_event = true;
		if (Global.powerUpCost_SkipBlock_old > level._powerUpCost_SkipBlock)
			Global.powerUpCost_SkipBlock_event = true;
		if (Global.powerUpCost_SuperBomb_old > level._powerUpCost_Bomb)
			Global.powerUpCost_SuperBomb_event = true;
		if (Global.powerUpCost_FP_old > level._powerUpCost_FP)
			Global.powerUpCost_FP_event = true;
		if (Global.powerUpCost_AllSelect_old > level._powerUpCost_AllSelect)
			Global.powerUpCost_AllSelect_event = true;

		Global.powerUpCost_Rainbow = level._powerUpCost_Rainbow;
		Global.powerUpCost_Time = level._powerUpCost_Time;
		Global.powerUpCost_SkipBlock = level._powerUpCost_SkipBlock;
		Global.powerUpCost_SuperBomb = level._powerUpCost_Bomb;
		Global.powerUpCost_FP = level._powerUpCost_FP;
		Global.powerUpCost_AllSelect = level._powerUpCost_AllSelect;
		Global.gameEndItemShowPercentage = level._gameEndItemShowPercentage;
		Global.mission_BestScoreScaleMin = level.mission_BestScoreScaleMin;
		Global.mission_BestScoreScaleMax = level.mission_BestScoreScaleMax;
		Global.mission_BossAllMin = level.mission_BossAllMin;
		Global.mission_BossAllMax = level.mission_BossAllMax;
		Global.mission_BossTargetMin = level.mission_BossTargetMin;
		Global.mission_BossTargetMax = level.mission_BossTargetMax;
		Global.makeBigCherry = level.makeBigCherry;
		Global.makeBigCherryBS = level.makeBigCherryBS;
		Global.animalAttackScore = level._animalAttackScore;
		Global.bombDelta = level._bombDelta;
		Global.getCherryCount = level._cherryCount;
		Global.getBlueberryCount = level._blueberryCount;
		Global._blockMoveMin = level._blockMoveMin;
		Global._blockMoveMax = level._blockMoveMax;
		Global._blockMoveMu = level._blockMoveMu;
		Global.stoneDamage = level._stoneDamage;
		Global.stoneScore = level._stoneScore;
		Global.iceScore = level._iceScore;
		
		Global.randomItemPro = level._randomItemPro;
		Global.bonusItemPro = level._bonusItemPro;
		Global.focusReboot = level._focusReboot;
		Global.maxBlockLevel = level._maxBlockLevel;
		Global.animalPowerUp = level._animalPowerUp;
		Global._slotPrice[0] = level._slotPrice1;
		Global._slotPrice[1] = level._slotPrice2;
		Global._slotPrice[2] = level._slotPrice3;
		Global._eventCoupon = level._eventCoupon > 0;
		Global._eventFirstBuy = level._eventFirstBuy > 0;
		Global.starModeLen = level._starModeLen;
		Global.starModePower = level._starModePower;
		Global._rankComment = level._rankCommendEnable > 0;
		Global.allMessageOldEnable = level._allMessageOldEnable > 0;
		Global._rankResetHour = level._rankResetHour;
		Global._cherrySpinGemPrice = level._cherrySpinCost;
		level._myBestScore = 0;
		Global._myBestScore = level._myBestScore;
		Global.spinItemCost = level._spinItemCost;
		Global.klUrl = level._klUrl;
		Global.leagueInfoUrl = level._leagueInfoUrl;
		Global._ed = 0;
		int count = 0;

		if (level._block != null) {
			Global.instance._blockAttackData = new BlockAttackInfo[level._block.Length];
			foreach (var blockData in level._block) {
				Global.instance._blockAttackData[count] = new BlockAttackInfo();
				Global.instance._blockAttackData[count]._cost = blockData._cost;
				Global.instance._blockAttackData[count]._power = blockData._power;
				Global.instance._blockAttackData[count]._pr1 = blockData._pr1;
				Global.instance._blockAttackData[count]._pr2 = blockData._pr2;
				count++;
			}
		}

		// summon prices
		Global._summonsPriceNorEvent = false;
		Global._summonsPrice = 6000;
		if (Global._summonsPrice > level._summonsPrice)
			Global._summonsPriceNorEvent = true;
		Global._summonsPrice = level._summonsPrice;
		Global._summonsPriceCon = level._summonsPriceCon;
		Global._summonsPricePreEvent = false;
		Global._summonsPriceP = 100;
		if (Global._summonsPriceP > level._summonsPriceP)
			Global._summonsPricePreEvent = true;
		Global._summonsPriceP = level._summonsPriceP;
		Global._summonsPricePCon = level._summonsPricePCon;
		Global._summonsPricePreTenEvent = false;
		Global._summonsPriceTen = 800;
		if (Global._summonsPriceTen > level._summonsPriceTen)
			Global._summonsPricePreTenEvent = true;
		Global._summonsPriceTen = level._summonsPriceTen;
		Global._summonsPriceTenCon = level._summonsPriceTenCon;

		Global.maxLevel = level._maxLevel;

		// fever retry prices
		Global._fpRetryPrice = 3;
		Global._fpRetryEvent = false;
		if (Global._fpRetryPrice > level._fpRetry)
			Global._fpRetryEvent = true;
		Global._fpRetryPrice = level._fpRetry;

		// default most happy
		Global._luckLevelBlockMakeMin = level._luckLevelBlockMakeMin;
		Global._luckLevelBlockMakeMax = level._luckLevelBlockMakeMax;
		Global._luckBlockMakeMin = level._luckBlockMakeMin;
		Global._luckBlockMakeMax = level._luckBlockMakeMax;
		Global._luckBlockScore = level._luckBlockScore;

		Global.cloverReloadDelta = level.cloverReloadDelta;

		Global._gemToClover = level._gemToClover;
		Global._gemToClover1Day = level._gemToClover1Day;

		//_gemPrice
		Global.instance.productList = new List<XML_GemPrice>();
		foreach (var product in level._gemPrice) {
			if (product._marketType == (int)Global.marketType) {
				Global.instance.productList.Add(product);
			}
		}
		Global.instance.productList.Sort(new ProductComparer());

		if (level._gemToCherry != null) {
			if (Global.instance._GemToCherryDataNew == null || Global.instance._GemToCherryDataNew.Length != level._gemToCherry.Length)
				Global.instance._GemToCherryDataNew = new GemToCherryNew[level._gemToCherry.Length];
			int count3 = 0;
			foreach (var gemData in level._gemToCherry) {
				if (Global.instance._GemToCherryDataNew[count3] == null)
					Global.instance._GemToCherryDataNew[count3] = new GemToCherryNew();
				
				Global.instance._GemToCherryDataNew[count3]._event = gemData._event == 1 ? true : false;
				Global.instance._GemToCherryDataNew[count3]._gemCount = gemData._gemCount;
				Global.instance._GemToCherryDataNew[count3]._bonus = gemData._bonus;
				Global.instance._GemToCherryDataNew[count3]._cherryCount = gemData._cherryCount;
				
				count3++;
			}
		}

		Global._change_pass = level._change_pass;
		Global._pushRanking = level._pushRanking;
		Global._pushRankingNight = level._pushRankingNight;

		Global.fpEventBear = level._fpEventBear;
		Global.showOffFp = level._showOffFp;

		Global._makeSuperBomb = level._makeSuperBomb > 0;
		
		Global.bReviewEvent = false;
		if (level.reviewEvent > 0)
			Global.bReviewEvent = true;

		Global._GemGift = level._GemGift > 0;
		Global._GemGiftRequest = level._GemGiftRequest > 0;
		

		Global._synthesisP = 15;
		Global._synthesisG = 10;
		Global._synthesisS = 5;
		Global._synthesisP_Cost = 20;
		Global._synthesisG_Cost = 10000;
		Global._synthesisS_Cost = 3000;
		
		Global._isSynEvent = false;
		if (Global._synthesisP > level._synthesisP ||
		    Global._synthesisG > level._synthesisG ||
		    Global._synthesisS > level._synthesisS ||
		    Global._synthesisP_Cost > level._synthesisP_Cost ||
		    Global._synthesisG_Cost > level._synthesisG_Cost ||
		    Global._synthesisS_Cost > level._synthesisS_Cost) {
			
			Global._isSynEvent = true;
		}
		
		Global._synthesisP = level._synthesisP;
		Global._synthesisG = level._synthesisG;
		Global._synthesisS = level._synthesisS;
		Global._synthesisP_Cost = level._synthesisP_Cost;
		Global._synthesisG_Cost = level._synthesisG_Cost;
		Global._synthesisS_Cost = level._synthesisS_Cost;
		
		Global._recommendGemMy = level._recommendGemMy;
		Global._recommendGemFriend = level._recommendGemFriend;

		Global.blockSale = level._blockSale;
		Global._blockSaleS = level._blockSaleS;
		Global._blockSaleE = level._blockSaleE;
		Global.likeAddress = level._likeAddress;

		Global.bossRdCherryMin = level._bossRdCherryMin;
		Global.bossRdCherryMax = level._bossRdCherryMax;

		yield return null;
	}

	IEnumerator GetCloverLogResponseDelegate(int in_result, string in_data) {
		PokopangProtocols.GetCloverLogResponse response = PokopangJsonWrapper.Deserialize<PokopangProtocols.GetCloverLogResponse>(in_data);
		
		if (response.data != null) {
			int i=0;
			while (i<response.data.Length) {
				//clover ignore previous clover receive time
				int beforeTs = SaveManager.GetInt("Clover_" + response.data[i].fsno, 0);
				if (beforeTs < response.data[i].ts+3600) {
					SaveManager.SetInt("Clover_" + response.data[i].fsno, response.data[i].ts+3600);
				}
				i++;
			}
		}

		SaveManager.SetInt("Clover_List", 1);
		SaveManager.Save();
		sendCloverInfo = true;
		
		yield return null;
	}

	IEnumerator CommandDelegate_SendCloverInfo(int in_result, string in_data) {
		if (in_result == (int)ErrorCode.SUCCESS) {
			Protocol_SendedClover clover = PokopangJsonWrapper.Deserialize<Protocol_SendedClover>(in_data);
			if (clover.data != null) {
				int i=0;
				while (i<clover.data.Length) {
					//clover ignore previous clover receive time
					int beforeTs = SaveManager.GetInt("Clover_" + clover.data[i].fsno, 0);
					if (beforeTs < clover.data[i].ts+3600) {
						SaveManager.SetInt("Clover_" + clover.data[i].fsno, clover.data[i].ts+3600);
					}
					i++;
				}
			}
		}

		SaveManager.SetInt("Clover_List", 1);
		SaveManager.Save();
		sendCloverInfo = true;
		
		yield return null;
	}

	private void SetPackageItem(XML_Package[] packages)
	{
		Global.loginResponse.packageItem = null;

		foreach (XML_Package package in packages)
		{
			if (package.isActive == 1)
			{
				foreach (XML_Item item in package.item)
				{
					if (item.isActive == 1 && item.marketType == 5)
					{
						PokopangProtocols.ShopItemType newItem = new PokopangProtocols.ShopItemType();
						newItem.id = item.id;
						newItem.isActive = item.isActive;
						newItem.price = item.price;
						newItem.marketType = item.marketType;
						newItem.enableEvent = item.enableEvent;
						
						PokopangProtocols.RewardType[] rewards = new PokopangProtocols.RewardType[item.reward.Length];
						
						for (int i = 0; i < item.reward.Length; i++)
						{
							XML_Reward reward = item.reward[i];
							if (reward != null)
							{
								rewards[i] = new PokopangProtocols.RewardType();
								rewards[i].type = reward.type;
								rewards[i].count = reward.count;
								rewards[i].extra = reward.extra;
								rewards[i].message = reward.message;
								rewards[i].msgType = reward.msgType;
							}
				        }
						
						newItem.reward = rewards;
						Global.loginResponse.packageItem = newItem;
					}
				}
			}
		}
	}

	private void SetRetentionItem(XML_Retention[] retentions)
	{
		Global.loginResponse.retention = null;
		
		foreach (XML_Retention retention in retentions)
		{
			if (retention.isActive == 1)
			{
				foreach (XML_Item item in retention.item)
				{
					if (item.isActive == 1 && item.marketType == 5)
					{
						PokopangProtocols.Retention newRetention = new PokopangProtocols.Retention();
						newRetention.isActive = retention.isActive;
						
						PokopangProtocols.ShopItemType newItem = new PokopangProtocols.ShopItemType();
						newItem.id = item.id;
						newItem.isActive = item.isActive;
						newItem.price = item.price;
						newItem.marketType = item.marketType;
						newItem.desc = item.desc;
						newItem.enableEvent = item.enableEvent;

						PokopangProtocols.RewardType[] rewards = new PokopangProtocols.RewardType[item.reward.Length];
						
						for (int i = 0; i < item.reward.Length; i++)
						{
							XML_Reward reward = item.reward[i];
							if (reward != null)
							{
								rewards[i] = new PokopangProtocols.RewardType();
								rewards[i].type = reward.type;
								rewards[i].count = reward.count;
								rewards[i].extra = reward.extra;
								rewards[i].message = reward.message;
								rewards[i].msgType = reward.msgType;
							}
						}
						
						newItem.reward = rewards;

						newRetention.item = new PokopangProtocols.ShopItemType[] { newItem };
						
						Global.loginResponse.retention = newRetention;
					}
				}
			}
		}
	}

	private void UpdateShopInfoData(XML_ShopInfo shopInfo)
	{
		if (shopInfo != null)
		{
			XML_Package[] packages = shopInfo.package;
		
			if (packages != null)
			{
				SetPackageItem(packages);
			}

			XML_Retention[] retentions = shopInfo.retention;

			if (retentions != null)
			{
				SetRetentionItem(retentions);
			}
		}
	}

	private void UpdateEventTypeData(XML_EventType[] eventTypes)
	{
		if ( eventTypes != null )
		{
			foreach (var eventType in eventTypes )
			{
				if (eventType == null)
					continue;
				if (eventType.etype == 1)
					Global.gameEventCherry = eventType.evalue;
				else if (eventType.etype == 2)
					Global.gameEventEx =  eventType.evalue;
				else if (eventType.etype == 3)
					Global._gameEventBlueberry = true;
			}
		}
		
	}
	IEnumerator CommandDelegate_Login(int in_result, string in_data) {
		if (in_result == (int)ErrorCode.SUCCESS) {
			Protocol_user user = PokopangJsonWrapper.Deserialize<Protocol_user>(in_data);
	
			// init user data
			Global._allCherryCount = (int)user.coin;
			Global._gemCount = (int)user.jewel;
			Global._level = (int)user.lev;
			Global._userExp = (int)user.exp;
			Global._userUpgrade = Mathf.Min((int)user.blev, Global.maxBlockLevel);
			Global.cloverCount = (int)user.clover;
			Global._cloverTimer = (int)user.cloverts;
			
			Global._FPoint = (int)user.fp;
			Global._slotCount = Mathf.Clamp((int)user.scnt, 0, Global._maxSlotCount);
			Global._messagCount = (int)user.msgcnt;
			Global._bossKillLevel = Mathf.Min((int)user.mlev, Global.instance._bossData.Count);
			Global._djspin = user.djspin;
			Global._maxRecordCnt = user.maxrecordcnt;
			Global.instance._fScore = new int[3];
			Global.instance._fScore[0] = user.fscore1;
			Global.instance._fScore[1] = user.fscore2;
			Global.instance._fScore[2] = user.fscore3;

			if (user.pcnt > 0)
				Global._eventFirstBuy = false;

			if (user.dmtype < 0) { // for old format retreiving
				Global._dailyMissionType = (int)user.dmtype;
			}
			else {
				Global._dailyMissionType = (int)((long)user.dmtype % 1000);
			}
			Global._dailyMissionTime = (int)user.dmts;
			Global._dailyMissionTarget = (int)(user.dmtype / 1000);
			Global._dailyMissionCount = (int)user.dmcount;
			Global._dailyMissionCountOld = Global._dailyMissionCount;
			
			// 무료 아이템 사용 횟수 초기화
			Global.freeItem[0] = (int)user.f1;
			Global.freeItem[1] = (int)user.f2;
			Global.freeItem[2] = (int)user.f3;
			Global.freeItem[3] = (int)user.f4;
			Global.freeItem[4] = (int)user.f5;
			Global.freeItem[5] = (int)user.f6;
			Global.freeItem[6] = (int)user.f7;
			Global.freeItem[7] = (int)user.f8;
			Global.freeItem[8] = (int)user.f9;
			Global.freeItem[9] = (int)user.f10;
			
			Global._wreward_ts = (int)user.wreward;
			Global._spinItem_playCount = (int)user.spoint;
			Global._beforeBestScore = Global._myBestScoreDefault;
			
			Global._freview = user.freview;
			Global._pokowidget = (int)user.pokowidget;

			Global._dailyPlayCount = user.dplaycnt;
			
			Global.bossSlot = (int)user.bossslot;
			
			Global.bossBlockLevel = (int)user.bblev;
			Global._bossKeyCount = (int)user.bosskeycnt;
			Global._bossCount = (int)user.bossnumcnt;
			Global.bossAtk = (int)user.bossatk;
			sBossMonsterData = user.bossdata;
			int BossMonsterCount = 0;
			foreach (Protocol_BossMonsterList_ monster in sBossMonsterData) {
				if (monster.bno <= Global._bossCount)
					Global.instance._monsterData[BossMonsterCount].upgrade = monster.upg;
				BossMonsterCount++;
			}
			Global.bossHP = (int)user.bosshp;
			Global._bossPrevHp = (int)user.bosshp;
			
			Global._edBall = (int)user.ed;
			
			//////// npc check
			if (Global.bossHP == -1 && Global._bossCount == 0) {
				Global.isSuppFree = true;
			}
			//////// npc check
			
			// 유저 애니멀 정보 세팅
			sAnimalData = user.data;
			// 유저 슬롯 정보
			{ // 애니멀 슬롯 초기화
				for (int i = 0; i < Global.instance._animalSlotData.Length; i++) {
					Global.instance._animalSlotData[i]._index = -1;
				}
			}
			foreach (AnimalInfo animalInfo in Global.instance._animalLevelData) {
				animalInfo.slot = -1;
				animalInfo.upgrade = 0;
			}
				
			foreach (var animal in sAnimalData) {
				int animalCount = 0;
				foreach (AnimalInfo animalInfo in Global.instance._animalLevelData) {
					if ((int)animalInfo._type == animal.ano) {
						animalInfo.upgrade = animal.upg;
						animalInfo.slot = animal.slot;
						if (animalInfo.slot >= Global._maxSlotCount)
							animalInfo.slot = -1;	// 저장되어있던 슬롯번호를 기본 슬롯으로 설정
						if (animalInfo.slot >= 0) {
							if (Global.instance._animalSlotData[animalInfo.slot]._index == -1) {	// 슬롯비어있는경우
								Global.instance._animalSlotData[animalInfo.slot]._index = animalCount;
							}
						}
						break;
					}
					animalCount++;
				}
			}
		}
		else if (in_result == -10) {
			
		}
		
		login_result = in_result;
		yield return null;
	}

	public bool CanSend_CloverMessage(UserProfile in_user) {
		if (in_user == null)
			return false;
		if (in_user.scoreInfo != null)
			return in_user.scoreInfo.receiveClover && !PlayerPrefs.HasKey("Clover_" + in_user.sno);
		return true;
	}

	public static bool IsMe(string sno) {
		return instance.userProfile.sno.Equals(sno);
	}
	public void ShowLoading(float in_delay=1.0f) {
		GameObject obj = GameObject.FindGameObjectWithTag("Abnormal UICamera");
		if (obj != null) {
			obj.GetComponent<UICamera>().eventReceiverMask = 0;	
		}
		
		if (objLoadingCount == 0) {
			objLoading = Instantiate(reUIRootLoading) as GameObject;
			
			PopupLoading loading = objLoading.GetComponent<PopupLoading>();
			loading._rabbitColor.delay = loading._blockColor.delay = loading._sphereColor.delay = loading._boxColor.delay = loading._textColor.delay = in_delay;
		}
		objLoadingCount++;
	}
	
	public void HideLoading() {
		objLoadingCount--;
		if (objLoadingCount <= 0) {
			objLoadingCount = 0;
			if (objLoading != null)
				Destroy(objLoading);
			objLoading = null;
		}
		
		
		
		GameObject obj = GameObject.FindGameObjectWithTag("Abnormal UICamera");
		if (obj != null) {
			obj.GetComponent<UICamera>().eventReceiverMask = 1 << LayerMask.NameToLayer("Menu");	//default L_UI
		}
	}

	void MyLogin() {
		isLogin = true;
	}
	
	public void StartLogin() {
		isLogin = false;
		StartCoroutine(CoLogin());
	}
	
	IEnumerator CoLogin() {
		ShowLoading();
		MyLogin ();
		while (!isLogin) yield return null;
		HideLoading();
		if (bPopupReview1 && bPopupReview2) {
			bPopupReview1 = false;
			bPopupReview2 = false;
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_MarketPointResult), BoxType.eImageText_OK, "Cherry", false, "Prefab/PopupMessage", true);
		}
		yield return null;
	}
	
	public bool isRequestMappingToAccount { get { return _isRequestMappingToAccount; } set { _isRequestMappingToAccount = value; } }
	bool _isRequestMappingToAccount = false;
	
	public void RequestMappingToAccount() {
		isRequestMappingToAccount = true;
	}

	// ten ranking
	public void SortRanking () {
		gameScoreList.Sort(new GameScoreComparer());
		int prevRank = 1;
		foreach (var scoreInfo in gameScoreList) {
			scoreInfo.grade = prevRank++ ;
		}
	}

	/****************************************************************
	 * Reboot
	 ****************************************************************/
	private static int _focusTime = 0;
	
	private static bool _reboot = false;
	public static bool reboot { get { return _reboot; } set { _reboot = value; } }

	void OnApplicationPause(bool pause) {
		reboot = false;

		if (!pause) {
			if (PopupError._show == false && _focusTime != 0 && (Global.GetTime()-_focusTime) > Global.focusReboot && Application.loadedLevelName != "Intro" && Application.loadedLevelName != "Load") {
				Restart();
			}
		}
		else {
			_focusTime = Global.GetTime();
		}

		
	}
	
	
	private int DAY = 24 * 60 * 60;
	
	int GetDay(int epochTime) {
		return epochTime/DAY;
	}
	
	bool IsNewDay() {
		return GetDay(_focusTime) != GetDay(Global.GetTime());
	}
	
	void Restart() {
		ViewLoad.IsWaitingStartButton = true;
		CommandManager.ReBoot();
		reboot = true;
	}
	
	IEnumerator GetTimeResponseDelegate(int in_result, string in_data) {
		if (in_result == 1) {
			PokopangProtocols.GetTimeResponse time = PokopangJsonWrapper.Deserialize<PokopangProtocols.GetTimeResponse>(in_data);

			#if UNITY_EDITOR
			MyDebugLogger.Log("timestamp = "+ time.ts);
			#endif
			
			Global.ResetTime((int)time.ts);
			
			//cdn switch
			if (time.url != null && time.url.Length > 0)
				Global.cdnAddress = time.url;

			time_result = true;
		}
		yield return null;
	}
	
	IEnumerator CommandDelegate_GetTime(int in_result, string in_data) {
		if (in_result == (int)ErrorCode.SUCCESS) {
			Protocol_GetTime time = PokopangJsonWrapper.Deserialize<Protocol_GetTime>(in_data);
			
			#if UNITY_EDITOR
			Common.Log ("ts = " + time.ts + "||||" + DateTime.Now + "::" + DateTime.Now.ToUniversalTime() + "::" + DateTime.UtcNow + "::" + time.ts + "::" + (DateTime.UtcNow - Global.timer_origin).TotalSeconds);
			#endif
			
			Global.ResetTime(time.ts);
			
			//cdn switch
			if (time.url != null && time.url.Length > 0)
				Global.cdnAddress = time.url;
			
			time_result = true;
		}
		yield return null;
	}

	/*
	 * File system
	 */
	public static void SaveData(byte[] byteData, string fileName) {
		string path = Application.persistentDataPath + "/" + fileName;
		
		FileStream fs = new FileStream(path, FileMode.Create);
		fs.Seek(0, SeekOrigin.Begin);
		fs.Write(byteData, 0, byteData.Length);
		fs.Close();
	}

	private static string ByteArrayToString(byte[] arrInput) { 
		int i; 
		StringBuilder sOutput = new StringBuilder(arrInput.Length); 
		for (i=0; i < arrInput.Length-1; i++) { 
			sOutput.Append(arrInput[i].ToString("X2")); 
		} 
		return sOutput.ToString(); 
	}

	private static MD5CryptoServiceProvider _hash = new MD5CryptoServiceProvider();
	
	private static string GetHashfromPath(string in_path) {
		// source string to byte array
		byte[] source = Encoding.ASCII.GetBytes(in_path);
		
		// compute MD5 hash
		byte[] fileHash = _hash.ComputeHash(source);
		
		string fileName = ByteArrayToString(fileHash);
		
		return fileName;
	}
	
	//load text from localpath or server
	public static IEnumerator WWW_LoadImage(string in_url) {
		Texture2D image = null;

		if (in_url != null && in_url.Length > 0) {
			string fileName = GetHashfromPath(in_url) + ".png";
			
			string localPath = Global.localPath + fileName;
			
			WWW www = new WWW(localPath);
			
			//wait url data
			yield return www;
			
			//when local data exist
			if (www.error == null && www.texture != null) {
				if( www.text.Length > 0 )
				{
					image = www.texture;
				}
			}
			else {
				www = new WWW(in_url);
				
				//wait url data
				yield return www;
				
				if (www.error == null && www.texture != null && www.text.Length > 0) {
					image = www.texture;						
					SaveData(image.EncodeToPNG(), fileName);
				}
			}
			www.Dispose();
		}
		
		yield return image;
	}

	public static IEnumerator WWW_LoadData<LevelType>(string filePath, bool in_local, bool in_saveLocal=false) {
		WWW www;
		if (in_local == true) {
			www = new WWW(Global.localPath + filePath);
		}
		else {
			www = new WWW(Global.cdnAddress + filePath);
		}
		
		//wait all data
		yield return www;
		
		yield return null;
		
		//if local file is not exist, try download data from server
		if (www.error != null) {
			yield return www;
		}
		
		//print error and dispose
		if (www.error != null) {
			MyDebugLogger.LogWarning(www.url);
			MyDebugLogger.Log(www.error);
			www.Dispose();
			yield return null;
		}
		//parsing to data
		else {
			MemoryStream stream = new MemoryStream(www.bytes);
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(LevelType));
			
			//save text data to file system
			if (in_saveLocal == true) {
				SaveData(www.bytes, filePath);
			}
			
			if (filePath.Equals("stringK")) {
				yield return (LevelType)xmlSerializer.Deserialize(stream);
			}
			else {
				MemoryStream outStream = new MemoryStream();
				SharpAESCrypt.SharpAESCrypt.Decrypt("YOUR_DATA_DECRYPTION_KEY", stream, outStream);
				outStream.Position = 0;
				www.Dispose();
				
				yield return (LevelType)xmlSerializer.Deserialize(outStream);
			}
		}
	}

	public string GetGuestId() {
		string deviceId = null;
		try {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  
			deviceId = jo.Call<string>("getDeviceId").Trim();  
		} catch (System.Exception e) {
			Debug.Log("e = " + e);
			deviceId = SystemInfo.deviceUniqueIdentifier;
		}
		
		deviceId = AccountPlatform.UC.ToString() + "_" + deviceId ;
		return deviceId;
	}

	public IEnumerator ShowPopupQuestion(string message, Action onClickYes, Action onClickNo) {
		yield return null;
		GameObject resource = Resources.Load("Prefab/PopupQuestion") as GameObject;
		GameObject anchorGO = GameObject.Find("/LoadUIRoot/Camera/Anchor");
		if (anchorGO == null) {
			anchorGO = GameObject.Find("/MenuTopUIRoot/Camera/Anchor center");
		}
		
		GameObject obj = NGUITools.AddChild(anchorGO, resource);
		SetLayerRecursively (obj, anchorGO.layer);
		obj.GetComponent<PopupQuestion>().desc.text = message;
		obj.GetComponent<PopupQuestion>().onClickYes =()=> {
			onClickYes();
			DestroyImmediate(obj);
		};
		obj.GetComponent<PopupQuestion>().onClickNo =()=> {
			onClickNo();
			DestroyImmediate(obj);
		};
	}

	private void SetLayerRecursively(GameObject obj, int layer) {
		obj.layer = layer;
		foreach (Transform child in obj.transform) {
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	IEnumerator LoginPlatform() {
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("cid", GetGuestId());

		PokopangProtocols.CheckClientIdResponse checkGuestIdResponse = null;
		CommandManager.instance.AddCommand("auth/checkClientId.privilix", dic, null, false, null, (_result, _responseBody) => {
			if (_result == (int)ErrorCode.SUCCESS) {
				checkGuestIdResponse = PokopangJsonWrapper.Deserialize<PokopangProtocols.CheckClientIdResponse>(_responseBody);
			}
		});

		while (checkGuestIdResponse == null) {
			StartCoroutine(Global.ComputeTimeout("checkCidWithGuestId"));
			yield return null;
		}
		StartCoroutine(Global.ComputeTimeout("checkCidWithGuestId", true));

		if (loginType == LoginType.GUEST) {
			StartCoroutine(PlatformManager.Instance.LoginKTPlay(checkGuestIdResponse.userId));
		}
		else if (loginType == LoginType.PLATFORM) {
			StartCoroutine(PlatformManager.Instance.LoginPlatform());
			while (!PlatformManager.Instance.IsPlatformLoginCompleted()) {
				yield return null;
			}
			
			dic = new Dictionary<string, object>();
			dic.Add("cid", PlatformManager.Instance.GetPlatformAccount());
			
			PokopangProtocols.CheckClientIdResponse checkPlatformAccountResponse = null;
			CommandManager.instance.AddCommand("auth/checkClientId.privilix", dic, null, false, null, (_result, _responseBody) => {
				if (_result == (int)ErrorCode.SUCCESS) {
					checkPlatformAccountResponse = PokopangJsonWrapper.Deserialize<PokopangProtocols.CheckClientIdResponse>(_responseBody);
				}
			});
			
			while (checkPlatformAccountResponse == null) {
				StartCoroutine(Global.ComputeTimeout("checkCidWithPlatformAccount"));
				yield return null;
			}
			StartCoroutine(Global.ComputeTimeout("checkCidWithPlatformAccount", true));
			
		if (!checkPlatformAccountResponse.isNew || 
				(checkGuestIdResponse.isNew && checkPlatformAccountResponse.isNew)) {
				StartCoroutine(PlatformManager.Instance.LoginKTPlay(checkPlatformAccountResponse.userId));
			}
			else {
				Action onClickYes = ()=> {
					dic = new Dictionary<string, object>();
					dic.Add("cid", GetGuestId());
					dic.Add("cidNew", PlatformManager.Instance.GetPlatformAccount());
					dic.Add ("marketType", (int)Global.marketType);
					
					CommandManager.instance.AddCommand("auth/changeNormalUser.privilix", dic, null, false, null, (_result, _responseBody) => {
						if(_result == (int)ErrorCode.SUCCESS) {
							PokopangProtocols.ChangeNormalUserResponse changeNormalUserResponse = PokopangJsonWrapper.Deserialize<PokopangProtocols.ChangeNormalUserResponse>(_responseBody);
							if (changeNormalUserResponse.code == 1) {
								StartCoroutine(PlatformManager.Instance.LoginKTPlay(checkGuestIdResponse.userId));
							}
							else {
								string marketName = LanguagePack.GetString(MarketType.UC.ToString());
								string error = LanguagePack.GetString(changeNormalUserResponse.message);
								error = error.Replace("[0]", marketName);
								CommandManager.instance.OpenPopupError(ErrorCode.SWITCH_ACCOUNT_ERROR, error);
							}
						}
					});
				};
				
				Action onClickNo = ()=> {
					StartCoroutine(PlatformManager.Instance.LoginKTPlay(checkPlatformAccountResponse.userId));
				};
				
				string popupMessage = LanguagePack.GetString("SWITCH_ACCOUNT_AT_TITLE");
				popupMessage = popupMessage.Replace("[0]", checkGuestIdResponse.userName);
				popupMessage = popupMessage.Replace("[1]", checkGuestIdResponse.level.ToString());
				StartCoroutine(ShowPopupQuestion(popupMessage, onClickYes, onClickNo));
			}
			
			PlayerPrefs.SetInt("AUTO_LOGIN", 0);
			PlayerPrefs.Save();
		}
		while (!PlatformManager.Instance.IsKTLoginCompleted()) {
			yield return new WaitForSeconds(0.5f);
		}

		MyDebugLogger.Log("Login platform completed");

		_userMap[userProfile.sno] = userProfile;

		string sno = SaveManager.GetString("sno");
		if(sno != userProfile.sno && userProfile.sno != null) {
			if(sno.Length > 0) {
				SaveManager.DeleteAll();
			}
			SaveManager.SetString("sno", userProfile.sno.ToString());
		}
		yield return null;
	}

	IEnumerator LoadFriendInfo() {
		KTUser[] friends = null;
		KTUser[] scores = null;
		IEnumerator e = PlatformManager.Instance.GetFriendList();
		while (e.MoveNext()) {
			StartCoroutine(Global.ComputeTimeout("Load Friends"));
			yield return null;
		}
		StartCoroutine(Global.ComputeTimeout("Load Friends", true));

		if (e.Current != null) {
			friends = e.Current as KTUser[];
			foreach (var user in friends) {
				MyDebugLogger.LogError("user.nickname = " + user.nickname);
				UserProfile profile = new UserProfile(user.userId, user.nickname, user.headerUrl);
				profile.scoreInfo = new GameScoreInfo(0, BlockType.none);
				_userMap[profile.sno] = profile;
			}
		}

		if (PlayerPrefs.HasKey(PlatformManager.REPORT_SCORE_KEY)) {
			PlatformManager.Instance.ReportScore(PlayerPrefs.GetInt(PlatformManager.REPORT_SCORE_KEY));
		}

		while (PlayerPrefs.HasKey(PlatformManager.REPORT_SCORE_KEY)) {
			StartCoroutine(Global.ComputeTimeout("Report Score"));
			yield return null;
		}
		StartCoroutine(Global.ComputeTimeout("Report Score", true));

		e = PlatformManager.Instance.GetFriendLeaderboard();
		while (e.MoveNext()) {
			StartCoroutine(Global.ComputeTimeout("Load Leaderboard"));
			yield return e.Current;
		}
		StartCoroutine(Global.ComputeTimeout("Load Leaderboard", true));

		if (e.Current != null) {
			scores = e.Current as KTUser[];
			foreach (var scoreInfo in scores) {
				int bestScore = 0;
				try {
					bestScore = System.Convert.ToInt32(scoreInfo.score);
				}
				catch (System.Exception exception) {
					MyDebugLogger.Log(scoreInfo.nickname + " has No score");
					MyDebugLogger.Log(exception.ToString());
				}

				if (_userMap.ContainsKey(scoreInfo.userId) && _userMap[scoreInfo.userId] != null) {
					_userMap[scoreInfo.userId].scoreInfo.bestScore = bestScore;
				}
			}
		}
		else {
			//retry 
			MyDebugLogger.LogError("Failed to load friend leaderboard. Reboot()");
			CommandManager.ReBoot();
		}

		yield return StartCoroutine(LoadFriendInfoOfLastWeek());
		yield return null;
	}

	IEnumerator LoginGameServer() {
		Dictionary<string, object> requestParam = new Dictionary<string, object>();
		Dictionary<string, object> loginInfo = new Dictionary<string, object>();
		
		requestParam.Add("loginInfo", loginInfo);
		
		loginInfo.Add("country", Global.countryCode);
		loginInfo.Add("appVer", Global.appVersion);
		loginInfo.Add("os", Global.osInfo);
		loginInfo.Add("agent", SystemInfo.deviceModel);
		loginInfo.Add("loginType", (int)loginType);
		loginInfo.Add("nickName", instance.userProfile.nickName);
			loginInfo.Add("marketType", (int)Global.marketType);
		
		CommandManager.instance.AddCommand("auth/login.privilix", requestParam, LoginResponseDelegate, false, null, null);
		while (true) {
			if (login_result == (int)ErrorCode.SUCCESS || login_result == -10) {
				yield return null;
				break;
			}
			yield return null;
		}
		
		if (login_result == (int)ErrorCode.SUCCESS) {
			isLogin = true;
			yield return null;
			
			if (!SaveManager.HasKey("Clover_List")) {
				//clover send - cloverlist
				requestParam = new Dictionary<string, object>();
				CommandManager.instance.AddCommand("friends/getCloverLog.privilix", requestParam, GetCloverLogResponseDelegate, true, null, null);
				while (true)
				{
					if (sendCloverInfo) {
						break;
					}					
					yield return null;
				}
			}
			
			while (true)
			{
				if (login_result == (int)ErrorCode.SUCCESS || login_result == -10) {
					yield return null;
					break;
				}
				yield return null;
			}
		}
		
		if (login_result == -10) {
			// register
			MyDebugLogger.LogWarning("register");
			yield return new WaitForSeconds(0.1f);
			
			requestParam = new Dictionary<string, object>();
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				requestParam.Add("ctc", "J0");
			else
				requestParam.Add("ctc", "J1");
			requestParam.Add("country", Global.countryCode);
			requestParam.Add("appVer", Global.appVersion);
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				requestParam.Add("os", "IOS");
			else
				requestParam.Add("os", "AOS");
			
			requestParam.Add("agent", SystemInfo.deviceModel);
			requestParam.Add("loginType", "1");
			CommandManager.instance.AddCommand("play/join.privilix", requestParam, CommandDelegate_Login, false, null, null);
			while (true) {
				if (login_result == (int)ErrorCode.SUCCESS) {
					break;
				}
				yield return null;
			}
			
			//p2p counter reset for register
			SaveManager.SetInt("Invite_List_n", 0);
			SaveManager.SetInt("Invite_List", 0);
			SaveManager.SetInt("Clover_List", 1);

		}
	}

	IEnumerator LoginResponseDelegate(int result, string response) {
		PokopangProtocols.LoginResponse loginResponse = PokopangJsonWrapper.Deserialize<PokopangProtocols.LoginResponse>(response);
		Global.loginResponse = loginResponse;

		if (result == (int)ErrorCode.SUCCESS) {
			var userInfo = loginResponse.userinfo;

			// init user data
			userProfile.scoreInfo.recordScore = userInfo.highscore;
			Global._haviCount = userInfo.havicnt;
			Global._allCherryCount = userInfo.coin;
			Global._gemCount = userInfo.jewel;
			Global._level = userInfo.lev;
			Global._userExp = userInfo.exp;
			Global._userUpgrade = userInfo.blev;
			Global._clover1day = (int)userInfo.fcloverets;
			Global.SetCloverInfo(userInfo.clover, (int)userInfo.cloverets);
			Global._retentionTS = userInfo.retentionts;
			Global._FPoint = userInfo.fp;
			Global._slotCount = Mathf.Clamp(userInfo.scnt, 0, Global._maxSlotCount);
			Global._messagCount = userInfo.msgcnt;
			Global._bossKillLevel = Mathf.Min(userInfo.mlev, Global.instance._bossData.Count);
			Global._djspin = userInfo.djspin;
			Global._maxRecordCnt = userInfo.maxrecordcnt;
			Global.instance._fScore = new int[] { userInfo.fscore1, userInfo.fscore2, userInfo.fscore3 };

			Global.SetMissionInfo(loginResponse.mission, true);

			Global.freeItem[0] = userInfo.f1;
			Global.freeItem[1] = userInfo.f2;
			Global.freeItem[2] = userInfo.f3;
			Global.freeItem[3] = userInfo.f4;
			Global.freeItem[4] = userInfo.f5;
			Global.freeItem[5] = userInfo.f6;
			Global.freeItem[6] = userInfo.f7;
			Global.freeItem[7] = userInfo.f8;
			Global.freeItem[8] = userInfo.f9;
			Global.freeItem[9] = userInfo.f10;

			Global._wreward_ts = (int)userInfo.wrewardts;
			Global._spinItem_playCount = userInfo.spoint;
			Global._beforeBestScore = Global._myBestScoreDefault;
			Global._freview = userInfo.freview;
			Global.bossBlockLevel = userInfo.bblev;
			Global.bossAtk = userInfo.bossatk;
			Global.SetFreeSummonAnimalTimeStamp(userInfo.fsummonets);
			Global.SetFreeSummonPremiumAnimalTimeStamp(userInfo.fprsummonets);

			int bossMonsterCount = 0;
			foreach (PokopangProtocols.LoginResponse_BossData monster in loginResponse.bossdata) {
				if (monster.bno <= Global._bossCount)
					Global.instance._monsterData[bossMonsterCount].upgrade = monster.upg;
				bossMonsterCount++;
			}
			Global._edBall = userInfo.ed;

			// 애니멀 슬롯 초기화
			for (int i = 0; i < Global.instance._animalSlotData.Length; i++) {
				Global.instance._animalSlotData[i]._index = -1;
			}
			foreach (AnimalInfo animalInfo in Global.instance._animalLevelData) {
				animalInfo.slot = -1;
				animalInfo.upgrade = 0;
			}

			foreach (PokopangProtocols.LoginResponse_AnimalData animal in loginResponse.data) {
				int animalCount = 0;
				foreach (AnimalInfo animalInfo in Global.instance._animalLevelData) {
					if ((int)animalInfo._type == animal.ano) {
						animalInfo.upgrade = animal.upg;
						animalInfo.slot = animal.slot;
						if (animalInfo.slot >= Global._maxSlotCount)
							animalInfo.slot = -1;
						if (animalInfo.slot >= 0 && Global.instance._animalSlotData[animalInfo.slot]._index == -1)
							Global.instance._animalSlotData[animalInfo.slot]._index = animalCount;
						break;
					}
					animalCount++;
				}
			}

			notice = loginResponse.notice;

			int[] virtualFriendBestScores = {
				Global.loginResponse.userinfo.fscore1,
				Global.loginResponse.userinfo.fscore2,
				Global.loginResponse.userinfo.fscore3,
				Global.loginResponse.userinfo.fscore4,
				Global.loginResponse.userinfo.fscore5,
			};

			if (Global.loginResponse.vfriend != null) {
				MyDebugLogger.Log("Receiving virtual friend info");
				for (int i=0; i<Global.loginResponse.vfriend.friend.Length; i++) {
					var friendInfo = Global.loginResponse.vfriend.friend[i];
					var vFriend = new UserProfile("Vfriend" + i, friendInfo.name, Global.cdnAddress + friendInfo.image);
					MyDebugLogger.Log("vFriend.nickName = " + friendInfo.name);

					vFriend.isVirtualFriend = true;

					var vFriendScoreInfo = new GameScoreInfo(virtualFriendBestScores[i], BlockType.none);
					vFriendScoreInfo.comment = friendInfo.message;
					vFriendScoreInfo.lastAnimal = (BlockType)friendInfo.bestAno;
					vFriend.scoreInfo = vFriendScoreInfo;

					_userMap[vFriend.sno] = vFriend;
				}
			}
		}
		else if (result == -10) {

		}

		login_result = result;
		yield return null;
	}

	IEnumerator LoadFriendInfoOfLastWeek() {
		IEnumerator e = PlatformManager.Instance.GetFriendLeaderboardLastWeek();
		while (e.MoveNext()) {
			yield return e.Current;
		}
		
		if (e.Current != null) {
			MyDebugLogger.Log("Receiving Last Week's info of KTFriends");
			
			_lastWeekScoreList = new List<GameScoreInfo>();
			KTUser[] friendLeaderboardLastWeek = e.Current as KTUser[];
			foreach (var user in friendLeaderboardLastWeek) {
				MyDebugLogger.Log("Receiving KTFriends: " + user.nickname);
				
				GameScoreInfo scoreInfo = new GameScoreInfo(-1, BlockType.none); //사실상 zero according to user.
				int score=0;
				try {
					score = System.Convert.ToInt32(user.score);
				}
				catch (System.Exception exception) {
					MyDebugLogger.Log(user.nickname + " has No score from last week");
					MyDebugLogger.Log(exception.ToString());
				}
				scoreInfo.bestScore = score;
				
				UserProfile profile = new UserProfile(user.userId, user.nickname, user.headerUrl);
				profile.scoreInfo = scoreInfo;
				scoreInfo.userProfile = profile;
				
				lastWeekScoreList.Add(scoreInfo);
			}
		}
		else {
			//retry 
			MyDebugLogger.LogError("Failed to load friend leaderboard from last week. Reboot()");
			CommandManager.ReBoot();
		}
	}

	IEnumerator PlatformLoginNicknameTest() {
		PlatformManager.Instance.isTesting = true;
		MyDebugLogger.Log("DataManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - ");
		StartCoroutine(PlatformManager.Instance.LoginNicknameTest());
		while (!PlatformManager.Instance.IsKTLoginCompleted()) {
			yield return new WaitForSeconds(0.1f);
		}
	}
}
