/*
 * Shows the end-of-game result window. Start runs the Initialize coroutine, which fills the score,
 * reward and clover labels and may contact the server for a gift event and for friend-beating
 * rewards. It then waits for a new-best popup, lays out boss icons, launches the cherry and
 * experience fly-ins, and shows new-boss and tip popups. Update animates the score count-up and
 * the mission slider once Initialize clears waitUpdate. Buttons stay dimmed and unclickable from
 * Awake until Initialize sets startEnd, and several wait loops only end when outside code changes
 * public flags such as _waitNewBestScorePopup, _waitNewBossPopup, arriveCherry and arriveExp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupResult : PopupBase {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the live result window or is null.
	/// </summary>
	public static PopupResult instance;
	
	public UIButtonPoko _btnStart;

	public UILabel _recordScore;
	public UILabel _totalScore;
	public UILabel _newExp;
	public UILabel _newCherry;
	public UILabel _newKey;

	public UISprite[] _lifeClover;
	public UILabel _lblCloverInfo;
	public UILabel _lblClover1Time0;
	public UILabel _lblClover1Time1;
	public UILabel _lblClover1Time2;
	public UISprite _CloverInfinite;
	public UISprite _Clover1DayTime;

	public AudioClip _audioNormal;
	public AudioClip _audioBest;

	public UIGrid _gridBoss;

	public UIScrollView _dragPanel;

	public UILabel _dailyMission;
	public UISlider _pbrDailyMission;

	[System.NonSerialized]
	public bool arriveCherry ;
	[System.NonSerialized]
	public bool arriveExp ;
	
	/// <summary>
	/// Gates each friend-reward step: set before each server request and each message popup, then
	/// cleared by CommandDelegate_BestScoreReword or PopupBestScoreReword.
	/// </summary>
	private bool _waitNewBestScoreRewordPopup = true;
	
	public UILabel _bestScoreText;
	public UILabel _keyPoint;

	public UILabel _readynstartText;
	public UISprite _CloseBackground;
	public UISprite _readynstartBackground;
	public UILabel _bragLabel;
	public UISprite _bragSprite;
	public UISprite _bragBgSprite;
	
	// EVENT : 체리&EX 이벤트
	public GameObject _eventCherry;
	public GameObject _eventEx;
	
	public UILabel _eventCherryText;
	public UILabel _eventExText;
	
	[System.NonSerialized]
	public bool _isEdEvent;
	
	/// <summary>
	/// Tip cooldowns shared by every result window. Each Awake lowers both by one, and showing a
	/// tip resets its counter to 8, so that tip can return no sooner than the eighth following
	/// result window.
	/// </summary>
	private static int gamePlayCountTipB = 0;
	private static int gamePlayCountTipA = 0;

	new void Awake()
	{
		instance = this;
		
		base.Awake ();

		gamePlayCountTipB --;
		gamePlayCountTipA --;
		
		// The start button and brag button are dimmed to 0.8 grey with their colliders off until
		// the end of Initialize restores them.
		_readynstartText.transform.parent.collider.enabled = false;
		_readynstartText.color = new Color( 0.8f, 0.8f, 0.8f );
		
		_CloseBackground.color = new Color( 0.8f, 0.8f, 0.8f );
		
		_readynstartBackground.color = new Color( 0.8f, 0.8f, 0.8f );
		
		NGUITools.FindInParents<Collider>(_bragLabel.cachedTransform).enabled = false;
		_bragSprite.color = new Color( 0.8f, 0.8f, 0.8f );
		_bragBgSprite.color = new Color( 0.8f, 0.8f, 0.8f );
	}
	
	/// <summary>
	/// Keeps Update idle until Initialize has brought the window on screen.
	/// </summary>
	bool waitUpdate = true;

	public static bool _waitNewBestScorePopup = true;

	/// <summary>
	/// Written from outside; only this class can read it, in Initialize, to decide the best-score
	/// path.
	/// </summary>
	public static bool IsMaxScore{private get;set;}

	public static int GetLevelBunusScore( )
	{
		// The multiplier grows linearly with level. For example, score 1000, factors 0.1 and 0.02
		// and level 5 give 1000 × (0.1 + 0.1) = 200.
		return 	(int)(Global._score * (Global.bunusScore1 + Global._level * Global.bunusScore2));
	}
	
	public static int GetAnimalBonusScore( )
	{
		// animalBonus is a percentage: score 1000 with bonus 15 gives 150. Dividing by 100.0f
		// keeps the division in floating point.
		return 	(int)(Global._score * (Global.animalBonus/100.0f));
	}
	
	public static int TotalGetScore( )
	{
		int totalScore = 0;
		// Base score plus level, boss and animal bonuses; Initialize compares this against each
		// event friend's score.
		totalScore = Global._score + GetLevelBunusScore() + EnemyManager.instance.GetBossBonusScore() + GetAnimalBonusScore();
				
		return totalScore;
	}
	
	/// <summary>
	/// Last values drawn by UpdateCloverIcons. Starting at -1 makes the first comparison differ, so
	/// the icons are redrawn once.
	/// </summary>
	private long _cloverChargeLeftTime_ = -1;
	private int _cloverCount_ = -1;

	public void AddScore(int in_score)
	{
	}
	
	private IEnumerator Initialize()
	{
		// Below the item-shop unlock level, the start button calls BtnPlay, with a one-second
		// delay between clicks.
		if(Global._level < Global._itemShopOpenlevel)
		{
			_btnStart.nextClickDelay = 1.0f;
			_btnStart.functionName = "BtnPlay";
		}
	
		_readynstartText.text = LanguagePack.GetString( "ReadyGameResult" );

		_keyPoint.text = Global._bossKeyCount + "/30";

		_recordScore.text = string.Format( "{0:N0}", DataManager.instance.userProfile.scoreInfo.recordScore );
		_newExp.text = Global._exp.ToString();
		_newCherry.text = Global._cherryCount.ToString();
		// The bracketed part is an NGUI colour tag applied to the "/50" suffix.
		_newKey.text = Global._rewardItemKeyCount.ToString() + "[EEB145]/50";
		
		// An event multiplier above 1 shows an "X" badge, and its tween sways it 10 units right of
		// where it sits.
		if(Global.gameEventCherry > 1.0f)
		{
			int posCount = Global._cherryCount;
			if( posCount <= 0 ){ posCount = 1; }
			_eventCherryText.text = "X" + Global.gameEventCherry.ToString();
			_eventCherry.SetActive(true);
			
			TweenPosition tPos = _eventCherry.GetComponent<TweenPosition>();
			Vector3 pp = new Vector3( _eventCherry.transform.localPosition.x, _eventCherry.transform.localPosition.y, _eventCherry.transform.localPosition.z );
			tPos.from = pp;
			tPos.to = pp + Vector3.right * ( 10.0f );
		}else{
			_eventCherry.SetActive(false);
		}
		if(Global.gameEventEx > 1.0f)
		{
			int posCount = Global._exp;
			if( posCount <= 0 ){ posCount = 1; }
			_eventExText.text = "X" + Global.gameEventEx.ToString();
			_eventEx.SetActive(true);
			
			TweenPosition tPos = _eventEx.GetComponent<TweenPosition>();
			Vector3 pp = new Vector3( _eventEx.transform.localPosition.x, _eventEx.transform.localPosition.y, _eventEx.transform.localPosition.z );
			tPos.from = pp;
			tPos.to = pp + Vector3.right * ( 10.0f );
		}else{
			_eventEx.SetActive(false);
		}

		// An active one-day clover pass shows the infinite icon and remaining time instead of the
		// clover count.
		if(0 < Global.LeftTime(Global._clover1day))
		{
			CloverInfoApply(true);
		}else
		{
			CloverInfoApply(false);
		}		
		
		// Parks the window 3000 units up while the popups and waits below run; it returns to the
		// origin once they finish.
		_window.transform.localPosition = new Vector3(0, 3000, 0);
		bool bestScore = false;
		
		if(IsMaxScore)
		{
			MyDebugLogger.Log("PopupResult set record score");
			bestScore = true;

			// The stored record only ever rises here.
			if(Global.lastScore > DataManager.instance.userProfile.scoreInfo.recordScore)
				DataManager.instance.userProfile.scoreInfo.recordScore = Global.lastScore;
		}

		// The gift-event request is sent only when _currBall is positive, with "ctc"
		// distinguishing iPhone from other platforms. The loop then waits for as long as
		// _isEdEvent is true.
		if(Global._currBall > 0){
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("", "");
			if(Application.platform == RuntimePlatform.IPhonePlayer)
				dic.Add("ctc", "J0");
			else
				dic.Add("ctc", "J1");
			CommandManager.instance.AddCommand("play/getGiftEvent.privilix", dic, CommandDelegate_Ed, true, null, null);
			while(_isEdEvent){ yield return null; }
		}

		if(bestScore)
		{
			// Opens the best-record window, then waits until outside code clears
			// _waitNewBestScorePopup, plus 0.2 s.
			TopUIManager.instance.OpenBestWindow().GetComponent<PopupNewBestRecord>();
			
			while(_waitNewBestScorePopup)
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.2f);
			
			// For each event friend whose score is still live (-1 marks it claimed) and below
			// TotalGetScore, this marks it claimed and requests the reward. It waits for the
			// server, shows a popup with the friend's name and photo, and waits until that popup
			// is answered.
			if(Global._efriends) {
				for(int i=0; i < Global.instance._EventFriendsData.Count; i++){
					if(Global.instance._EventFriendsData[i]._efScore != -1 && TotalGetScore() > Global.instance._EventFriendsData[i]._efScore){
						Global.instance._EventFriendsData[i]._efScore = -1;
						_waitNewBestScoreRewordPopup = true;
						Dictionary<string, object> dic;
						dic = new Dictionary<string, object>();
	    				dic.Add("vfNo", "" + i);
						CommandManager.instance.AddCommand("ranking/recvVfWinRwd.privilix", dic, CommandDelegate_BestScoreReword, true, null, null);
						while(_waitNewBestScoreRewordPopup){ yield return null; }
						string text = Global.instance.GetString(EString.eMessageBox_EventFriends);
						// "[0]" in the localized text is the friend-name placeholder.
						text = text.Replace("[0]", Global.instance._EventFriendsData[i]._name);
						PopupMessage pp = TopUIManager.instance.OpenPopupMessageWithTexture("INFO", text, BoxType.eImageText_OkWithTexture, Global.instance._EventFriendsData[i]._photoTexture);
	                    // Both the yes and close buttons call PopupBestScoreReword on this object,
	                    // which releases the wait below.
	                    pp.receiveObj = base.gameObject;
						pp._imgGiftBox.gameObject.SetActive(true);
	                    pp.functionYes = "PopupBestScoreReword";
	                    pp.functionClose = "PopupBestScoreReword";
						// Once entries 0, 1 and 2 are all claimed, the friend event is switched
						// off.
						if(Global.instance._EventFriendsData[0]._efScore == -1 && Global.instance._EventFriendsData[1]._efScore == -1 && Global.instance._EventFriendsData[2]._efScore == -1)
							Global._efriends = false;
						// Re-armed after the server callback cleared it, so the next loop waits on
						// the popup rather than the request.
						_waitNewBestScoreRewordPopup = true;
						
						while(_waitNewBestScoreRewordPopup)
						{
							yield return null;
						}
						yield return new WaitForSeconds(0.3f);
					}
				}
			}
			
			Global.AudioPlay(_audioBest);
		}else{			
			Global.AudioPlay(_audioNormal);
		}
		
		_window.transform.localPosition = Vector3.zero;

		base.transform.localPosition = new Vector3(0.0f, 0.0f, 900);

		// The window moves back on screen and in front (z 900) before the base show starts; Update
		// begins running after this.
		PopupBaseStart(true);
		
		waitUpdate = false;
		
		_bestScoreText.text = LanguagePack.GetString( "BestScoreResult" );
		
		missionComplete = false;
		bossNew = new bool[Global.instance._bossData.Count];
		int deadBossCount = Global._bossKillCount;
		
		//일일 미션
		_dailyMission.text = PopupItemShopN.GetMissionString();
		// With no mission (type below 0) or clear flag 2, the slider stays empty. Otherwise it
		// animates from the old ratio to the new one: old 3, new 5 and target 10 give 0.3 to 0.5.
		if(Global._dailyMissionType < 0 || Global._dailyMissionClearFlag == 2)
		{
			_pbrDailyMission.value = 0.0f;
		}
		else
		{
			// Casting to float avoids integer division, which would give 0 for any partial
			// progress.
			missionSliderValue = (float)Global._dailyMissionCountOld / (float)Global._dailyMissionTarget;
			missionSliderValueTarget = (float)Global._dailyMissionCount / (float)Global._dailyMissionTarget;
			_pbrDailyMission.value = missionSliderValue;
			
			if(Global._dailyMissionCount >= Global._dailyMissionTarget)
			{
				missionComplete = true;
			}
		}
		
		// Shows the killed bosses plus two more, at least previous record + 2, capped at the
		// number of bosses. For example, previous 3 and killed 5 mark bosses 3 and 4 as new and
		// show 7.
		int showCount = deadBossCount + 2;
		for(int i = 0; i < bossNew.Length; i++)
		{
			bossNew[i] = false;
		}
		if(deadBossCount > prevBossKillLevel)
		{
			for(int i = 0; i < deadBossCount; i++)
			{
				if(prevBossKillLevel <= i)
				{
					bossNew[i] = true;
				}
			}
		}
		if(showCount <= prevBossKillLevel + 2)
		{
			showCount = prevBossKillLevel + 2;
		}
		showCount = Mathf.Min(showCount, Global.instance._bossData.Count);
		
		// The prefab is loaded once, and one frame passes before the icons are created.
		GameObject resourceItem = Resources.Load("Prefab/ItemBoss") as GameObject;
		yield return null;
		
		float delta = 0.1f;
		float deltaPos = 0.0f;
		// Unkilled bosses wobble ±3° and slide in after the killed ones, spaced 100 apart. The
		// last killed boss tilts 90° and drops from (0,-70) to (-50,-30), spaced 130. Earlier
		// killed bosses tilt 50°, spaced 90. Killed bosses carry their data score times
		// bossBonusScore.
		for(int i = 0; i < showCount; i++)
		{
			GameObject item = NGUITools.AddChild(_gridBoss.gameObject, resourceItem);
			ItemBoss boss = item.GetComponent<ItemBoss>();
			boss._window = this;
			
			if(i >= deadBossCount)
			{
				boss._tweenRot.enabled = true;
				boss._tweenRot.method = UITweener.Method.EaseInOut;
				boss._tweenRot.duration = 0.25f;
				boss._tweenRot.style = UITweener.Style.PingPong;
				boss._tweenRot.from = Vector3.forward * 3.0f;
				boss._tweenRot.to = Vector3.back * 3.0f;
				// Example: with 2 bosses killed and i = 3, the delay is 0.1 + 0.1 + 0.4 + 0.3 =
				// 0.9 s.
				boss._tweenPos.delay = delta + 0.1f + deadBossCount * 0.2f + i * 0.1f;
				boss._tweenPos.enabled = true;
				if(!bossNew[i])
				{
					Destroy(boss._spriteNew);
				}
				deltaPos += 100.0f;
			}
			else if(deadBossCount - 1 == i)
			{
				boss._tweenRot.delay = delta + i * 0.2f;
				boss._tweenRot.to = Vector3.back * 90.0f;
				boss._score = (int)(Global.instance._bossData[i].score * Global.bossBonusScore);
				boss._tweenPos.method = UITweener.Method.EaseOut;
				boss._tweenPos.delay = boss._tweenRot.delay;
				boss._tweenPos.duration = 0.5f;
				boss._tweenPos.style = UITweener.Style.Once;
				boss._tweenPos.from = new Vector3(0.0f, -70.0f, 0.0f);
				boss._tweenPos.to = new Vector3(-50.0f, -30.0f, 0.0f);
				boss._tweenPos.Play(true);
				deltaPos += 130.0f;
			}
			else
			{
				boss._tweenRot.delay = delta + i * 0.2f;
				boss._tweenRot.to = Vector3.back * 50.0f;
				boss._score = (int)(Global.instance._bossData[i].score * Global.bossBonusScore);
				deltaPos += 90.0f;
			}
			
			if(i == 0)
			{
				// The first icon always sits at x = 0; later offsets add up from there.
				deltaPos = 0.0f;
			}
			item.transform.localPosition = Vector3.right * deltaPos;
			
			if(!bossNew[i])
			{
				Destroy(boss._spriteNew);
			}
			if(i < deadBossCount && i > 2)
			{
				boss._move = 100.0f;
			}
			// Bosses whose index exceeds both this run's kill count and the previous record are
			// drawn as half-transparent black.
			if(i > deadBossCount && i > prevBossKillLevel)
			{
				boss._spriteBoss.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
			}
			
			// Texture names are the 1-based index padded to three digits, so i = 0 loads "001".
			string indexString = string.Format("{0:D3}", i + 1);
			boss._spriteBoss.mainTexture = null;
			boss._spriteBoss.mainTexture = Resources.Load("Texture/Boss/" + indexString) as Texture;
			boss.Number = (i + 1).ToString();
			if(i >= deadBossCount)
			{
				boss.Killed = false;
			}
		}
		
		menuTutorialStart_block = false;
		menuTutorialStart_animal = false;
		menuTutorialStart_FP = false;
		
		bool haveAnimal = false;
		int animalLevelDataLength = Global.instance._animalLevelData.Length;
		int dataIndex = 0;
		// haveAnimal becomes true as soon as any animal level entry has an upgrade above 0.
		while(dataIndex <= (animalLevelDataLength - 1))
		{
			if(Global.instance._animalLevelData[dataIndex].upgrade > 0)
			{
				haveAnimal = true;
				break;
			}
			dataIndex++;
		}
		
		//튜토리얼 체크. 
		//첫 결과창에서 블럭 업그레이드 튜토리얼 시작알림 팝업 표시. 
		if(Global._userUpgrade == 1 && Global._level <= 2)
		{
			menuTutorialStart_block = true;
		}
		//첫 결과창에서 수호동물 튜토리얼 알림 팝업 표시. 
		else if(haveAnimal == false && Global._level == 2 && Global._userExp == 0)
		{
			menuTutorialStart_animal = true;
		}
		//첫 결과창에서 아이템샵 튜토리얼 알림 팝업 표시. 
		else if(Global._level == 3 && Global.scene_levelUp)
		{
			menuTutorialStart_FP = true;
		}
		
		// The block tutorial removes the mission widgets; nulling the slider makes Update skip its
		// animation.
		if(menuTutorialStart_block)
		{
			Destroy(btnMissionQuestion);
			Destroy(_pbrDailyMission.gameObject);
			_pbrDailyMission = null;
			Destroy(_dailyMissionText.gameObject);
			
			Destroy(_dailyMission.gameObject);
		}
		
		onlyClose = false;

		// A level-up, completed mission, ranking-up, tutorial or boss stage turns the start button
		// into a close button. Tutorials also set their matching global flag.
		if(Global.scene_levelUp || missionComplete || Global._rankingUp ||
			menuTutorialStart_block || menuTutorialStart_animal || menuTutorialStart_FP)
		{
			if(menuTutorialStart_block)
				Global.instance._tutorialBlockUpgrade = true;
			else if(menuTutorialStart_animal)
				Global.instance._tutorialAnimalBuy = true;
			else if(menuTutorialStart_FP)
				Global.instance._tutorialItemShop = true;

			onlyClose = true;
		}
		
		if(Global.IsBossStage() == true)
		{
			onlyClose = true;
		}
		
		if(onlyClose)
		{
			_readynstartText.text = LanguagePack.GetString( "Close" );
			_readynstartText.effectColor = new Color( 0.70980394f, 0.45882353f, 0.043137256f );
			_readynstartBackground.spriteName = "nemo3";
			_btnStart.functionName = "BtnClose";
		}
		
		float timer2 = 0.0f;
		bool startCherry = false;
		bool startExp = false;
		// Launches the cherry fly item at 0.5 s and the experience one at 1.0 s of unscaled time.
		// The loop ends when both have launched and outside code has set arriveCherry and
		// arriveExp, or after 5 s regardless.
		while (true)
		{
			timer2 += Global._deltaTimeNoScale;
			
			if(timer2 >= 0.5f && !startCherry)
			{
				startCherry = true;
				GameObject obj = NGUITools.AddChild(TopUIManager.instance._panelTop.gameObject, TopUIManager.instance._objFlyItem.gameObject);
				FlyItem fly = obj.GetComponent<FlyItem>();
				fly._type = FlyItem.FlyItemType.eCherry;
				fly._count = Global._cherryCount;
			}
			if(timer2 >= 1.0f && !startExp)
			{
				startExp = true;

				GameObject obj = NGUITools.AddChild(TopUIManager.instance._panelTop.gameObject, TopUIManager.instance._objFlyItem.gameObject);
				FlyItem fly = obj.GetComponent<FlyItem>();
				fly._type = FlyItem.FlyItemType.eExp;
				fly._count = Global._exp;
			}
			
			if( (startExp && startCherry && arriveCherry && arriveExp) || timer2 > 5.0f)
			{
				break;
			}
			
			yield return null;
		}
		
		//새 보스
		for(int i = 0 ; i< bossNew.Length; i++)
		{
			if(bossNew[i])
			{
				yield return new WaitForSeconds(0.5f);
				PopupMonsterNew pop = TopUIManager.instance.OpenMonsterNewWindow();
				pop._index = i;
				
				_waitNewBossPopup = true;
				while(_waitNewBossPopup)
				{
					yield return null;
				}
			}
		}
		
		//튜토리얼 또는 알림 컨텐츠 진행 시 해당 컨텐츠만 진행하고 다른 팝업은 표시하지 않음. 
		//블럭UP, 수호동물, 아이템샵 각 튜토리얼 시작 알림 팝업. 
		if(menuTutorialStart_block)
		{
			PopupTip tip = TopUIManager.instance.OpenPopupTip();
			tip._type = TipType.BlockUpgrade;
		}
		else if(menuTutorialStart_animal)
		{
			PopupTip tip = TopUIManager.instance.OpenPopupTip();
			tip._type = TipType.AnimalBlock;
		}
		else if(menuTutorialStart_FP)
		{
			PopupTip tip = TopUIManager.instance.OpenPopupTip();
			tip._type = TipType.ItemShopOpen;
		}
		//블럭 강화
		else if(Global._level > 3 && gamePlayCountTipB <= 0 && Global._userUpgrade < Global.maxBlockLevel && Global.instance.GetBlockCost() <= Global._allCherryCount)
		{
			gamePlayCountTipB = 8;

			PopupTip tip = TopUIManager.instance.OpenPopupTip();
			tip._type = TipType.BlockUpgrade;
		}
		//수호 동물 구매
		else if(Global._level > 3 && gamePlayCountTipA <= 0 && Global._allCherryCount >= Global._summonsPrice)
		{
			gamePlayCountTipA = 8;
		
			PopupTip tip = TopUIManager.instance.OpenPopupTip();
			tip._type = TipType.AnimalBlock;
		}
		
		// Restores full colour and clickability, and startEnd lets the button handlers act.
		_CloseBackground.color = Color.white;
		_readynstartBackground.color = Color.white;
		_readynstartText.color = Color.white;
		
		_readynstartText.transform.parent.collider.enabled = true;
		_bragSprite.color = Color.white;
		_bragBgSprite.color = Color.white;
		NGUITools.FindInParents<Collider>(_bragLabel.cachedTransform).enabled = true;
		
		startEnd = true;
	}
	
	void Start(){
		StartCoroutine(Initialize());
	}

	/// <summary>
	/// On result 1, this stores the gift count; a positive chk shows the event description with
	/// that count once. _isEdEvent is then set true.
	/// </summary>
	IEnumerator CommandDelegate_Ed(int in_result, string in_data)
	{
		Protocol_ResultEvent data = PokopangJsonWrapper.Deserialize<Protocol_ResultEvent>(in_data);
		if(in_result == 1)
		{
			Global._edBall = data.giftcnt;
			if(data.chk > 0){ Global._isEdFirst = true; }
			if(Global._isEdFirst){
				string message = Global.instance.GetString(EString.eMessageBox_EventDescription);
				message = message.Replace("[0]", Global._edBall.ToString());
				
                PopupMessage popup = TopUIManager.instance.OpenPopupMessage(
					"INFO", 
					message,
					BoxType.eImageText_OK,
					"ball");
                popup.receiveObj = base.gameObject;
				Global._isEdFirst = false;
			}
			_isEdEvent = true;
		}
		yield return null;
	}

	/// <summary>
	/// Called by name from the friend-reward popup's yes and close buttons.
	/// </summary>
	private void PopupBestScoreReword()
	{
		_waitNewBestScoreRewordPopup = false;
	}
	
	/// <summary>
	/// On success, this records the reward, bumps the message count and releases the request wait
	/// in Initialize.
	/// </summary>
	IEnumerator CommandDelegate_BestScoreReword(int in_result, string in_data)
	{
		if(in_result == 1)
		{
			Global._maxRecordCnt = 1;
			_waitNewBestScoreRewordPopup = false;
			Global._messagCount++;
		}
		yield return null;
	}
	
	/// <summary>
	/// Stays at -1 (no slider animation) until ActionLoad starts it at 0 when a mission exists;
	/// Update then advances it.
	/// </summary>
	float missionSlider = -1.0f;
	float missionSliderValue;
	float missionSliderValueTarget;
	
	void ActionLoad()
	{
		if(Global._dailyMissionType >= 0)
		{
			missionSlider = 0.0f;
		}
	}
	
	/// <summary>
	/// Redraws only when the remaining charge time or the clover count differs from the cached
	/// value, so calling it every frame is cheap. With minus1 set, one clover is deducted first.
	/// </summary>
	public void UpdateCloverIcons(bool minus1)
	{
		if(0 < Global.LeftTime(Global._clover1day))
		{
			CloverInfoApply(true);
		}else
		{
			if(minus1){ Global.cloverCount--; }

			if(Global.cloverCount < 5)
			{
				int timeLeft = Global.LeftTime(Global._cloverTimer);
				
				if(_cloverChargeLeftTime_ != timeLeft)
				{
					_cloverChargeLeftTime_ = timeLeft;
					CloverInfoApply(false);
					Global.instance.RefleshClover();
				}
			}

			if(_cloverCount_ != Global.cloverCount)
			{
				_cloverCount_ = Global.cloverCount;

				CloverInfoApply(false);
			}
		}
	}
	
	bool startEnd = false;
	
	void Update () {

		if(waitUpdate)
		{
			return;
		}
		
		UpdateCloverIcons(false);
		
		scoreTimer += Global._deltaTimeNoScale;
		
		if(scoreTimer > 1.0f)
		{
			scoreTimer = 1.0f;
		}
		
		// Counts the shown score up over one second of unscaled time: 5000 at 0.5 s shows 2500.
		int score = (int)Mathf.Lerp( 0.0f, Global.lastScore, scoreTimer );
		
		// The record label counts up too, but only when this run's score is the record.
		if(Global.lastScore == DataManager.instance.userProfile.scoreInfo.recordScore){
			_recordScore.text = string.Format("{0:N0}", score );
		}
		
		_totalScore.text = string.Format("{0:N0}", score );
		
		
		if( _pbrDailyMission != null && missionSlider >= 0.0f)
		{
			missionSlider += Global._deltaTime;
			
			// Lerp clamps its factor to 1, so the slider stops at the new ratio.
			_pbrDailyMission.value = Mathf.Lerp( missionSliderValue, missionSliderValueTarget, missionSlider );
		}
	}
	
	/// <summary>
	/// With the pass active, shows the infinite icon and remaining time. Otherwise, below 5 it
	/// shows the recharge timer and lights the first cloverCount icons; at 5 it shows "+0"; above 5
	/// (say 7) it shows "+2" and lights all five.
	/// </summary>
	void CloverInfoApply(bool b1day)
	{
		if(b1day)
		{
			_lblCloverInfo.gameObject.SetActive(false);
			_Clover1DayTime.gameObject.SetActive(true);
			_CloverInfinite.gameObject.SetActive(true);
			Global.GetLeft1DayTime(_lblClover1Time0, _lblClover1Time1, _lblClover1Time2);
		}
		else
		{
			_lblCloverInfo.gameObject.SetActive(true);
			_Clover1DayTime.gameObject.SetActive(false);
			_CloverInfinite.gameObject.SetActive(false);
			
			if(Global.cloverCount < 5)
			{
				_lblCloverInfo.text = Global.instance.GetCloverTimeText();
				for(int i = 0; i < 5; i++)
				{
					_lifeClover[i].gameObject.SetActive(i < Global.cloverCount);
				}
			}
			else
			{
				if(Global.cloverCount == 5)
				{
					_lblCloverInfo.text = "+0";
				}
				else
				{
					_lblCloverInfo.text = "+" + (Global.cloverCount - 5).ToString();
				}
				for(int i = 0; i < 5; i++)
				{
					_lifeClover[i].gameObject.SetActive(true);
				}
			}
		}
	}
		
	private void BtnDmq()
	{
		if(startEnd == false){ return; }
		ViewRank.OpenPopupMission();
	}

	void BtnPlay()
	{
		if(startEnd == false){ return; }
		
		// The clover flies from the rightmost lit icon (index count - 1, or 4 at five or more) to
		// the start button, and the buttons freeze. With none left, the clover-empty window opens
		// instead.
		if(Global.cloverCount > 0)
		{
			GameObject obj = NGUITools.AddChild(TopUIManager.instance._panelTop.gameObject, TopUIManager.instance._objFlyItem.gameObject);
			FlyItem fly = obj.GetComponent<FlyItem>();
			fly._type = FlyItem.FlyItemType.eClover;
			
			if(Global.cloverCount < 5)
			{
				fly._startPos = _lifeClover[Global.cloverCount-1].transform;
			}
			else
			{
				fly._startPos = _lifeClover[4].transform;
			}
			fly._targetPos = _btnStart.transform;
			
			FlyItem.UpdateCloverTime();
			
			AllButtonFreeze();
		}
		else
		{
			TopUIManager.instance.OpenCloverEmpty();
		}
	}
	
	void BtnReady()
	{
		// The special gem window opens before the item shop when spotItem is set.
		if(Global.instance.spotItem != null){
			TopUIManager.instance.OpenSpecialGemWindow();
		}
		
		TopUIManager.instance.OpenItemShopWindow();
	}
	
	bool onlyClose = false;

	bool menuTutorialStart_block = false;
	bool menuTutorialStart_animal = false;
	bool menuTutorialStart_FP = false;
	
	bool missionComplete = false;
	
	float scoreTimer;
	
	[System.NonSerialized]
	public bool _waitNewBossPopup = false;
	
	[System.NonSerialized]
	public bool[] bossNew;
	
	/// <summary>
	/// Set from outside; Initialize compares it with this run's kill count to find new bosses.
	/// </summary>
	public static int prevBossKillLevel;
	
	public UILabel _dailyMissionText;
	
	public GameObject btnMissionQuestion;
	
	/// <summary>
	/// Ignored while the item shop is open or before Initialize ends. Scene choice: level-up first,
	/// then rank-up, else menu. The window is then destroyed and all top UI hidden.
	/// </summary>
	void BtnClose()
	{
		if(PopupItemShopN._instance != null){  return; }

		if(startEnd == false){ return; }
		
		if(Global.scene_levelUp)
		{
			Global.LoadingScene("LevelUp");
		}
		else if(Global._rankingUp)
		{
			Global.LoadingScene("RankUp");
		}
		else
		{
			Global.LoadingScene("Menu");
			if(Global.instance.spotItem != null){
				TopUIManager.instance.OpenSpecialGemWindow();
			}
		}
		
		TopUIManager.instance.DestoryWindow(gameObject);
		TopUIManager.instance.HideAll();
	}
	
	/// <summary>
	/// Returns to the menu with none of BtnClose's checks.
	/// </summary>
	public void ClosePopup()
	{
		Global.LoadingScene("Menu");
		TopUIManager.instance.DestoryWindow(gameObject);
		
	}
		
	void BtnCloverShop()
	{
		if(startEnd == false){ return; }
		TopUIManager.instance.OpenCloverShopWindow();
	}
	
	void BtnBook()
	{
		if(startEnd == false){ return; }
		TopUIManager.instance.OpenPopupMonsterList();
	}

	void OnDestroy()
	{
		instance = null;
	}
	
	void BtnFpEvent()
	{
		// Opens only while fpEventBear is positive and the system language is Korean.
		if(Global.fpEventBear > 0 && Global.systemLanguage == SystemLanguage.Korean)
		{
			TopUIManager.instance.OpenPopupSummorEvent();
		}
	}
	
	void BtnDetail()
	{
		TopUIManager.instance.OpenPopupDetailScore();
	}
	
	void BtnBrag()
	{	
		string msg = LanguagePack.GetString("PopupResult_BragMessage");
		
		string file = "screenShot.png";
		// The capture is written to a file that CoShareSNS reads one frame later.
		Application.CaptureScreenshot( file );
		
		StartCoroutine( CoShareSNS( msg, file ) );
	}
	
	// Gives the screenshot at least one frame before sharing reads the file.
	IEnumerator CoShareSNS( string msg, string file )
	{
		yield return null;
		PlatformManager.Instance.ShareSNS(Platform.SINA, msg, file);
	}
	
	IEnumerator ShowPopupBrag( string msg )
	{
		// Captures the screen and opens the brag popup with the file on the next frame.
		Application.CaptureScreenshot( "screenShot.png" );
		yield return null;
		TopUIManager.instance.OpenPopupBrag( msg, "screenShot.png" );
	}
}
