/*
 * Keeps the game's shared state on one persistent singleton MonoBehaviour whose members are mostly
 * static, so any scene can reach it without holding a reference. Values such as score, cherries,
 * gems, level, exp and prices are stored masked: each backing field holds an offset plus the value
 * XORed with a random key made in Awake. Every masked setter refreshes a checksum through __ST__,
 * and every masked getter re-verifies it through _Check, which raises csf on a mismatch. Awake
 * must run before any masked property is touched, Start stores the masked round lengths, and the
 * first Update arms the check. Time helpers count local seconds since the last server sync.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using PokopangProtocols;


/// <summary>
/// One instance is kept across scene loads; static members are reached through the class, and
/// instance members through the static instance field set in Awake.
/// </summary>
public class Global : MonoBehaviour 
{
	public const MarketType marketType = MarketType.UC; 			// 각 단말기에 알맞게 타입을 설정 해 줘야함.
	public const AccountPlatform accountPlatformType = AccountPlatform.UC;	// 채널 SDK 종류.

	/// <summary>
	/// Seconds of instance.timer that ComputeTimeout allows for one step before it shows the
	/// timeout error.
	/// </summary>
	private const float TIMEOUT = 20.0f;
	
	
#region Animal
	public AnimalInfo[]										_animalLevelData;		// 동물 레벨별 정보
	[NonSerialized] public List<AnimalInfo>					_animalLevelDataOrder = new List<AnimalInfo>();
	public List<BossData>									_bossData;
	public BossData[]									_creditData;
	[NonSerialized] public List<MonsterData>				_monsterData = new List<MonsterData>();
	
	/// <summary>
	/// Five slots; every entry stays null until Awake fills them through InitAnimalSlotData.
	/// </summary>
	[NonSerialized] public AnimalSlotData[] _animalSlotData = new AnimalSlotData[5];			// 동물 슬롯 정보
	
	/// <summary>
	/// Used twice: as the number of random keys Awake puts in _xorKeyList, and as the offset for
	/// the recommend-gem and max-block-level masked fields.
	/// </summary>
	private const int _numberXorTargetVariable = 20;
	
	/// <summary>
	/// GetSlotPrice reads _slotPrice by slot index; _slotPriceOld is not read in this class.
	/// </summary>
	public static int[] _slotPriceOld = {150, 225, 300, 500};
	public static int[] _slotPrice = {150, 225, 300, 500};
	
	public static bool _summonsPriceNorEvent = false;
	public static bool _summonsPricePreEvent = false;
	public static bool _summonsPricePreTenEvent = false;

	/// <summary>
	/// Masked backing fields. Each one holds offset + (value ^ key), and its property subtracts the
	/// same offset before XORing back. The literal each field starts with equals its property's
	/// offset.
	/// </summary>
	static int mSummonsPrePrice = 115;
	static int mSummonsPrePriceCon = 115;
	static int mSummonsPrice = 115;
	static int mSummonsPriceCon = 115;
	static int mSummonsTenPrice = 115;
	static int mSummonsTenPriceCon = 115;
	static int mUserUpgrade = 1;
	static int mLevel = 644;
	static int mUserExp = 888;
	static int mScore = 221;
	static int mCherryCount = 345;
	static int mbestScore = 216;
	static int mbestBestScore = 202;
	static int mallCherryCount = 0;
	static int mGemCount = 5;
	static int mRewardItemKeyCount = 345;
	static int mRewardItemGemCount = 345;
	static int mRewardItemAnimalTicketCount = 345;
	static int mExp = 118;
	public static int mFPoint = 546;
	public static int HaviCount = 5;
	static int mLeftGameTime = 3;
	static int mComboCount = 446;
	static int mRecommendGemMy = _numberXorTargetVariable;
	static int mRecommendGemFriend = _numberXorTargetVariable;
	static int mSynthesisP_Cost = 123;
	static int mSynthesisG_Cost = 123;
	static int mSynthesisS_Cost = 123;
	static int mSynthesisP = 123;
	static int mSynthesisG = 123;
	static int mSynthesisS = 123;
	static int mFeverCount = 123;	
	static int mRainbowPoint = 435;
	static int _bossBlockLevel = 1;
	static float _blockSale = 1.0f;
	static int mMaxBlockLevel = _numberXorTargetVariable;
	static int mFpRetryPrice = 101;
	static int mGameTime;
	static int mBonusGameTime;
	
	/// <summary>
	/// Master key. Awake sets it to a random nonzero int, and it is read through mk, which logs an
	/// error while it is still 0.
	/// </summary>
	static int _mk = 0;
	/// <summary>
	/// Checksum that __ST__ writes as (sum of the masked fields) ^ mk and that _Check compares
	/// against.
	/// </summary>
	static int cs = 0;
	/// <summary>
	/// Per-field keys, filled in Awake with 20 random ints in [1073741823, int.MaxValue). Getters
	/// that index it throw while it is still null, so Awake must come first.
	/// </summary>
	static ArrayList _xorKeyList = null;
	
	/// <summary>
	/// Both cooldown timestamps are in GetTime seconds, and 0 means no cooldown has been set.
	/// </summary>
	public static long freeSummonAnimalTimeStamp = 0;
	public static long freeSummonPremiumAnimalTimeStamp = 0;
	
	/// <summary>
	/// In C#, subtraction binds tighter than ^, so the getter computes (stored - 115) ^ mk. With mk
	/// = 6 and value 10, the setter stores 115 + (10 ^ 6) = 127, and the getter returns (127 - 115)
	/// ^ 6 = 10.
	/// </summary>
	public static int _summonsPriceP {
		get {
			_Check();
			return mSummonsPrePrice - 115 ^ mk;
		}
		
		set {
			mSummonsPrePrice = 115 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _summonsPricePCon {
		get {
			_Check();
			return mSummonsPrePriceCon - 115 ^ mk;
		}
		
		set {
			mSummonsPrePriceCon = 115 + (value ^ mk);
			__ST__();
		}
	}
	
	/// <summary>
	/// Unlike the other summons prices, this one is masked with key 11 instead of mk. Its backing
	/// field is also the only summons price included in the checksum sum.
	/// </summary>
	public static int _summonsPrice {
		get {
			_Check();
			return mSummonsPrice - 115 ^ (int)_xorKeyList[11];
		}
		
		set {
			mSummonsPrice = 115 + (value ^ (int)_xorKeyList[11]);
			__ST__();
		}
	}
	
	public static int _summonsPriceCon {
		get {
			_Check();
			return mSummonsPriceCon - 115 ^ mk;
		}
		
		set {
			mSummonsPriceCon = 115 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _summonsPriceTen {
		get {
			_Check();
			return mSummonsTenPrice - 115 ^ mk;
		}
		
		set {
			mSummonsTenPrice = 115 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _summonsPriceTenCon {
		get {
			_Check();
			return mSummonsTenPriceCon - 115 ^ mk;
		}
		
		set {
			mSummonsTenPriceCon = 115 + (value ^ mk);
			__ST__();
		}
	}
	
	/// <summary>
	/// A negative result means the cooldown has already passed.
	/// </summary>
	public static long GetTimeLeftTillFreeSummonAnimal()
	{
		return freeSummonAnimalTimeStamp - GetTime();
	}
	
	public static void SetFreeSummonAnimalTimeStamp(long nextFreeSummonTimeStamp)
	{
		freeSummonAnimalTimeStamp = nextFreeSummonTimeStamp;
	}
	
	/// <summary>
	/// Available when no timestamp has been set (0) or once server time has reached the stored
	/// timestamp.
	/// </summary>
	public static bool CanFreeSummonAnimal()
	{
		return (freeSummonAnimalTimeStamp == 0) ||
			   (freeSummonAnimalTimeStamp <= GetTime());
	}
	
	public static long GetTimeLeftTillFreeSummonPremiumAnimal()
	{
		return freeSummonPremiumAnimalTimeStamp - GetTime();
	}
	
	public static void SetFreeSummonPremiumAnimalTimeStamp(long nextFreeSummonPremiumAnimalTimeStamp)
	{
		freeSummonPremiumAnimalTimeStamp = nextFreeSummonPremiumAnimalTimeStamp;
	}
	
	public static bool CanFreeSummonPremiumAnimal()
	{
		return (freeSummonPremiumAnimalTimeStamp == 0) ||
			   (freeSummonPremiumAnimalTimeStamp <= GetTime());
	}
	
	public bool	_soundEffect	= true;
	public bool	_soundBgm		= true;
	public AudioClip _audioButton;
	public AudioClip _audioPopup;
	public AudioClip _audioStageReady;
	public AudioClip _audioStageGO;
	public AudioClip _audioBlockPang	;
	public AudioClip[] _audioBlockSelectNormal;
	public AudioClip _audioBlockBombGet;
	public AudioClip _audioBlockBomb;
	public AudioClip _audioBlockRainbowGet;
	public AudioClip _audioBlockRainbow;
	public AudioClip _audioFeverStart;
	public AudioClip _audioFeverPang;
	public AudioClip _audioTimesUp;
	public AudioClip _audioTimesUpBGM;
	public AudioClip _audioBonuseTime;
	public AudioClip _audioFriendPower;
	public AudioClip _audioEnemyHit0;
	public AudioClip _audioAnimalBlock;
	public AudioClip _audioAnimalCrash;
	public AudioClip _audioGlassBreak;
	public AudioClip _audioGetCherry;
	public AudioClip _audioHitStone;

	public AudioClip[] _audioBlockSelect;
	public AudioClip[] _audioPangAnimal;
	public AudioClip[] _audioCombo;	
	
	public AudioClip _audioLucky;
	public AudioClip _audioLuckyYam;
	public AudioClip _audioBlueberryStart;
	public AudioClip _audioBlueberryBlock;
	public AudioClip _audioBigBombShuu;
	public AudioClip _audioBigBomb;
	public AudioClip _audioThunderbolt;
	
	/// <summary>
	/// Plays a one-shot clip at the world origin, and only when sound effects are on.
	/// </summary>
	public static void AudioPlay(AudioClip in_audio) {
		if(instance._soundEffect) AudioSource.PlayClipAtPoint(in_audio, Vector3.zero);
	}
	
	/// <summary>
	/// Uses the singleton's own AudioSource at priority 0, the highest in Unity, so the button
	/// sound is not the one dropped when voices run out.
	/// </summary>
	public static void AudioPlayButton() {
		if(instance._soundEffect) {
			instance.audio.priority = 0;
			instance.audio.Play();	
		}
	}
	
	public BlockAttackInfo[] _blockAttackData;
	/// <summary>
	/// Optional override table for boss stages; when it is null, GetBlockPower falls back to
	/// _blockAttackData.
	/// </summary>
	[NonSerialized] public BlockAttackInfo[] _bossBlockAttack;
	
	/// <summary>
	/// Masked by XOR with key 4 only, with no offset added.
	/// </summary>
	public static int _userUpgrade
	{
		get {
			_Check();
			int v = (mUserUpgrade ^ (int)_xorKeyList[4]);
			return v;
		}
		
		set {
			mUserUpgrade = (value ^ (int)_xorKeyList[4]);
			__ST__();
		}
	}
	
	public static int bossBlockLevel
	{
		get { return _bossBlockLevel; }
		set { _bossBlockLevel = value; }
	}
	
	public static float blockSale
	{
		get { return _blockSale; }
		set { _blockSale = value; }
	}
	
	public static int _blockSaleS { get; set; }
	public static int _blockSaleE { get; set; }
	
	
	/// <summary>
	/// Levels are 1-based, so level n reads entry n-1. On boss stages the level comes from
	/// bossBlockLevel; otherwise it comes from the player's upgrade, where 0 or less yields 0
	/// power.
	/// </summary>
	public float GetBlockPower() {
		if(IsBossStage()) {
			if(_bossBlockAttack == null)
				return _blockAttackData[bossBlockLevel - 1]._power;

			return _bossBlockAttack[bossBlockLevel - 1]._power;
		} else {
			if(_userUpgrade <= 0) return 0;
			
			return _blockAttackData[_userUpgrade - 1]._power;
		}
	}
	
	// Calculate current block cost
	public int GetBlockCost() {
		// The sale applies only when the upgrade lies inside [_blockSaleS, _blockSaleE] and
		// blockSale is below 1. For example, a cost of 999 at blockSale 0.8 gives (int)799.2 =
		// 799, because the cast truncates.
		if(_userUpgrade <= 0) return 0;
		if(_blockSaleS <= _userUpgrade && _blockSaleE >= _userUpgrade && blockSale < 1.0f) {
			return (int)(_blockAttackData[_userUpgrade - 1]._cost * blockSale);
		}
		
		return _blockAttackData[_userUpgrade - 1]._cost;
	}
	
	/// <summary>
	/// Gives every slot a fresh AnimalSlotData so that later code never sees a null slot.
	/// </summary>
	private void InitAnimalSlotData(){
		for(int i = 0; i < _animalSlotData.Length; i++){
			_animalSlotData[i] = new AnimalSlotData ();
		}
	}

	private void InitUserUpgrade() {
		_userUpgrade = 1;
	}
	
#endregion
	
#region Credit Animal
	
	/// <summary>
	/// Credit bosses start at 500 energy and each later one adds 500 more: 500, 1000, 1500 and so
	/// on.
	/// </summary>
	private void InitBossData() {
		//보스 등장 level설정
		for(int i = 0; i < _creditData.Length; i++){
			_creditData[i].startEnergy = (500 * (i + 1));
		}
	}
	
	/// <summary>
	/// Reads the monster for the currently attacked slot (bossSlot is 1-based). An index of -1
	/// selects that slot's boss mesh; any other index selects the regular mesh of the _bossData
	/// entry it names.
	/// </summary>
	public void SetMonsterInfo(ref AnimalInfo in_info){
		in_info._type = BlockType.eMonsterFriend;
		in_info._property = (AnimalProperty)_monsterData[bossSlot - 1].property;
		in_info.propertyPower = (int)_monsterData[bossSlot - 1].propertyPower;
		in_info.power = _monsterData[bossSlot - 1].power;
		in_info.tempMonster = true;
		
		in_info.upgrade = _monsterData[bossSlot - 1].upgrade;
		if(_monsterData[bossSlot - 1].index == -1){
			in_info._mesh = _bossData[bossSlot - 1]._meshBoss;
		} else {
			in_info._mesh = _bossData[_monsterData[bossSlot - 1].index]._mesh;
		}
	}
	
	/// <summary>
	/// Same as the slot overload, but takes a 0-based index directly. The mesh set first is always
	/// replaced by the index -1 check below.
	/// </summary>
	public void SetMonsterInfo(ref AnimalInfo in_info, int in_idx){
		
		in_info._type = BlockType.eMonsterFriend;
		in_info._property = (AnimalProperty)_monsterData[in_idx].property;
		in_info.propertyPower = (int)_monsterData[in_idx].propertyPower;
		in_info.power = _monsterData[in_idx].power;
		in_info.tempMonster = true;
		in_info._mesh = _bossData[in_idx]._mesh; 
		 
		in_info.upgrade = _monsterData[in_idx].upgrade;
		if(_monsterData[in_idx].index == -1){
			in_info._mesh = _bossData[in_idx]._meshBoss;
		} else {
			in_info._mesh = _bossData[_monsterData[in_idx].index]._mesh;
		}
		
	}
	
	/// <summary>
	/// Each upgrade step i adds power * animalPowerUp / i, so the gains shrink. For power 100,
	/// upgrade 3 and animalPowerUp 0.05, this gives 100 + 5 + 2.5 = 107.5. An upgrade of 1 or less
	/// returns the base power, and a positive in_upgrade overrides the animal's own upgrade.
	/// </summary>
	public static float GetAnimalPower(AnimalInfo in_info, int in_upgrade = 0) {
		float p = in_info.power;
		int u = in_info.upgrade;
		if(in_upgrade > 0) u = in_upgrade;
		
		for(int i = 1; i < u; i++) {
			p += (float)in_info.power * Global.animalPowerUp / i;
		}
		return p;		
	}
	
	/// <summary>
	/// Builds the description from a localized template whose "[0]" is filled with the property
	/// power. A second property appends its own template on a new line. Replace runs over the whole
	/// string, which is fine because the first placeholder has already been filled. Cherry values
	/// are shown times 10, so a power of 3 shows as 30.
	/// </summary>
	public static string GetAnimalInfo(AnimalInfo in_info) {
		string str = instance.GetString(EString.eAnimalInfo_Normal);
		
		if(in_info._property == AnimalProperty.BOMB) {
			str = instance.GetString(EString.eAnimalInfo_BOMB);
			str = str.Replace("[0]", in_info.propertyPower.ToString());
		} else if(in_info._property == AnimalProperty.POISON) {
			str = instance.GetString(EString.eAnimalInfo_POISON);
			str = str.Replace("[0]", in_info.propertyPower.ToString());
		} else if(in_info._property == AnimalProperty.CHERRY) {
			str = instance.GetString(EString.eAnimalInfo_CHERRY);
			str = str.Replace("[0]", (in_info.propertyPower * 10).ToString());
		} else if(in_info._property == AnimalProperty.RAINBOW) {
			str = instance.GetString(EString.eAnimalInfo_RAINBOW);
			str = str.Replace("[0]", in_info.propertyPower.ToString());
		} else if(in_info._property == AnimalProperty.DRAINBOW) {
			str = instance.GetString(EString.eAnimalInfo_DRAINBOW);
			str = str.Replace("[0]", in_info.propertyPower.ToString());
		} else if(in_info._property == AnimalProperty.SUPERBOMB) {
			str = instance.GetString(EString.eAnimalInfo_SBOMB);
			str = str.Replace("[0]", in_info.propertyPower.ToString());
		} else if(in_info._property == AnimalProperty.TIME) {
			str = instance.GetString(EString.eAnimalInfo_TIME);
			str = str.Replace("[0]", in_info.propertyPower.ToString());
		} else if(in_info._property == AnimalProperty.SCOREBONUS) {
			str = instance.GetString(EString.eAnimalInfo_ScoreBonus);
			str = str.Replace("[0]", in_info.propertyPower.ToString());
		}
		
		if(in_info._property2 == AnimalProperty.BOMB) {
			str += "\n" + instance.GetString(EString.eAnimalInfo_BOMB);
			str = str.Replace("[0]", in_info.propertyPower2.ToString());
		} else if(in_info._property2 == AnimalProperty.POISON) {
			str += "\n" + instance.GetString(EString.eAnimalInfo_POISON);
			str = str.Replace("[0]", in_info.propertyPower2.ToString());
		} else if(in_info._property2 == AnimalProperty.CHERRY) {
			str += "\n" + instance.GetString(EString.eAnimalInfo_CHERRY);
			str = str.Replace("[0]", (in_info.propertyPower2 * 10).ToString());
		} else if(in_info._property2 == AnimalProperty.RAINBOW) {
			str += "\n" + instance.GetString(EString.eAnimalInfo_RAINBOW);
			str = str.Replace("[0]", in_info.propertyPower2.ToString());
		} else if(in_info._property2 == AnimalProperty.DRAINBOW) {
			str += "\n" + instance.GetString(EString.eAnimalInfo_DRAINBOW);
			str = str.Replace("[0]", in_info.propertyPower2.ToString());
		} else if(in_info._property2 == AnimalProperty.SUPERBOMB) {
			str += "\n" + instance.GetString(EString.eAnimalInfo_SBOMB);
			str = str.Replace("[0]", in_info.propertyPower2.ToString());
		} else if(in_info._property2 == AnimalProperty.TIME) {
			str += "\n" + instance.GetString(EString.eAnimalInfo_TIME);
			str = str.Replace("[0]", in_info.propertyPower2.ToString());
		} else if(in_info._property2 == AnimalProperty.SCOREBONUS) {
			str += "\n" + instance.GetString(EString.eAnimalInfo_ScoreBonus);
			str = str.Replace("[0]", in_info.propertyPower2.ToString());
		} 
		
		return str;
	}
	
 	public static int bossThunderMakeCount { get; set; }
 	
	public static int _callAnimalCount { get; set; }
	
	private void ResetBossData() {
		bossThunderMakeCount = 0;
	}
	
#endregion

#region Boss
	static int[] _bossKeyMake = new int[15] {5, 50, 100, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1};
	static int[] _bossThunderMake = new int[10] {1, 2, 3, 4, 5, 6, 7, 8, 9, 10};
	static int _bossThunderPower = 100;
	static int _bossHP = -1; // 보스의 HP
	static int _bossHPMax = 999999; // 결사전 용 보스의 HP MAX
	static int _bossSlot = -1; // 보스가 공격하는 슬롯
	static int _bossAtk = -1; // 보스의 공격력
	static int _bossAtkTmp = -1;
	public static bool _isBossStage = false;
	
	static int mDailyMissionType = -1;
	static int mDailyMissionClearFlag = -1;
	
	public static int[] bossKeyMake {
		get { return _bossKeyMake; }
		set { _bossKeyMake = value; }
	}
	
	public static int[] bossThunderMake {
		get { return _bossThunderMake; }
		set { _bossThunderMake = value; }
	}
	
	public static int bossThunderPower {
		get { return _bossThunderPower; }
		set { _bossThunderPower = value; }
	}
	
	public static int _dailyPlayCount { get; set; }
	public static int _bossKeyCount { get; set; }
	
	public static int bossHP {
		get { return _bossHP; }
		set { _bossHP = value; }
	}
	
	public static int _bossPrevHp { get; set; }
	
	public static int bossHPMax {
		get { return _bossHPMax; }
		set { _bossHPMax = value; }
	}
	
	public static int _bossCount { get; set; }
	
	public static int bossSlot {
		get { return _bossSlot; }
		set { _bossSlot = value; }
	}
	
	public static int bossAtk {
		get { return _bossAtk; }
		set { _bossAtk = value; }
	}
	
	public static int bossAtkTmp {
		get { return _bossAtkTmp; }
		set { _bossAtkTmp = value; }
	}
	
	/// <summary>
	/// Determines whether this instance is boss stage.
	/// </summary>
	public static bool IsBossStage() {
		return _isBossStage;
	}
	
	public static bool _bossClear { get; set; }
	public static bool _isCurrBoss { get; set; }
	public static int _ball { get; set; }
	public static int _bossKillLevel { get; set; }
	
#endregion

#region Mission
	/// <summary>
	///  daily mission 두더지아웃
	/// </summary> 
	public static bool _dailyMissionOn { get; set; }
	
	public static int _dailyMissionType {
		get { return mDailyMissionType; }
		set { mDailyMissionType = value; }
	}
	
	public static int _dailyMissionTime { get; set; }
	public static long _dailyMissionTarget { get; set; }
	public static long _dailyMissionCount { get; set; }
	public static long _dailyMissionCountOld { get; set; }
	
	public static int _dailyMissionClearFlag {
		get { return mDailyMissionClearFlag; }
		set { mDailyMissionClearFlag = value; }
	}
	
	public static int _dailyMissionExtraValue { get; set; }
	
	/// <summary>
	/// An empty or null array turns the mission off. Otherwise only the first mission is used. On
	/// login, the old count equals the server's current value, so no progress shows. On later
	/// updates, the old count keeps the previous local count, so callers can compare it against the
	/// new one.
	/// </summary>
	public static void SetMissionInfo(MissionInfo[] ami, bool login) {
		if(ami == null || ami.Length <= 0) {
			_dailyMissionOn = false;
			_dailyMissionCount = 0;
			_dailyMissionClearFlag = 0;
		}
		
		if(ami != null && 0 < ami.Length) {
			MissionInfo mi = ami[0];
			_dailyMissionOn = true;
			_dailyMissionType = mi.theme;
			_dailyMissionTime = (int)mi.endts;
			_dailyMissionTarget = mi.targetValue;
			_dailyMissionClearFlag = mi.clearflg;
			_dailyMissionExtraValue = mi.extraValue;
			
			if(login) _dailyMissionCountOld = mi.currValue;
			else _dailyMissionCountOld = _dailyMissionCount;
			
			_dailyMissionCount = mi.currValue;
		}
	}
#endregion
	
#region Daily Item
	static bool _hasGivenDailyFreeSpinItem = true;
	
	public static bool hasGivenDailyFreeSpinItem {
		get { return _hasGivenDailyFreeSpinItem; }
		set { _hasGivenDailyFreeSpinItem = value; }
	}

#endregion

#region Friends Event
	public List<EventFriends> _EventFriendsData = new List<EventFriends>(); // 친구 이벤트 정보
	public static bool _efriends { get; set; }
	
	public int[] _fScore { get; set; }
	public GemToCherryNew[] _GemToCherryDataNew { get; set; }
#endregion

#region Font
  	public UIFont	_titleFont_j;
	public UIFont	_shadowFont_j;
	public UIFont	_outLineFont_e;
#endregion
	
#region Game
	public static SystemLanguage systemLanguage = SystemLanguage.Korean;
	
	public static bool _fromGameStage = false;
	
	public static string _stageLoadingName = string.Empty;
	
	[NonSerialized] public StringArrayData _stringData;
	
	public static readonly int _itemShopOpenlevel = 3;
	
	/// <summary>
	/// Board layout: a 7 by 6 block grid, with spacing and start offsets in UI units.
	/// </summary>
	public static readonly float _blockSize = 75.0f;
	public static readonly Vector2 _blockAnimalSize = new Vector2(108.0f, 108.0f);
	public static readonly float _blockOffsetX = 82.0f;
	public static readonly float _blockOffsetY = 94.5f;
	public static readonly float _blockStartY = 79.0f;
	public static readonly int _blockWidthCount = 7;
	public static readonly int _blockHeightCount = 6;
	public static readonly int _maxSlotCount = 3;
	public static bool _vibrate = false;
	public static readonly int _renderQueueEffect = 3001;
	public static readonly int _renderQueuePopup = 3900;
	
	[NonSerialized] public bool _isBlockUpgradeTutorial;
	[NonSerialized] public bool _tutorialBlockUpgrade;
	[NonSerialized] public bool _tutorialAnimalBuy;
	[NonSerialized] public bool _tutorialAnimalBuy_Use;
	[NonSerialized] public bool _tutorialItemShop;
	[NonSerialized] public bool _tutorialSpinItem;
	
	/// <summary>
	/// Loads the scene.
	/// </summary>
	/// <param name='in_name'>
	/// In_name.
	/// </param>
	public static void LoadingScene(string in_name) {
		_stageLoadingName = in_name;
		
		GameObject prefab = null;
		// The int overload of Random.Range excludes its maximum, so this picks 0, 1 or 2, and each
		// loading prefab is equally likely.
		int _ranNum = UnityEngine.Random.Range(0, 3);

		if(_ranNum == 0) {
			prefab = Resources.Load("Prefab/SceneLoading1") as GameObject;
		} else if(_ranNum == 1) {
			prefab = Resources.Load("Prefab/SceneLoading2") as GameObject;
		} else {
			prefab = Resources.Load("Prefab/SceneLoading3") as GameObject;
		}
		
		Instantiate(prefab);
	}
#endregion

#region LightNap

	static float mComboScore = 0.1f;
	static int _rainbowMakeScore = 80;
	static int _rainbowMakeAddScore = 50;
	static int _pangScore = 10;
	static float _pangScoreScale1 = 1.5f;
	static float _pangScoreScale2 = 2.0f;
	static int _randomItemCost = 5;
	static int _bonusItemCost = 35;
	static int _bonusItemPremiumCost = 50;
	static float _bossBonusScore = 0.1f;
	static float _blockAttackScore = 1.0f;
	static int _fpEventAnimalMaxLevel = 5;
	static int _fpEventBear = 0;
	static int _showOffFp = 10;
	static float _userEx1 = 55.0f;
	static float _userEx2 = 7.0f;
	static float _userEx3 = 30.0f;
	static int _spinItemCost_old = 5;
	static int _spinItemCost = 5;
	static float _userEx2Low = 2.0f;
	static float _userEx3Low = 30.0f;
	static float _bunusScore1 = 0.05f;
	static float _bunusScore2 = 0.01f;
	static float _animalAttackScore = 1.0f;
	static int _bossRdCherryMax = 1000;
	static float _animalPowerUp = 0.05f;
	static int _maxLevel = 40;
	
	public static string likeAddress = string.Empty;
	public static string klUrl = string.Empty;
	public static string leagueInfoUrl = string.Empty;
	
	public static int _ed = 0;
	public static int _edBall = 0;
	public static int _currBall = 0;
	public static bool _isEdFirst = false;

	/// <summary>
	/// 블록이 튀는 딜레이 시간. 이게 더큰쪽이 나중에 나온다.
	/// </summary>
	public static float _pangFirstDelay  = 0.2f;
	
	/// <summary>
	/// 블록이 튀는 딜레이 시간. 이게 더큰쪽이 나중에 나온다.
	/// </summary>
	public static float _pangLeftDelay = 0.05f;
	
	public static float _comboScore { 
		get { 
			return mComboScore; 
		} 
		set { 
			mComboScore = value; 
		} 
	}
	
	public static int rainbowMakeScore { 
		get { 
			return _rainbowMakeScore; 
		} 
		set { 
			_rainbowMakeScore = value; 
		} 
	}
	
	public static int rainbowMakeAddScore { 
		get { 
			return _rainbowMakeAddScore; 
		} 
		set { 
			_rainbowMakeAddScore = value; 
		} 
	}
	
	public static int pangScore { 
		get { 
			return _pangScore; 
		} 
		set { 
			_pangScore = value; 
		} 
	}
	
	public static float pangScoreScale1 { 
		get { 
			return _pangScoreScale1; 
		} 
		set { 
			_pangScoreScale1 = value; 
		} 
	}
	
	public static float pangScoreScale2 { 
		get { 
			return _pangScoreScale2; 
		} 
		set { 
			_pangScoreScale2 = value; 
		} 
	}
	
	public static int randomItemCost { 
		get { 
			return _randomItemCost; 
		} 
		set { 
			_randomItemCost = value; 
		} 
	}
	
	public static int bonusItemCost { 
		get { 
			return _bonusItemCost; 
		} 
		set { 
			_bonusItemCost = value; 
		} 
	}
	
	public static int bonusItemPremiumCost { 
		get { 
			return _bonusItemPremiumCost; 
		} 
		set { 
			_bonusItemPremiumCost = value; 
		} 
	}
	
	public static float bossBonusScore { 
		get { 
			return _bossBonusScore; 
		} 
		set { 
			_bossBonusScore = value; 
		} 
	}
	
	public static float blockAttackScore { 
		get { 
			return _blockAttackScore; 
		} 
		set { 
			_blockAttackScore = value; 
		} 
	}
	
	public static int fpEventAnimalMaxLevel { 
		get { 
			return _fpEventAnimalMaxLevel; 
		} 
		set { 
			_fpEventAnimalMaxLevel = value; 
		} 
	}
	
	public static int fpEventBear { 
		get { 
			return _fpEventBear; 
		} 
		set { 
			_fpEventBear = value; 
		} 
	}
	
	public static int showOffFp { 
		get { 
			return _showOffFp; 
		} 
		set { 
			_showOffFp = value; 
		} 
	}
	
	public static float userEx1{ 
		get { 
			return _userEx1; 
		} 
		set { 
			_userEx1 = value; 
		} 
	}
	
	public static float userEx2{ 
		get { 
			return _userEx2; 
		} 
		set { 
			_userEx2 = value; 
		} 
	}
	
	public static float userEx3{ 
		get { 
			return _userEx3; 
		} 
		set { 
			_userEx3 = value; 
		} 
	}
	
	public static int spinItemCost_old { 
		get { 
			return _spinItemCost_old; 
		} 
		set { 
			_spinItemCost_old = value; 
		} 
	}
	
	public static int spinItemCost { 
		get { 
			return _spinItemCost; 
		} 
		set { 
			_spinItemCost = value; 
		} 
	}
	
	public static float userEx2Low{ 
		get { 
			return _userEx2Low; 
		} 
		set { 
			_userEx2Low = value; 
		} 
	}
	
	public static float userEx3Low{ 
		get { 
			return _userEx3Low; 
		} 
		set { 
			_userEx3Low = value; 
		} 
	}
	
	public static float bunusScore1{ 
		get { 
			return _bunusScore1; 
		} 
		set { 
			_bunusScore1 = value; 
		} 
	}
	
	public static float bunusScore2{ 
		get { 
			return _bunusScore2; 
		} 
		set { 
			_bunusScore2 = value; 
		} 
	}
	
	public static float animalAttackScore{ 
		get { 
			return _animalAttackScore; 
		} 
		set { 
			_animalAttackScore = value; 
		} 
	}
	
	public static int bossRdCherryMin { get; set; }
	
	public static int bossRdCherryMax{ 
		get { 
			return _bossRdCherryMax; 
		} 
		set { 
			_bossRdCherryMax = value; 
		} 
	}
	
	public static float animalBonus { get; set; }
	
	public static float animalPowerUp { 
		get { 
			return _animalPowerUp; 
		} 
		set { 
			_animalPowerUp = value; 
		} 
	}

	/// <summary>
	/// Masked with mk and offset 101, and included in the checksum.
	/// </summary>
	public static int _fpRetryPrice { 
		get { 
			_Check();
			return mFpRetryPrice - 101 ^ mk; 
		} 
		set { 
			mFpRetryPrice = 101 + (value ^ mk); 
			__ST__();
		} 
	}
	
	public static bool _fpRetryEvent { get; set; }
	
	public static int maxLevel { 
		get { 
			return _maxLevel; 
		}
		set { 
			_maxLevel = value;
		}
	}
	
	static string _appVersion;
	
	/// <summary>
	/// Loaded once from the "bui" text resource and cached afterwards.
	/// </summary>
	public static string appVersion { 
		get {
			if(_appVersion == null)
				_appVersion = Resources.Load<TextAsset>("bui").text;
			 
			return _appVersion;
		} 
	}
	
	static string _cdnAddress = "http://game.example/public/";
	public static string cdnAddress { get { return _cdnAddress; } set { _cdnAddress = value; } }

	public static int osInfo = 2;
	public static bool _gamePause = false;
	public static float _deltaTime = 0.0f;
	public static float _deltaTimeNoScale = 0.0f;
	public static DateTime server_date = DateTime.Now;
	public static Vector3 _mousePos = Vector3.zero;
	public static Vector3 _mouseDeltaPos = Vector3.zero;
	public static bool _touching = false;
	/// <summary>
	/// The touch being tracked; -1 means none. Only the first finger that goes down is followed
	/// until it lifts.
	/// </summary>
	private int fingerId = -1;
	public static string localPath;
	public static string globalPath = string.Empty;
	public static FirstViewType _firstViewType = FirstViewType.eRanking;

	public static bool IsBonusStage() {
		return _isBonusStage;
	}
#endregion
	
#region Player
	/// <summary>
	/// Logging when the key is 0 marks any read made before Awake has run.
	/// </summary>
	public static int mk
	{
		get {
			if(_mk == 0)
			{
				Debug.LogError("_mk == 0");
			}
			
			return _mk;
		}
	}
	
	/// <summary>
	/// Must run after every write to a masked field. Otherwise the next _Check sees a stale cs and
	/// raises csf. The sum adds the stored masked values, and int overflow wraps in the default
	/// unchecked context.
	/// </summary>
	private static void __ST__()
	{
		int tmpCS = mRewardItemKeyCount + mExp + mRecommendGemMy + mRecommendGemFriend + mSynthesisP_Cost + mSynthesisG_Cost
				+ mSynthesisS_Cost + mSynthesisP + mSynthesisG + mSynthesisS
				+ mFeverCount + mRainbowPoint + mFPoint + HaviCount + mMaxBlockLevel + mFpRetryPrice +
				
				mScore + mCherryCount + mLeftGameTime + mComboCount
				+ mUserUpgrade + mLevel +mUserExp + mallCherryCount + mbestScore + mbestBestScore + mGemCount + mSummonsPrice;
		
		cs = tmpCS ^ mk;
	}
	
	/// <summary>
	/// Recomputes the same sum as __ST__ and compares it under the same mk.
	/// </summary>
	private static void _Check()
	{
		int tmpCS = mRewardItemKeyCount + mExp + mRecommendGemMy + mRecommendGemFriend + mSynthesisP_Cost + mSynthesisG_Cost
				+ mSynthesisS_Cost + mSynthesisP + mSynthesisG + mSynthesisS
				+ mFeverCount + mRainbowPoint + mFPoint + HaviCount + mMaxBlockLevel + mFpRetryPrice + 
				
				mScore + mCherryCount + mLeftGameTime + mComboCount
				+ mUserUpgrade + mLevel + mUserExp + mallCherryCount + mbestScore + mbestBestScore + mGemCount + mSummonsPrice;
		
		// _startTime stays -1 until the first Update, so mismatches before that frame are ignored.
		if((cs != (tmpCS ^ mk)) && _startTime >= 0) {
			csf = true;
		}
	}
	
	/// <summary>
	/// Key 0 with offset 221. With key 5 and score 10, the setter stores 221 + 15 = 236, and the
	/// getter returns (236 - 221) ^ 5 = 10. If the addition wraps past int.MaxValue, the
	/// subtraction wraps back, so the round trip still holds.
	/// </summary>
	public static int _score { 
		get { 
			_Check();
			return mScore - 221 ^ (int)_xorKeyList[0]; 
		} 
		set { 
			mScore = 221 + (value ^ (int)_xorKeyList[0]); 
			__ST__(); 
		} 
	}
	
	public static int _cherryCount {
		get { 
			_Check();
			return mCherryCount - 345 ^ (int)_xorKeyList[1];
		}
		
		set { 
			mCherryCount = 345 + (value ^ (int)_xorKeyList[1]); 
			__ST__();
		}
	}
	
	public static int _rewardItemKeyCount {
		get { 
			_Check();
			return mRewardItemKeyCount - 345 ^ mk;
		}
		
		set {
			mRewardItemKeyCount = 345 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _rewardItemGemCount {
		get {
			_Check();
			return mRewardItemGemCount - 345 ^ mk;
		}
		
		set {
			mRewardItemGemCount = 345 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _rewardItemAnimalTicketCount {
		get {
			_Check();
			return mRewardItemAnimalTicketCount - 345 ^ mk;
		}
		
		set {
			mRewardItemAnimalTicketCount = 345 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _exp {
		get { 
			_Check();
			return mExp - 118 ^ (int)_xorKeyList[12]; 
		}
		
		set { 
			mExp = 118 + (value ^ (int)_xorKeyList[12]);
			__ST__();
		}
	}
	
	static float _expPercent = 0.3f;
	
	public static float ExpPercent { 
		get { 
			return _expPercent; 
		} 
	}
	
	public static bool _rankingUp = false;
	
	public static float totalPlayTime = 0.0f;
	
	public static bool _isSynEvent = false;
	
	/// <summary>
	/// Stored XORed with mk by Start, so these return GAME_TIME and 30 only after Start has run.
	/// </summary>
	public static int _gameTime { 
		get {
			return mGameTime ^ mk;
		} 
	}
	
	public static int _bonusGameTime { 
		get {
			return mBonusGameTime ^ mk;
		} 
	}
	
	/// <summary>
	/// Stored as whole ten-thousandths of a second. For example, 60.0 becomes 600000 before masking
	/// with key 2, and reads back as 600000 / 10000.0 = 60.0. Finer fractions are truncated by the
	/// int cast.
	/// </summary>
	public static float _leftGameTime {
		get {
			_Check();
			return ((mLeftGameTime - 3) ^ (int)_xorKeyList[2]) / 10000.0f;
		}
		
		set {
			mLeftGameTime = 3 + (((int)(value * 10000.0f)) ^ (int)_xorKeyList[2]);
			__ST__();
		}
	}
	
	public static int _maxComboCount { get; set; }
	
	/// <summary>
	/// Key 3 with offset 446; it is reset to 0 by ResetStaticData each round.
	/// </summary>
	public static int _comboCount {
		get {
			_Check();
			return mComboCount - 446 ^ (int)_xorKeyList[3];
		}
		
		set {
			mComboCount = 446 + (value ^ (int)_xorKeyList[3]);
			__ST__();
		}
	}
	
	public static int _recommendGemMy {
		get {
			_Check();
			return mRecommendGemMy - _numberXorTargetVariable ^ mk;
		}
		
		set {
			mRecommendGemMy = _numberXorTargetVariable + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _recommendGemFriend {
		get {
			_Check();
			return mRecommendGemFriend - _numberXorTargetVariable ^ mk;
		}
		
		set {
			mRecommendGemFriend = _numberXorTargetVariable + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _synthesisP_Cost {
		get {
			_Check();
			return mSynthesisP_Cost - 123 ^ mk;
		}
		
		set {
			mSynthesisP_Cost = 123 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _synthesisG_Cost {
		get {
			_Check();
			return mSynthesisG_Cost - 123 ^ mk;
		}
		
		set {
			mSynthesisG_Cost = 123 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _synthesisS_Cost {
		get {
			_Check();
			return mSynthesisS_Cost - 123 ^ mk;
		}
		
		set {
			mSynthesisS_Cost = 123 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _synthesisP {
		get {
			_Check();
			return mSynthesisP - 123 ^ mk;
		}
		
		set {
			mSynthesisP = 123 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _synthesisG {
		get {
			_Check();
			return mSynthesisG - 123 ^ mk;
		}
		
		set {
			mSynthesisG = 123 + (value ^ mk);
			__ST__();
		}
	}
	
	public static int _synthesisS {
		get {
			_Check();
			return mSynthesisS - 123 ^ mk;
		}
		
		set {
			mSynthesisS = 123 + (value ^ mk);
			__ST__();
		}
	}
	
	/// <summary>
	/// The fever count and the rainbow point below use keys 15 and 16 with their own offsets.
	/// </summary>
	public static int _feverCount {
		get {
			_Check();
			return mFeverCount - 123 ^ (int)_xorKeyList[15];
		}
		
		set {
			mFeverCount = 123 + (value ^ (int)_xorKeyList[15]);
			__ST__();
		}
	}
	
	public static float _comboTimer { get; set; }
	
	public static int _rainbowCount { get; set; }
	
	public static int _rainbowPoint {
		get {
			_Check();
			return mRainbowPoint - 435 ^ (int)_xorKeyList[16];
		}
		
		set {
			mRainbowPoint = 435 + (value ^ (int)_xorKeyList[16]);
			__ST__();
		}
	}
	
	public static bool _fever { get; set; }
	
	public static float _feverTimer { get; set; }
	
	public static float _animalFeverTime { get; set; }
	
	public static bool _starMode { get; set; }
	
	public static float _starModeTimer { get; set; }
	
	public static int _debugBlockAttackCount { get; set; }
	public static int _debugBlockPangScore { get; set; }
	public static int _debugBlockAttackScore { get; set; }
	public static int _debugMonsterScore { get; set; }
	public static int _debugAnimalScore { get; set; }
	public static int _bossKillCount { get; set; }
	
	public static bool scene_levelUp { get; set; }
	
	static float _starModeLen = 8.0f;
	static float _starModePower = 0.8f;
	
	public static float starModeLen {
		get { return _starModeLen; }
		set { _starModeLen = value; }
	}
	
	public static float starModePower {
		get { return _starModePower; }
		set { _starModePower = value; }
	}
#endregion
	
#region PowerUp
	public static bool _specialDoubleRainbow { get; set; }
	public static bool _itemFriendPower { get; set; }
	public static bool _itemAddRainbow { get; set; }
	public static bool _itemfeverTime { get; set; }
	public static bool _itemGameTime { get; set; }
	public static bool _itemRemoveColor { get; set; }
	public static bool _itemSuperBomb { get; set; }
	public static bool _itemSpin_paint { get; set; }
	public static bool _itemSpin_blueberry { get; set; }
	public static bool _itemSpin_star { get; set; }
	
	public static int _newEvent { get; set; }
	public static int _newCaffe { get; set; }

	public static int _itemCoin { get; set; }
	public static int _itemFPoint { get; set; }
	public static bool _itemSpecialItem { get; set; }
	public static int _retentionTS { get; set; }

	public static void PowerUpItemReset() {
		_itemFriendPower = false;
		_itemRemoveColor = false;
		_itemSuperBomb = false;
		_itemfeverTime = false;
		_itemGameTime = false;
		_itemAddRainbow = false;
		_specialDoubleRainbow = false;
	}
#endregion

#region ResultEvent
	static float _gameEventCherry = 1.0f;
	static float _gameEventEx = 1.0f;
	static float _gameEndItemShowPercentage = 0.7f;
	
	public static float gameEventCherry { 
		get { 
			return _gameEventCherry; 
		} 
		set { 
			_gameEventCherry = value; 
		} 
	}
	
	public static float gameEventEx  { 
		get { 
			return _gameEventEx; 
		} 
		set { 
			_gameEventEx = value; 
		} 
	}
	
	public static bool _gameEventBlueberry { get; set; }
	public static bool _checkItemBlueBerry { get; set; }
	
	public static float gameEndItemShowPercentage { 
		get { 
			return _gameEndItemShowPercentage; 
		} 
		set { 
			_gameEndItemShowPercentage = value; 
		} 
	}
	
	public static int _cherrySpinGemPrice { get; set; }
#endregion
	
#region Ranking
	public static bool scene_rankingUp = false;
	
	public static bool bReviewEvent = false;
	
	public static Protocol_Start _gameStartEvent = new Protocol_Start();
	
	static int __myBestScore = 0;
	static int __myBestScoreDefault = 500000;
	static int __beforeBestScore = 0;
	static int _vsBossSuppJewel = 7;
	static int _vsBossSuppCherry = 3000;
	
	public static int _maxRecordCnt { get; set; }
	
	public static int _myBestScore { 
		get { 
			return __myBestScore; 
		} 
		set { 
			__myBestScore = value; 
		}
	}
	
	public static int _myBestScoreDefault {
		get { 
			return __myBestScoreDefault; 
		} 
		set { 
			__myBestScoreDefault = value;
		} 
	}
	
	public static int _beforeBestScore { 
		get {
			return __beforeBestScore; 
		} 
		set { 
			__beforeBestScore = value; 
		} 
	}
	
	public static int vsBossSuppJewel { 
		get { 
			return _vsBossSuppJewel; 
		} 
		set { 
			_vsBossSuppJewel = value; 
		} 
	}
	
	public static int vsBossSuppCherry { 
		get { 
			return _vsBossSuppCherry; 
		} 
		set { 
			_vsBossSuppCherry = value; 
		} 
	}
	
	public static bool isSuppFree { get; set; }
#endregion
	
#region Server
	/// <summary>
	/// Set by _Check when the checksum no longer matches. ComputeTimeout acts on it once a login
	/// response exists.
	/// </summary>
	public static bool csf { get; set; }
	
	static int _serverTime = 0;
	/// <summary>
	/// Local tick count at the last ResetTime; GetTime measures from it.
	/// </summary>
	static long serverTime_updataTime = 0;
	/// <summary>
	/// The Unix epoch, used to turn serverTime seconds into a DateTime.
	/// </summary>
	public static DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
	
	public static LoginResponse loginResponse = null;
	/// <summary>
	/// Set by the first Awake; a later copy of the object destroys itself instead.
	/// </summary>
	public static Global instance = null;
	
	public static string platformID { get; set; }

	public static int serverTime {
		get { 
			return _serverTime; 
		} 
		set { 
			_serverTime = value; 
		} 
	}

	/// <summary>
	/// Local whole seconds since SetCloverInfo last recorded _cloverTimerS.
	/// </summary>
	public static int GetCloverElapsedSeconds() {
		return (int)((DateTime.Now.Ticks - _cloverTimerS) / TimeSpan.TicksPerSecond);
	}
	
	/// <summary>
	/// _cloverTimer is the server time at which clovers are full. remain is the number of seconds
	/// from the sync until then, and 5*delta - remain - granted*delta is the recharge progress at
	/// sync, beyond the clovers already counted. Example: delta 720, 3 clovers, full 1000 s after
	/// sync: 3600 - 1000 - 2160 = 440. After 280 more seconds this earns 720, which is one clover.
	/// </summary>
	public static int GetCloverEarnedSeconds() {
		int remain = _cloverTimer - (GetTime() - GetCloverElapsedSeconds());
		int cloverTimeSecond = (5 * cloverReloadDelta) - remain - (_grantedCloverCount * cloverReloadDelta);
		int earnedSeconds = GetCloverElapsedSeconds() + cloverTimeSecond;

		return earnedSeconds;
	}
	
	/// <summary>
	/// Raising the granted count lowers future GetCloverEarnedSeconds results by delta per clover,
	/// so a clover is never given twice.
	/// </summary>
	public static void AddGrantedClovers(int count) {
		_grantedCloverCount += count;
	}
	
	/// <summary>
	/// Server seconds at the last sync plus local seconds since then. After ResetTime(1000), a call
	/// made 30 seconds later returns 1030.
	/// </summary>
	public static int GetTime() {
		return (int)((DateTime.Now.Ticks - serverTime_updataTime) / TimeSpan.TicksPerSecond) + _serverTime;
	}
	
	/// <summary>
	/// Same as GetTime, shifted ahead by nine hours (32400 s).
	/// </summary>
	public static int GetTime9() {
		return (int)((DateTime.Now.Ticks - serverTime_updataTime) / TimeSpan.TicksPerSecond) + _serverTime + (60 * 60 * 9);
	}
	
	/// <summary>
	/// After the nine-hour shift, time2 counts seconds from DateTime's year-1 origin, which falls
	/// on a Monday. Taking the remainder by 604800 (one week) therefore snaps to Monday 00:00.
	/// Adding _rankResetHour gives this week's reset, and one week is added if that moment has
	/// already passed. It uses serverTime as last synced, not GetTime.
	/// </summary>
	public static System.DateTime GetRankResetTime() {
		DateTime tmpDate = new DateTime(dtDateTime.Ticks + (serverTime * TimeSpan.TicksPerSecond));
		tmpDate = tmpDate.AddHours(9.0);
		long time2 = tmpDate.Ticks / TimeSpan.TicksPerSecond;
		long time = time2 - (time2 % 604800) + _rankResetHour * 3600 ;
		if(time2 > time) time += 604800;
		return new DateTime(time * TimeSpan.TicksPerSecond);
	}
	
	/// <summary>
	/// Runs the same reset-time calculation, then drops the time of day.
	/// </summary>
	public static long GetRankResetTimeInt() {
		DateTime tmpDate = new DateTime(dtDateTime.Ticks + (serverTime * TimeSpan.TicksPerSecond));
		tmpDate = tmpDate.AddHours(9.0);
		long time2 = tmpDate.Ticks / TimeSpan.TicksPerSecond;
		long time = time2 - (time2 % 604800) + _rankResetHour * 3600 ;
		if(time2 > time) time += 604800;
		DateTime tmpDate1 = new DateTime(time * TimeSpan.TicksPerSecond);
		// Packs year, month and day as Year*10000 + Month*100 + Day.
		int cur = (tmpDate1.Year * 10000) + (tmpDate1.Month * 100) + (tmpDate1.Day);
		return cur;
	}
	
	/// <summary>
	/// A negative result means in_time is already in the past.
	/// </summary>
	public static int LeftTime(int in_time) {
		return (in_time - GetTime());
	}
	
	/// <summary>
	/// Call this on every server time sync so that GetTime and everything built on it stays
	/// anchored.
	/// </summary>
	public static void ResetTime(int in_time) {
		serverTime = in_time;
		serverTime_updataTime = DateTime.Now.Ticks;
	}
	
	/// <summary>
	/// Copies the same-named fields one to one.
	/// </summary>
	public static BalanceInfo ConvertUserInfo(UserInfoType ui) {
		return new BalanceInfo() {
			blev = ui.blev,
			clover = ui.clover,
			coin = ui.coin,
			djspin = ui.djspin,
			exp = ui.exp,
			f1 = ui.f1,
			f2 = ui.f2,
			f3 = ui.f3,
			f4 = ui.f4,
			f5 = ui.f5,
			f6 = ui.f6,
			f7 = ui.f7,
			f8 = ui.f8,
			f9 = ui.f9,
			f10 = ui.f10,
			fp = ui.fp,
			fprsummonets = ui.fprsummonets,
			fsummonets = ui.fsummonets,
			havicnt = ui.havicnt,
			jewel = ui.jewel,
			lev = ui.lev,
			mlev = ui.mlev,
			scnt = ui.scnt,
			spoint = ui.spoint
		};
	}
	
	/// <summary>
	/// Turns the exception enum values into ints in argument order; no arguments gives an empty
	/// list.
	/// </summary>
	public static List<int> MakeExceptionList(params NetworkException[] exceptionArray) {
		List<int> list = new List<int>();
		foreach(NetworkException exception in exceptionArray) {
			list.Add((int)exception);
		}
		return list;
	}
#endregion
	
#region Stage
	public static int _storyBookPage { get; set; }
	public static int _storyBookPiece { get; set; }
	public static int _storyBookTime { get; set; }
	public static int _storyBookProgress { get; set; }
	
	/// <summary>
	/// Key 5 with offset 644. The exp, best-score, best-best-score and gem fields below use keys 6,
	/// 8, 9 and 10 with their own offsets.
	/// </summary>
	public static int _level { 
		get { 
			_Check();
			return mLevel - 644 ^ (int)_xorKeyList[5];
		} 
		set { 
			mLevel =  644 + (value ^ (int)_xorKeyList[5]);
			__ST__();
		} 
	}
	
	public static int _userExp { 
		get {
			_Check();
			return mUserExp - 888 ^ (int)_xorKeyList[6]; 
		} 
		
		set { 
			mUserExp = 888 + (value ^ (int)_xorKeyList[6]);
			__ST__();
		} 
	}
	
	public static int _bestScore { 
		get {
			_Check();
			return mbestScore - 216 ^ (int)_xorKeyList[8]; 
		} 
		set { 
			mbestScore = 216 + (value ^ (int)_xorKeyList[8]); 
			__ST__();
		} 
	}
	
	public static int _bestBestScore { 
		get { 
			_Check();
			return mbestBestScore - 202 ^ (int)_xorKeyList[9]; 
		} 
		set { 
			mbestBestScore = 202 + (value ^ (int)_xorKeyList[9]); 
			__ST__();
		} 
	}
	
	/// <summary>
	/// Uses key 7 with no offset, unlike its neighbours.
	/// </summary>
	public static int _allCherryCount {
		get {
			_Check();
			return mallCherryCount ^ (int)_xorKeyList[7];
		}
		
		set {
			mallCherryCount = value ^ (int)_xorKeyList[7];
			__ST__();
		}
	}
	
	public static int _gemCount { 
		get {
			_Check();
			return mGemCount - 5 ^ (int)_xorKeyList[10]; 
		}
		set { 
			mGemCount = 5 + (value ^ (int)_xorKeyList[10]);
			__ST__();
		} 
	}
	
	public static int _FPoint { 
		get {
			_Check();
			return mFPoint - 546 ^ mk;
		} 
		set { 
			mFPoint = 546 + (value ^ mk); 
			__ST__();
		} 
	}
	
	/// <summary>
	/// HaviCount and mFPoint are public. A write that skips these setters does not refresh cs, and
	/// the next _Check then raises csf.
	/// </summary>
	public static int _haviCount { 
		get {
			_Check();
			return HaviCount - 5 ^ mk; 
		} 
		set { 
			HaviCount = 5 + (value ^ mk);
			__ST__();
		} 
	}
	
	public static bool _isCreditStage = false;
	
	public static bool IsCreditStage() {
		return _isCreditStage;
	}
	
	/// <summary>
	/// Writes go through the masked setters, so the keys from Awake must already exist.
	/// </summary>
	private void InitUserData()  {
		_level = 2;
		_userExp = 0;
		_bestScore = 0;
		_bestBestScore = 0;
		_allCherryCount = 0;
		_gemCount = 0;
	} 
	
	/// <summary>
	/// Exp needed for the next level. Levels up to 10 use the Low divisors. Level 10 gives
	/// (10+55)*(10/2)*30 = 9750, and level 11 gives (66)*(11/7)*30, which truncates to 3111. _level
	/// divided by a float is float division.
	/// </summary>
	public int GetExData() {
		if(_level <= 10) {
			return (int)((_level + userEx1) * (_level / userEx2Low) * userEx3Low);
		} else {
			return (int)((_level + userEx1) * (_level / userEx2) * userEx3);
		}
	}
	
	/// <summary>
	/// Compares the level before overwriting it, so scene_levelUp marks a change. The upgrade is
	/// capped at maxBlockLevel, the boss kill level at the _bossData count, and the slot count to
	/// 0..3. It needs instance to be set.
	/// </summary>
	public static void SetBalance(BalanceInfo balance) {
		Debug.Log(string.Format("Global::{0} - Global._userExp : {1}", new System.Diagnostics.StackFrame(0, true).GetMethod().Name, _userExp));
		Debug.Log(string.Format("Global::{0} - balance.exp : {1}", new System.Diagnostics.StackFrame(0, true).GetMethod().Name, balance.exp));
		
		scene_levelUp = false;
		if(_level != balance.lev) {
			scene_levelUp = true;
		}		
		
		_level	 		= balance.lev;
		_FPoint 		= balance.fp;
		
		_userExp 		= balance.exp;
		_allCherryCount = balance.coin;
		_gemCount		= balance.jewel;
		
		_userUpgrade 	= Mathf.Min(balance.blev, maxBlockLevel);
		_bossKillLevel 	= Mathf.Min(balance.mlev, instance._bossData.Count);
		
		_slotCount 		= Mathf.Clamp(balance.scnt, 0, _maxSlotCount);

		_haviCount 		= balance.havicnt;
		
		SetCloverInfo(balance.clover, balance.cloverts);
		SetFreeSummonAnimalTimeStamp(balance.fsummonets);
		SetFreeSummonPremiumAnimalTimeStamp(balance.fprsummonets);
		
		_djspin 		= balance.djspin;
		
		// freeItem[0..9] takes f1 to f10 in order.
		freeItem[0] 	= balance.f1;   
		freeItem[1] 	= balance.f2;
		freeItem[2] 	= balance.f3;
		freeItem[3] 	= balance.f4;
		freeItem[4] 	= balance.f5;
		freeItem[5] 	= balance.f6;
		freeItem[6] 	= balance.f7;
		freeItem[7] 	= balance.f8;
		freeItem[8] 	= balance.f9;
		freeItem[9] 	= balance.f10;					
	}
	
	/// <summary>
	/// Resets the local tick baseline that GetCloverElapsedSeconds measures from, so elapsed time
	/// restarts at this sync.
	/// </summary>
	public static void SetCloverInfo(int count, int timer) {
		cloverCount = count;
		// Treats all clovers held at sync as already granted, so earned time counts only toward
		// new ones.
		_grantedCloverCount = count;
		_cloverTimer = timer;
		_cloverTimerS = DateTime.Now.Ticks;
	}
	
	/// <summary>
	/// Seconds until the next clover. With remain 1000 and delta 720, the result is 280. At five or
	/// more clovers' worth, the result is a full delta. A negative remainder (C# % keeps the
	/// dividend's sign) wraps, so -100 gives 620.
	/// </summary>
	public static int GetRemainCloverTime() {
		int remain = _cloverTimer - GetTime();
		int time = remain % cloverReloadDelta;
		int count = remain / cloverReloadDelta;
		
		if(5 <= count) time = cloverReloadDelta;
		
		if(0 > time) return cloverReloadDelta + time;
		
		return time;
	}
	
	/// <summary>
	/// True once at least one whole delta of recharge has built up.
	/// </summary>
	public static bool IsGiveCloverTime() {
		int count = GetCloverEarnedSeconds() / cloverReloadDelta;
		return 0 < count;
	}
	
	/// <summary>
	/// Adds the granted clovers to _grantedCloverCount, so the next GetCloverEarnedSeconds no longer
	/// counts them as due.
	/// </summary>
	public static int GiveClover() {
		// Integer division drops any partial clover, whose seconds stay counted for the next call.
		int count = GetCloverEarnedSeconds() / cloverReloadDelta;
		AddGrantedClovers(count);
		return count;
	}
#endregion

#region Clover
	/// <summary>
	/// Current clover count; Refill and the Clover helpers keep it at no more than five where they
	/// cap it.
	/// </summary>
	static int _cloverCount = 5;
	
	public static int cloverCount {
		get { return _cloverCount; }
		set { _cloverCount = value; }
	}
	
	public static int _cloverTimer { get; set; }
	public static long _cloverTimerS { get; set; }
	public static int _grantedCloverCount { get; set; }
	public static int _clover1day { get; set; }
	public static int _djspin { get; set; }
	public static int _slotCount { get; set; }
	public static int _messagCount { get; set; }
#endregion

#region ShopItem
	/// <summary>
	/// Reads and writes the private _pc string declared further down.
	/// </summary>
	public string playCode {
		get { return _pc; }
		set { _pc = value; }
	}
	
	public bool showAttendancePopup { get; set; }
	
	public ShopItemType spotItem { get; set; }
	
	public static XML_Book _storyBookData { get; set; }
	
	public static int mSpinItem_playCountFree = 20;
	
	public static int _spinItem_playCountFree {
		get { 
			return mSpinItem_playCountFree; 
		} 
		
		set { 
			mSpinItem_playCountFree = value; 
		} 
	}
	
	public static int _spinItem_playCount { get; set; }
	public static int _freview { get; set; }
	public static int _pokowidget { get; set; }
#endregion
	
#region StaticBoost
	/// <summary>
	/// Masked with mk and offset 20. SetBalance uses it to cap _userUpgrade.
	/// </summary>
	public static int maxBlockLevel { 
		get { _Check(); return mMaxBlockLevel - _numberXorTargetVariable ^ mk; } 
		set { mMaxBlockLevel = _numberXorTargetVariable + (value ^ mk); __ST__(); } 
	}
#endregion

#region Gift
	public static bool _GemGift { get; set; }
	public static bool _GemGiftRequest { get; set; }
#endregion

#region Credit
	public static int stageCount { get; set; }
	
#endregion
	
#region Tmp

	public static int _change_pass { get; set; }
	
	public static bool _rankComment { get; set; }
	public static bool _eventCoupon { get; set; }
	public static bool _eventFirstBuy { get; set; }
	
	public static bool _isBonusBlueBerrySnd { get; set; }
	
	public static int _powerUpCost_Rainbow_old = 1000;
	public static int _powerUpCost_Time_old = 1200;
	public static int _powerUpCost_SkipBlock_old = 1500;
	public static int _powerUpCost_SuperBomb_old = 2000;
	public static int _powerUpCost_AllSelect_old = 3000;
	public static int _powerUpCost_FP_old = 20;
	
	public static int powerUpCost_Rainbow_old {
		get { return _powerUpCost_Rainbow_old; }
		set { _powerUpCost_Rainbow_old = value; }
	}
	
	public static int powerUpCost_Time_old {
		get { return _powerUpCost_Time_old; }
		set { _powerUpCost_Time_old = value; }
	}
	
	public static int powerUpCost_SkipBlock_old {
		get { return _powerUpCost_SkipBlock_old; }
		set { _powerUpCost_SkipBlock_old = value; }
	}
	
	public static int powerUpCost_SuperBomb_old {
		get { return _powerUpCost_SuperBomb_old; }
		set { _powerUpCost_SuperBomb_old = value; }
	}
	
	public static int powerUpCost_AllSelect_old {
		get { return _powerUpCost_AllSelect_old; }
		set { _powerUpCost_AllSelect_old = value; }
	}
	
	public static int powerUpCost_FP_old {
		get { return _powerUpCost_FP_old; }
		set { _powerUpCost_FP_old = value; }
	}
	
	public static int powerUpCost_Rainbow { get; set; }
	public static int powerUpCost_Time { get; set; }
	public static int powerUpCost_SkipBlock { get; set; }
	public static int powerUpCost_SuperBomb { get; set; }
	public static int powerUpCost_AllSelect { get; set; }
	public static int powerUpCost_FP { get; set; }
	
	public static bool powerUpCost_Rainbow_event { get; set; }
	public static bool powerUpCost_Time_event { get; set; }
	public static bool powerUpCost_SkipBlock_event { get; set; }
	public static bool powerUpCost_SuperBomb_event { get; set; }
	public static bool powerUpCost_AllSelect_event { get; set; }
	public static bool powerUpCost_FP_event { get; set; }
	
	public static int _luckBlockMakeMin { get; set; }
	public static int _luckBlockMakeMax { get; set; }
	
	public static int _luckBlockScore { get; set; }
	
	public static int _luckLevelBlockMakeMin { get; set; }
	public static int _luckLevelBlockMakeMax { get; set; }
	
	public static bool _makeSuperBomb { get; set; }
	public static bool _isTmpThemeEvent { get; set; }
	
	public static bool _isNstore { get; set; }
	public static bool _isToast { get; set; }
	
	// 重定向测试 start
	public static string gameServerAddress = "http://game.example/svc/";
	public static bool AllowPurchase = true;
	public static bool skipTutorial = false;
	public static string countryCode = "cn";
	// 重定向测试 end
	
#endregion

	public static int _gemToClover { get; set; }
	public static int _gemToClover1Day { get; set; }
	
	public static int mission_BestScoreScaleMin { get; set; }
	public static int mission_BestScoreScaleMax { get; set; }
	
	public static int mission_BossAllMin { get; set; }
	public static int mission_BossAllMax { get; set; }
	
	public static int mission_BossTargetMin { get; set; }
	public static int mission_BossTargetMax { get; set; }
	
	public static int makeBigCherry { get; set; }
	public static int makeBigCherryBS { get; set; }
	
	public static int stoneDamage { get; set; }
	public static int stoneScore { get; set; }
	public static int iceScore { get; set; }
	
	/// <summary>
	/// Money Spin item probability
	///  1 ~ 5 : Jewel
	///  6 ~ 40 : GT_Review	
	/// </summary>
	public static int randomItemPro { get; set; }	
	
	/// <summary>
	/// Candy Spin Item probability
	///  1 : Blueberry
	/// 2 ~  7 : Gem
	///  8 : Bomb
	///  9 : Rainbow Candy
	/// 10 : Star
	/// </summary>
	public static int bonusItemPro { get; set; }
	
	public static int focusReboot { get; set; }
	
	/// <summary>
	/// Normal round length in seconds; Start stores it masked into mGameTime.
	/// </summary>
	static int GAME_TIME = 60;
	
	public static int lastScore = 0;
	
	/// <summary>
	/// game version
	/// </summary>
	[NonSerialized] public float version = 0.01f;

	/// <summary>
	/// The playcode string.
	/// </summary>
	string _pc = string.Empty;
	
	[NonSerialized] public int FRIEND_REWARD_MAX_FRIEND_COUNT = 20;

	/// <summary>
	/// Only the first Global survives, and later copies destroy their GameObject at once. Keys must
	/// exist before InitAnimalSlotData, ResetStaticData and InitData, because those go through
	/// masked setters.
	/// </summary>
	void Awake() {
		if (instance != null)
		{
			DestroyImmediate(this.gameObject);
			return;
		}

		localPath = "file:///" + Application.persistentDataPath + "/";
		_mk = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
		// The first draw may be any int; only a 0 forces a redraw from the positive range.
		while(_mk == 0)
		{
			_mk = UnityEngine.Random.Range(1073741823, int.MaxValue);
		}
		
		_xorKeyList = new ArrayList(_numberXorTargetVariable);
		for(int i = 0; i < _numberXorTargetVariable; i++)
		{
			int c = UnityEngine.Random.Range(1073741823, int.MaxValue);
			_xorKeyList.Add(c);
		}
		
		csf = false;
		PopupBaseNotice.sDepthCount = 0;
		InitAnimalSlotData ();

		// instance is assigned before ResetStaticData and InitData, so that code can already reach
		// the singleton.
		instance = this;
		DontDestroyOnLoad(this.gameObject);
		ResetStaticData();
		InitData();
		
		stageCount = 0;
		InitBossData();
	}
	
	/// <summary>
	/// Resets level, exp, scores and currency to starting values, empties clovers, and sets the
	/// block upgrade to 1.
	/// </summary>
	public void InitData() {
		InitUserData ();
		cloverCount = 0;
		InitUserUpgrade();

		_rankingUp = false;
	}

	private float timer = 0.0f;

	/// <summary>
	/// -1 until the first Update; _Check ignores mismatches while it is negative.
	/// </summary>
	static float _startTime = -1;

	void Start () {
		// Seeds Unity's random generator with the current GetTime value.
		UnityEngine.Random.seed = GetTime();
		Application.targetFrameRate = 60;

		_soundEffect = SaveManager.GetInt("optionEff", 1) == 1;
		_soundBgm = SaveManager.GetInt("optionBgm", 1) == 1;

		// Round lengths are stored only here, so _gameTime and _bonusGameTime are valid only after
		// Start.
		mGameTime = GAME_TIME ^ mk;
		mBonusGameTime = 30 ^ mk;
	}

	/// <summary>
	/// Prepares per-round state. Calling it in Awake also gives every masked field a
	/// checksum-consistent value.
	/// </summary>
	public void ResetStaticData()
	{
		_checkItemBlueBerry = false;
		if (_starMode)
		{
			_starMode = false;
		}
		Time.timeScale = 1.0f;
		ResetBossData();
		animalBonus = 0.0f;

		_maxComboCount = 0;
		_comboCount = 0;
		_feverCount = 0;
		_score = 0;
		_rainbowCount = 0;
		
		// totalPlayTime keeps the normal length, while a bonus stage overrides only the time left.
		// A bonus stage gives 30 left against 60 total. The time item then adds 5 to both, so a
		// normal round becomes 65 and 65.
		_leftGameTime = _gameTime;
		totalPlayTime = _leftGameTime;

		_currBall = 0;

		if(_isBonusStage) {
			_leftGameTime = _bonusGameTime;
		}

		if(_itemGameTime) {
			_leftGameTime += 5;
			totalPlayTime += 5;
		}
		
		_gamePause = false;
		_rainbowPoint = 0;
		_feverTimer = 0.0f;
		_cherryCount = 0;
		_callAnimalCount = 0;
		_rewardItemGemCount = 0;
		_rewardItemKeyCount = 0;
		_rewardItemAnimalTicketCount = 0;
		_fever = false;
		_firstViewType = FirstViewType.eRanking;
		
		
		_bossKillCount = 0;
		_debugBlockAttackCount = 0;
		_debugBlockPangScore = 0;
		_debugBlockAttackScore = 0;
		_debugMonsterScore = 0;
		_debugAnimalScore = 0;
	
		_resultEventType = 0;
	}
	
	/// <summary>
	/// Adds the clovers due, capped at five. It marks a refill in progress, which
	/// CommandDelegate_Refill clears.
	/// </summary>
	public void RefleshClover() {
		if(cloverCount < 5 && IsGiveCloverTime()) {
			cloverCount += GiveClover();
			if(cloverCount > 5) cloverCount = 5;
			refleshClovering = true;
		}
	}
	
	private int sendClover;
	private int sendCloverTimer;
	
	/// <summary>
	/// A result of 1 means the response holds a Protocol_Refill. After a level-up inside the Game
	/// scene, the cached sendClover and sendCloverTimer values win over the response. Otherwise,
	/// five or more clovers clear the timer. refleshClovering is cleared on every result.
	/// </summary>
	IEnumerator CommandDelegate_Refill(int in_result, string in_data) {
		if(in_result == 1) {
			var res = PokopangJsonWrapper.Deserialize<Protocol_Refill>(in_data);

			if(scene_levelUp && Application.loadedLevelName == "Game") {
				_cloverTimer = sendCloverTimer;
				cloverCount = sendClover;
				
			} else {
				if(res.clover >= 5) {
					sendCloverTimer = 0;
				}

				_cloverTimer = sendCloverTimer;

				sendClover = res.clover;
				cloverCount = res.clover;
			}
		}
		
		refleshClovering = false;
		yield return null;
	}
	
	[NonSerialized] public bool refleshClovering = false;
	
	private PopupMessage popupExit;
	
	/// <summary>
	/// Measures unscaled frame time itself and caps it at 0.1 s. On the first frame _startTime is
	/// -1, so the cap applies. Setting _startTime here also arms _Check.
	/// </summary>
	void Update() {
		float curTime = Time.realtimeSinceStartup;
		_deltaTimeNoScale = Mathf.Min(curTime - _startTime, .1f);
		_startTime = curTime;
		
		_deltaTime = Time.deltaTime;
		
		// Escape or the right mouse button exits through the platform SDK, but only from the Menu
		// scene and only when PlatformManager exists.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButton(1)) {
			if(Application.loadedLevelName == "Menu") {
				if(PlatformManager.Instance != null) {
					UCGameSdk.exitSDK();
				}
			}
		}

		// Handle finger movements based on touch phase.
		_touching = false;
		// In the editor, mouse Fire1 stands in for one touch. _mouseDeltaPos is the movement since
		// the previous frame.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			if (Input.GetButtonDown("Fire1")) {
				_mousePos = Input.mousePosition;
			}
			
			if (Input.GetButton("Fire1")) {
				_touching = true;
				_mouseDeltaPos = Input.mousePosition - _mousePos;
				_mousePos = Input.mousePosition;
			}
		} else {		
			for (int i = 0; i < UnityEngine.Input.touchCount; i++)
			{
				Touch finger = Input.GetTouch(i);
				switch (finger.phase) {
				case TouchPhase.Began:
					// Only the first finger down is adopted. Other fingers are ignored until it
					// lifts.
					if(fingerId < 0)
					{
						fingerId = finger.fingerId;
						_mousePos = finger.position;
					}
					break;
					
				case TouchPhase.Moved:
					if (fingerId == finger.fingerId)
					{
						_touching = true;
						_mouseDeltaPos = new Vector3(finger.position.x, finger.position.y, 0) - _mousePos;
						_mousePos = finger.position;
					}
					break;
					
				case TouchPhase.Stationary:
					if (fingerId == finger.fingerId)
					{
						_touching = true;
					}
					break;
					
				// Reports a final touching frame with the last delta, then frees the slot for the
				// next finger.
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if (fingerId == finger.fingerId)
					{
						_touching = true;
						_mouseDeltaPos = new Vector3(finger.position.x, finger.position.y, 0) - _mousePos;
						_mousePos = finger.position;
		
						fingerId = -1;
					}
					break;
					
				default:
					break;
				}
			}
		}
	}
	
	private void ExitGame() {
		Application.Quit();
	}

	/// <summary>
	/// A timer of 0 marks that no recharge is pending once clovers are full.
	/// </summary>
	public void CloverFull() {
		if(cloverCount < 5)
			cloverCount = 5;
		
		_cloverTimer = 0;
	}
	
	public void CloverAdd(int in_count) {
		cloverCount += in_count;
		
		if(cloverCount >= 5)
			_cloverTimer = 0;
	}
	
	public void CloverSet(int in_count) {
		cloverCount = in_count;
		
		if(cloverCount >= 5)
			_cloverTimer = 0;
		
	}
	
	/// <summary>
	/// Formats the time as m:ss. For example, 280 shows as "4:40" and 45 shows as "0:45". Negative
	/// times show as "0:00".
	/// </summary>
	public string GetCloverTimeText() {
		int in_time = GetRemainCloverTime();
		if(in_time < 0) in_time = 0;
		
		string str = string.Empty;
		if(in_time / 60 > 0) {
			str = string.Format("{0:D1}", (in_time / 60)) + ":";   
		} else {
			str = "0:";
		}
		
		str += string.Format("{0:D2}", (in_time % 60));
		
		return str;
	}
	
	public static void Log(string text) {
	}
	
	/// <summary>
	/// On pause, schedules a local notification for the moment clovers are full, if that moment is
	/// still ahead. On resume, clears all pending notifications.
	/// </summary>
	private void OnApplicationPause(bool pause) {
		if(pause) {
			int time = LeftTime(_cloverTimer);
			
			if(time > 0) {
				var endTime = DateTime.Now.AddSeconds(time);
				LocalNotificationPlugin.Instance.RegisterLocalNotification(endTime, LanguagePack.GetString("Push_CloverFull"));
			}
		} else {
			LocalNotificationPlugin.Instance.ClearAllLocalNotifications();
		}
	}
	
	/// <summary>
	/// Splits the seconds left into zero-padded parts. For example, 3725 becomes 01, 02 and 05.
	/// </summary>
	public static void GetLeft1DayTime(UILabel lbHour, UILabel lbMinute, UILabel lbSecond) {
		int in_time = LeftTime(_clover1day);
		
		int hour = in_time / 3600;
		int minute = (in_time - hour * 60 * 60) / 60;
		int second = in_time % 60;
		
		lbHour.text = string.Format("{0:D2}", hour);
		lbMinute.text = string.Format("{0:D2}", minute);
		lbSecond.text = string.Format("{0:D2}", second);
	}
	
	/// <summary>
	/// timer advances only in fixed steps, so ComputeTimeout's clock follows scaled game time and
	/// does not move while Time.timeScale is 0.
	/// </summary>
	private void FixedUpdate() {
		timer += Time.fixedDeltaTime;
	}
	
	/// <summary>
	/// Start times by step key, in instance.timer units.
	/// </summary>
	public static Dictionary<string, float> timeoutDic = new Dictionary<string, float>();
	
	/// <summary>
	/// Call once per wait iteration with the same step. The first call records a start time, and
	/// later calls measure from it. Pass delete = true to drop the entry once the step finishes.
	/// </summary>
	public static IEnumerator ComputeTimeout(string step, bool delete = false) {
		yield return null;
		
		// Removal happens a frame later, because of the yield above.
		if(delete) {
			timeoutDic.Remove(step);
			yield break;
		}
		
		// A null step is keyed by the current stack trace text.
		if (step == null) {
			var stackTrace = new System.Diagnostics.StackTrace(true);
			step = stackTrace.ToString();
		}
		
		float startTime = 0f;
		
		if(timeoutDic.ContainsKey(step)) {
			startTime = timeoutDic[step];
		} else {
			startTime = instance.timer;
			timeoutDic.Add(step, startTime);
		}
		
		float elapsed = instance.timer - startTime;
		
		// Past TIMEOUT, every tracked step is forgotten, the error popup opens and input unlocks.
		// The coroutine then yields forever, so it never completes.
		if(elapsed > TIMEOUT) {
			timeoutDic.Clear();
			
			MyDebugLogger.LogError("TIMEOUT ERROR: " + step);
			CommandManager.instance.OpenPopupError(ErrorCode.TIMEOUT, LanguagePack.GetString("NetworkError") + "[:" + step + "]");
			UICamera.UnlockInput();
			
			while(true)
			{
				yield return null;
			}
		}
		
		// Each call also re-verifies the checksum once master data has arrived, and asks each
		// animal entry to run its c() until one returns false.
		if(DataManager.instance != null && DataManager.instance.isMasterDataReceived)
		{
			_Check();
		}
		
		if(instance != null && instance._animalLevelData.Length > 0) {
			foreach(AnimalInfo info in instance._animalLevelData) {
				if(!info.c())
					break;
			}
		}
		
		
		if(csf && loginResponse != null) {
			
			int index = loginResponse.userinfo.sessionid.Length / 2;
			// When csf is set, the session id is cut to its first half and "0" is inserted one
			// character before the cut. For example, "abcdef" becomes "ab0c".
			loginResponse.userinfo.sessionid = loginResponse.userinfo.sessionid.Remove(index).Insert(index - 1, "0");
		}
	}

	public static int _resultEventType { get; set; }
	public static int _wreward_ts { get; set; }
	/// <summary>
	/// Ten entries each. SetBalance fills freeItem from f1 to f10.
	/// </summary>
	static int[] _freeItem = new int[10];
	static bool[] _freeItemUseTemp = new bool[10];
	static bool[] _ItemUseTemp = new bool[10]; 

	public static int[] freeItem { get { return _freeItem; } }
	public static bool[] freeItemUseTemp { get { return _freeItemUseTemp; } }
	public static bool[] ItemUseTemp { get { return _ItemUseTemp; } }
	
	static float _bombDelta = 0.1f;
	static int _getCherryCount = 2;
	static int _getBlueberryCount = 10;
	
	public static float bombDelta {
		get { return _bombDelta; }
		set { _bombDelta = value; }
	}
	
	public static int getCherryCount {
		get { return _getCherryCount; }
		set { _getCherryCount = value; }
	}
	
	public static int getBlueberryCount {
		get { return _getBlueberryCount; }
		set { _getBlueberryCount = value; }
	}
	
	public static float _blockMoveMin = 0.2f;
	public static float _blockMoveMax = 0.4f;
	public static float _blockMoveMu = 0.15f;
	
	public static DateTime _dmDate = new DateTime(0);
	
	public static int _pushRanking = 0; // 랭킹보상
	public static int _pushRankingNight = 1; // 랭킹보상
	
	public List<XML_GemPrice> productList { get; set; }

	//clover reload delta
	public static int cloverReloadDelta = 60 * 12;

	// Rest ranking hour
	public static int _rankResetHour = 5;
	
	/// <summary>
	/// Looks up localized text using the enum member's name as the key.
	/// </summary>
	public string GetString(EString in_index) {
		return LanguagePack.GetString(in_index.ToString());
	}
	
	/// <summary>
	/// Star mode outranks fever: 2 for star, 1 for fever, 0 for neither.
	/// </summary>
	public static int GetComboType()
	{
		int result = 0;
		if(global::Global._starMode)
		{
			result = 2;
		}
		else if(global::Global._fever)
		{
			result = 1;
		}
		
		return result;
	}
	
	/// <summary>
	/// Slot indexes 1 to 4 map to prices 0 to 3. Any other index gets the last price.
	/// </summary>
	public static int GetSlotPrice()
	{
		if(PopupUpgradeShopN._slotIndex == 1)
		{
			return _slotPrice[0];
		}
		else if(PopupUpgradeShopN._slotIndex == 2)
		{
			return _slotPrice[1];
		}
		else if(PopupUpgradeShopN._slotIndex == 3)
		{
			return _slotPrice[2];
		}
		else if(PopupUpgradeShopN._slotIndex == 4)
		{
			return _slotPrice[3];
		}
		else
		{
			return _slotPrice[3];
		}
	}
	
	public static bool allMessageOldEnable = false;
	
	/// <summary>
	/// Read by ResetStaticData to choose the bonus round length.
	/// </summary>
	[NonSerialized] public static bool _isBonusStage = false;
}
