/*
 * Drives the pre-game item shop popup: it builds a two-row grid of selectable items from one
 * template, shows the spinning block preview, clover lives, friend points, the free-spin gauge and
 * the daily mission text, and saves item choices across sessions. Awake restores selections from
 * PlayerPrefs and builds the grid. Start waits for the Level master data, then resets per-game
 * item state and fills the labels. Update polls shared Global values every frame and redraws only
 * what changed. OnDestroy writes the selections back. Boss stages take separate paths that hide
 * the spin gauge and force some selections off. The small serializable classes below group
 * inspector labels, and GemPriceDelivery stores a gem count in transformed form.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupItemShopN : PopupBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code can reach the open popup and test it
	/// for null.
	/// </summary>
	static public PopupItemShopN _instance = null;

	public UISprite[] _lifeClover;
	public UILabel _lblCloverInfo;
	public UILabel _lblClover1Time0;
	public UILabel _lblClover1Time1;
	public UILabel _lblClover1Time2;
	public UISprite _CloverInfinite;
	public UISprite _Clover1DayTime;



	public UILabel _dailyMission;
	public UISlider _dailyMissionBar;
	public UILabel _dailyMissionText;
	public UILabel _fpPoint;
	public UILabel _blockLevel;

	public UIButtonPoko _btnStart;
	public UIButtonPoko _btnBlockUpgrade;

	public GameObject _gameStartShadowGO;
	public GameObject _gameStartOutlineGO;

	public	UIAtlas AtlasChina;
	public UIAtlas MainAtlas;

	public UISprite _SelectInfoIcon;

	public GameObject _item;
	public GameObject _throw;
	public UISlider _sliderPlay;
	public UISprite _gaugePlay;
	/// <summary>
	/// Subtracted from the cherry total when a game starts in BtnStart; the code shown only ever
	/// sets it to 0 here.
	/// </summary>
	private int _BuyCherryCount	= 0;

	public GameObject _fpPointRoot;

	[System.NonSerialized] public bool topMenuHide;

	/// <summary>
	/// Display order of purchasable item types; nothing shown here reads it.
	/// </summary>
	[System.NonSerialized] public ItemType[] _itemSort = { ItemType.eFriendPoint, ItemType.eRainbow, ItemType.eTime, ItemType.eSkipBlock, ItemType.eSuperBomb};
	static public GameScoreInfo _selectFriend = null;
	/// <summary>
	/// One flag per item index (0..10), saved under "itemSelect" plus the index. It is static, so
	/// it keeps its values between popup instances.
	/// </summary>
	static public bool[] _select = new bool[11];
	private bool _isVisibleParticle = true;

	[System.NonSerialized] public List<ItemSelect> itemList = new List<ItemSelect>();

	/// <summary>
	/// Local position for the preview block that ActionLoad creates under the window.
	/// </summary>
	private Vector3 blockAttackePosCur = new Vector3(65, -180, -35);
	[System.NonSerialized] public GameObject curBlock;

	private bool enableBtnUpgrade = true;

	public UISprite _btnBackground;
	public UILabel _title;
	public UIFont _fontAtlas_jpn_Font;

	public UISprite _fpAnimalEvent;
	public BoxCollider _collFpAnimalEvent;

	public UISprite _selectIcon;
	public UISprite _selectCherry;
	public UILabel _selectPrice;
	public UILabel _selectInfo;

	public UISprite _SpinFree;

	public AudioClip _audioUpgrade;

	//문구 추가
	public UILabel _animalText;
	public GameObject _eventAnimal;

	public UILabel _upgradeText;
	public UILabel _upgradeInfo;

	public UILabel _freeSpinText;
	public UITexture _bossImg;
	public UITexture _bossImg2;
	public UITexture[] _animalIcon;

	public UISprite _pbrBg;
	/// <summary>
	/// Cached values that start at -1 so the first comparison in Update or UpdateCloverIcons always
	/// differs and forces a redraw.
	/// </summary>
	private long _cloverChargeLeftTime_ = -1;
	private int _cloverCount_ = -1;
	private int _fpPoint_ = -1;

	public UIButtonPoko _btnSpin;
    public UISprite _btnStartBg;

	void Awake()
	{
		PopupItemShopN._instance = this;

		_selectFriend = null;

		// On boss stages, indices 0 and 5 to 9 start unselected while the others load from
		// PlayerPrefs. The spin-item flags are cleared because the spin button is hidden.
		if (Global.IsBossStage())
		{
			_btnSpin.gameObject.SetActive(false);

			for(int i = 0; i < _select.Length; i++)
			{
				if (i == 0 || i == 5 || i == 6 || i == 7 || i == 8 || i == 9)
				{
					_select[i] = false;
				}
				else
				{
					_select[i] = PlayerPrefs.GetInt("itemSelect" + i, 0) == 1 ? true : false;
				}
			}

			Global._itemSpin_blueberry = false;
			Global._itemSpin_paint = false;
			Global._itemSpin_star = false;
		}
		else
		{
			for(int i = 0; i < _select.Length; i++)
			{
				_select[i] = PlayerPrefs.GetInt("itemSelect" + i, 0) == 1 ? true : false;
			}
		}

		_title.text = LanguagePack.GetString("ItemShopTitle");

		_btnBackground.spriteName = "iStart_j";
		_btnBackground.MakePixelPerfect();

		_SpinFree.spriteName = "free";

		//문구 추가
		_animalText.text = LanguagePack.GetString("AnimalShopTitle");

		_upgradeText.text = LanguagePack.GetString("Upgrade");

		_upgradeInfo.bitmapFont = Global.instance._shadowFont_j;

		// With no friend-point bear event running, the event badge is removed. RefleshFPAnimal can
		// do the same later, so it checks for null.
		if (Global.fpEventBear == 0)
		{
			_collFpAnimalEvent.enabled = false;
			Destroy(_fpAnimalEvent.gameObject);
			_fpAnimalEvent = null;
		}
				
		// Maps each grid slot (slot 0 to 9, row-major) to an item index; for example, slot 3 shows
		// item 10 and slot 5 shows item 0.
		int[] idxArr = new int[]
		{
			1, 2, 3, 10, 4,
			0, 5, 6, 7, 8
		};

		int ii = -1;

		float sHeight = 100f;
		
		for(int r = 0; r < 2; r++)
		{
			for(int q = 0; q < 5; q++)
			{
				ii++;

				GameObject pObj	= Instantiate(_item) as GameObject;
				pObj.transform.parent	= _item.transform.parent;
				pObj.transform.localScale	= Vector3.one;
				// Columns sit at x = 110*(q-2)-5, so -225, -115, -5, 105, 215. Row 0 is at y 100
				// and row 1 at y -25.
				pObj.transform.localPosition	= new Vector3((110f * (float)(q - 2)) -5, (-125f * r) + sHeight, 0);

				ItemSelect _setSelect	= pObj.GetComponent<ItemSelect>();
				_setSelect._type		= (ItemTypeN)ii;
				
				_setSelect._itemIdx		= idxArr[ii];
				
				itemList.Add(_setSelect);
			}
		}

		// The template is destroyed only after all ten clones exist, so it never shows as an extra
		// item.
		DestroyImmediate(_item);

		// Starts with the "nothing selected" description frame.
		SelectItem( false, null );
	}

	void OnDestroy()
	{
		// Mirrors Awake: on boss stages the same six indices are forced off before saving, so they
		// come back unselected next time.
		if(Global.IsBossStage())
		{
			for(int i = 0; i < _select.Length; i++)
			{
				if(i == 0 || i == 5 || i == 6 || i == 7 || i == 8 || i == 9)
				{
					_select[i] = false;
					PlayerPrefs.SetInt("itemSelect" + i, _select[i] ? 1 : 0);
				}
				else
				{
					PlayerPrefs.SetInt("itemSelect" + i, _select[i] ? 1 : 0);
				}
			}
		}
		else
		{
			for(int i = 0; i < _select.Length; i++)
			{
				PlayerPrefs.SetInt("itemSelect" + i, _select[i] ? 1 : 0);
			}
		}


		PopupItemShopN._instance = null;

		// Closing the shop also finishes an open pause popup.
		if (PopupPause._instance != null)
		{
			PopupPause._instance.RunExit();
		}
	}

	/// <summary>
	/// Static, so the daily mission popup opens automatically only the first time Start reaches a
	/// mission this process; after that only the text updates.
	/// </summary>
	static bool ms_bOpenDailyMissionPopup = true;
	/// <summary>
	/// Added to the current time before the modulo in GetMissionString, which moves where each
	/// 12-hour period boundary falls.
	/// </summary>
	static int	tt						= 14400;

	void ActionLoad()
	{
		// Moves the rank view and the result popup to x = 3000 to hide them behind the shop.
		// BtnClose moves them back to x = 0.
		if (ViewRank._instance != null)
		{
			ViewRank._instance.transform.localPosition = new Vector3(3000f, -38, 0f);
		}

		if (PopupResult.instance != null)
		{
			PopupResult.instance.transform.localPosition = new Vector3(3000f, 0, 900);
		}

		curBlock	= NGUITools.AddChild(_window, _throw);
		curBlock.transform.localPosition		= blockAttackePosCur;
		curBlock.GetComponent<TweenScale>().to	= Vector3.one;

		UITexture ut							= curBlock.GetComponent<UITexture>();
		ut.material								= null;

		if (Global.IsBossStage())
		{
			// Texture names are zero-padded to three digits: boss level 5 loads "m005" and upgrade
			// 12 loads "012".
			ut.mainTexture	= Resources.Load("Texture/ThrowShop/" + string.Format("m{0:D3}", Global.bossBlockLevel)) as Texture;
		}
		else
		{
			ut.mainTexture	= Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", Global._userUpgrade)) as Texture;
		}

		// Respects a SetVisibleParticle call made before the block existed.
		curBlock.SetActive(_isVisibleParticle);

		if (Global.IsBossStage()) return;

		// Once enough plays have filled the free-spin count at level 4 or higher, the first time
		// shows the spin tutorial and stores a flag key; later times open the spin window
		// directly. If the gauge is not full, the window still opens once when today's free spin
		// has not been given and no tutorial is running.
		if(Global._spinItem_playCount >= Global._spinItem_playCountFree && Global._level >= 4 )
		{
			if( PlayerPrefs.HasKey("HelpItemSpinnn") == false)
			{
				PlayerPrefs.SetInt("HelpItemSpinnn", 1);
				Global.instance._tutorialSpinItem = true;
				TopUIManager.instance.OpenPopupTutorialMenu();
			}else
			{
				BtnSpinItem();
			}
		}else if( Global.hasGivenDailyFreeSpinItem == false && TutorialMenu._tutorial == false)
		{
			BtnSpinItem();
		}
	}

    void Start()
    {
		// Hidden until the Level master data has reloaded; the callback shows it again and does
		// all the setup.
		gameObject.SetActive(false);

		DataManager.instance.ReloadMasterDataWithCallback(new[] {
			MasterDataType.Level
		}, () => {
			gameObject.SetActive(true);
		_selectFriend						=  null;
		
		transform.localPosition = new Vector3(0, 0, 800);
		PopupBaseStart(true);

		bool bNewAnimal = false;

		// The new-animal badge stays only if at least one animal is open, marked new and not yet
		// upgraded.
		foreach(AnimalInfo ai in Global.instance._animalLevelData)
		{
			if(ai.open && ai.isNew && ai.upgrade == 0)
			{
				bNewAnimal = true;
				break;
			}
		}

		if(!bNewAnimal)
		{
			DestroyImmediate(_eventAnimal);
		}
		// Clears coins and points gathered in the shop and all item-use flags, so nothing carries
		// over from an earlier game.
		Global._itemCoin							= 0;
		Global._itemFPoint							= 0;
		Global.PowerUpItemReset();

		for(int i = 0; i < Global.freeItemUseTemp.Length; ++i)
		{
			Global.freeItemUseTemp[i]				= false;
		}
		
		for(int i = 0; i < Global.ItemUseTemp.Length; ++i)
		{
			Global.ItemUseTemp[i]					= false;
		}

		_fpPoint.text								= Global._FPoint.ToString();

		if(_sliderPlay.gameObject.activeSelf)
		{
			_sliderPlay.value						= 0;

			_sliderPlay.gameObject.SetActive(false);
			_freeSpinText.gameObject.SetActive(false);
		}

		RefleshUpgrade();

		RefleshAnimal();

		if(Global.IsBossStage())
		{
			_btnBackground.gameObject.SetActive(false);
			_bossImg.gameObject.SetActive(true);
			_gameStartOutlineGO.SetActive(false);
			_gameStartShadowGO.SetActive(false);
			_bossImg2.gameObject.SetActive(true);

			_sliderPlay.gameObject.SetActive(false);
			_freeSpinText.gameObject.SetActive(false);
			_gaugePlay.gameObject.SetActive(false);
			_pbrBg.gameObject.SetActive(false);
		}

		if(Global.IsBossStage())
		{
            _btnStartBg.width = 270;
            _btnStartBg.height = 124;
		}
		else
		{
			// A full play gauge turns off the start button's collider.
			if (_sliderPlay.value == 1)
			{
				_btnStart.collider.enabled	= false;
			}
            _btnStartBg.width = 330;
            _btnStartBg.height = 124;
		}

		//데일리 미션
		if( Global._dailyMissionOn)
		{
			// A new mission day, or an uncleared mission (flag 0), shows progress. Flag 1 means
			// just cleared: it is saved and the complete popup opens. Any other flag only
			// refreshes the text.
			if(NeedNewDailyMission())
			{
				StartDailyMission( ms_bOpenDailyMissionPopup );
				ms_bOpenDailyMissionPopup = false;
			}
			else if(Global._dailyMissionClearFlag == 0)
			{
				StartDailyMission( ms_bOpenDailyMissionPopup );
				ms_bOpenDailyMissionPopup = false;
			}
			else if(Global._dailyMissionClearFlag == 1)
			{
				PlayerPrefs.SetInt("DailyMissionClear", Global._dailyMissionClearFlag);

				FinishDailyMission();
			}
			else
			{
				_dailyMission.text = GetMissionString();
			}
		}
		else
		{
			_dailyMission.text = GetMissionString();
		}
		}); // end of action
    }

	public void SetVisibleParticle(bool isVisible)
	{
		_isVisibleParticle = isVisible;

		if(curBlock != null)
		{
			curBlock.SetActive(isVisible);
		}
	}

	void BtnMissionInfo()
	{
		ViewRank.OpenPopupMission();
	}

	void BtnSpinItem()
	{
		TopUIManager.instance.OpenItemSpinWindow();
	}

	void BtnUpgrade()
	{
		// Upgrades are blocked until MessageBosBlockUpgradeOk sets this flag back to true.
		if(!enableBtnUpgrade) return;
		if(Global.instance._tutorialBlockUpgrade)
		{
			Global.instance._isBlockUpgradeTutorial = true;
		}

		TopUIManager.instance.OpenBlockUpgradeWindow();
    }
    
	void MessageBosBlockUpgradeOk()
	{
		enableBtnUpgrade = true;
	}

	void BtnAnimal()
	{
		TopUIManager.instance.OpenUpgradeShopWindowN();
	}

	/// <summary>
	/// Gauge animation state: Update blends from nowSlider to targetSlider as targetSliderTimer
	/// rises from 0 to 1.
	/// </summary>
	float targetSlider = 0, nowSlider = 0;
	float targetSliderTimer = 0;
	float targetSliderSpeed = 1.0f;

	public void UpdateSPoint( float in_value )
	{
		// Starts the new blend from the previous target, not from the value shown now.
		nowSlider = targetSlider;
		targetSlider = in_value;
		targetSliderTimer = 0;

		// Shows the next play number, capped at the free count: 2 plays with 5 free shows "3/5",
		// and 7 plays also shows "5/5".
		int indexCount = Mathf.Clamp(Global._spinItem_playCount + 1, 0, Global._spinItem_playCountFree);
		_freeSpinText.text = indexCount.ToString() + "/" + Global._spinItem_playCountFree.ToString();
	}

	public void SpinItemReflesh()
	{
		UpdateSPoint( 0 );
		Global._spinItem_playCount = 0;

		_gaugePlay.color = Color.white;
		_sliderPlay.value = 0;

		_freeSpinText.text = "0" + "/" + Global._spinItem_playCountFree.ToString();

		// If the spin cost did not drop, the free badge is destroyed. Otherwise it becomes a
		// sliding "event_up" badge.
		if(Global.spinItemCost_old <= Global.spinItemCost)
		{
			if(_SpinFree != null)
			{
				Destroy(_SpinFree.gameObject);
				_SpinFree = null;
			}
		}
		else
		{
			_SpinFree.spriteName = "event_up";
			_SpinFree.MakePixelPerfect();

			TweenPosition	tp	= _SpinFree.GetComponent<TweenPosition>();

			tp.from				= new Vector3(-5, -55, 0);
			tp.to				= new Vector3(0, -55, 0);
		}
	}

	public void UpdateCloverIcons( bool minus1 )
	{
		// An active one-day clover pass overrides the count display, and no clover is taken.
		if( Global.LeftTime( Global._clover1day ) > 0 )
		{
			CloverInfoApply( true );
		}
		else
		{
			if( minus1 )
			{
				Global.cloverCount--;

				// Going from 5 to 4 starts the recharge timer at now + reload delta + 1 second.
				if( Global.cloverCount == 4 )
				{
					int nextChargeTime = Global.GetTime() + Global.cloverReloadDelta + 1;
					Global.SetCloverInfo( 4, nextChargeTime );
				}
			}

			if( Global.cloverCount < 5 )
			{
				int leftTime = Global.LeftTime( Global._cloverTimer );

				// Redraws only when the remaining seconds change, which is about once a second
				// rather than every frame.
				if( _cloverChargeLeftTime_ != leftTime )
				{
					_cloverChargeLeftTime_ = leftTime;
					CloverInfoApply( false );
					Global.instance.RefleshClover();
				}
			}

			if( _cloverCount_ != Global.cloverCount )
			{
				_cloverCount_ = Global.cloverCount;
				CloverInfoApply( false );
			}
		}
	}
	
	void Update()
	{
		if( _fpPoint_ != Global._FPoint )
		{
			_fpPoint_ = Global._FPoint;
			_fpPoint.text = Global._FPoint.ToString();
		}
		UpdateCloverIcons( false );
		// The blend stops once the start point is full. Lerp clamps its t value, so the slider
		// settles on the target after about one second of Global._deltaTime.
		if( nowSlider < 1 )
		{
			if( targetSlider != nowSlider )
			{

				targetSliderTimer += Global._deltaTime * targetSliderSpeed;

				_sliderPlay.value = Mathf.Lerp( nowSlider, targetSlider, targetSliderTimer );
			}
		}

		if( targetSlider == 1.0f )
		{
			// A full gauge pulses its alpha between 0.5 and 1.0.
			_gaugePlay.color = new Color( 1, 1, 1, 0.75f + Mathf.Sin( Time.time * 8.0f ) * 0.25f);
		}

		if( curBlock != null )
		{
			// Spins the preview block at 210 degrees per second around z, tilted 20 degrees on x.
			curBlock.transform.localRotation = Quaternion.Euler(new Vector3(20, 0, Time.time*210));
		}
	}

	void CloverInfoApply( bool day1 )
	{
		if( day1 )
		{
			_lblCloverInfo.gameObject.SetActive( false );
			_Clover1DayTime.gameObject.SetActive( true );
			_CloverInfinite.gameObject.SetActive( true );
			Global.GetLeft1DayTime( _lblClover1Time0, _lblClover1Time1, _lblClover1Time2 );
		}
		else
		{
			_lblCloverInfo.gameObject.SetActive( true );
			_Clover1DayTime.gameObject.SetActive( false );
			_CloverInfinite.gameObject.SetActive( false );
			// Below five, one icon is lit per clover. At five or more all five are lit and the
			// label shows the extra: 5 gives "+0" and 7 gives "+2".
			if( Global.cloverCount < 5 )
			{
				_lblCloverInfo.text = Global.instance.GetCloverTimeText();
				
				for( int i = 0; i < 5; ++i )
				{
					if( i < Global.cloverCount )
					{
						_lifeClover[i].gameObject.SetActive( true );
					}
					else
					{
						_lifeClover[i].gameObject.SetActive( false );
					}
				}
			}
			else
			{
				if( Global.cloverCount == 5 )
				{
					_lblCloverInfo.text = "+" + 0;
				}
				else
				{
					_lblCloverInfo.text = "+" + (Global.cloverCount - 5);
				}
				
				for( int i = 0; i < 5; ++i )
				{
					_lifeClover[i].gameObject.SetActive( true );
				}
			}
		}
	}

	void BtnCloverShop()
	{
		TopUIManager.instance.OpenCloverShopWindow();
	}
	
    void BtnClose()
    {
		// Returns friend points and coins gathered in the shop to the player's totals and clears
		// every per-game item flag.
		Global._FPoint			+= Global._itemFPoint;
		Global._itemFPoint		= 0;
		Global._allCherryCount	+= Global._itemCoin;
		Global._itemCoin		= 0;

		_selectFriend						= null;
		
		Global._itemGameTime				= false;
		Global._itemAddRainbow				= false;
		Global._itemRemoveColor				= false;
		Global._itemSuperBomb				= false;

		Global._itemSpin_paint				= false;
		Global._itemSpin_star				= false;
		Global._itemSpin_blueberry			= false;


		if( ViewRank._instance != null )
		{
			ViewRank._instance.transform.localPosition = new Vector3(0f, -38, 0f);
		}

		if( PopupResult.instance != null )
		{
			PopupResult.instance.transform.localPosition = new Vector3(0f, 0, 900);
		}

        PopupBaseDestroy(false);

		// Hides the top panel again if it was hidden when the shop opened.
		if( topMenuHide && TopUIManager.instance._panelTop.gameObject.activeSelf )
		{
			TopUIManager.instance._panelTop.gameObject.SetActive( false );
		}
    }
	
	void BtnStart()
	{
		if(Global.IsBossStage())
		{
			TopUIManager.instance.OpenBossBattleWindow();
		}
		else if(Global.cloverCount > 0)
		{
			GameObject pTemp						= NGUITools.AddChild(TopUIManager.instance._panelTop.gameObject, TopUIManager.instance._objFlyItem.gameObject);
			FlyItem pFlyItem						= pTemp.GetComponent<FlyItem>();
			pFlyItem._type							= FlyItem.FlyItemType.eClover;

			// The clover flies from the last lit icon: with 3 clovers that is _lifeClover[2], and
			// with 5 or more it is _lifeClover[4]. The count must be at least 1 here.
			if (Global.cloverCount < 5)
			{
				pFlyItem._startPos					= _lifeClover[Global.cloverCount - 1].transform;
			}
			else
			{
				pFlyItem._startPos					= _lifeClover[4].transform;
			}

			pFlyItem._targetPos						= _btnStart.transform;
			FlyItem.UpdateCloverTime();

			Global._allCherryCount					-= _BuyCherryCount;
			SaveManager.SetInt("allCherryCount", Global._allCherryCount);

			// Freezes the popup's buttons while the clover flies.
			AllButtonFreeze();
		}
		else
		{
			TopUIManager.instance.OpenCloverEmpty();
		}
	}


	void BtnFpEvent()
	{
		if(Global.fpEventBear > 0)
		{
			// The event popup opens only when the system language is Korean.
			if(Global.systemLanguage == SystemLanguage.Korean)
			{
				TopUIManager.instance.OpenPopupSummorEvent();
			}
		}
	}

	public void RefleshFPAnimal()
	{
		if(Global.fpEventBear == 0)
		{
			if(_fpAnimalEvent != null)
			{
				_collFpAnimalEvent.enabled = false;
				Destroy(_fpAnimalEvent.gameObject);
				_fpAnimalEvent = null;
			}
		}
	}
	
	
	public void RefleshUpgrade()
	{
		if(Global.IsBossStage())
		{
			_upgradeText.pivot = UIWidget.Pivot.Center;
            // NGUI color tags draw the labels yellow and the values white. Boss stages show boss
            // block level and power, and the upgrade button turns off at level 10.
            _upgradeInfo.text = "[FFE719]" + "LV." + "[FFFFFF] " + Global.bossBlockLevel + "\n" + "[FFE719]" + LanguagePack.GetString("PopupItemShopN_BlockPowerPower") + ". " + "[FFFFFF]" + Mathf.FloorToInt(Global.instance.GetBlockPower());
			_blockLevel.gameObject.SetActive(false);

			if(Global.bossBlockLevel >= 10)
			{
				_btnBlockUpgrade.collider.enabled = false;
				_upgradeText.text = LanguagePack.GetString("UpgradeComplete");
				_blockLevel.transform.localPosition = new Vector3(_blockLevel.transform.localPosition.x + 26, _blockLevel.transform.localPosition.y, _blockLevel.transform.localPosition.z);
			}
		}
		else
		{
            // _userUpgrade counts from 1, so level 1 reads _blockAttackData[0]. At the max level
            // the button turns off and the level label moves 26 units right.
            _upgradeInfo.text = "[FFE719]" + "LV." + "[FFFFFF] " + Global._userUpgrade + "\n" + "[FFE719]" + LanguagePack.GetString("PopupItemShopN_BlockPower") + ". " + "[FFFFFF]" + Mathf.FloorToInt(Global.instance._blockAttackData[Global._userUpgrade - 1]._power);
			_blockLevel.text = "(" + Global._userUpgrade + "/" + Global.maxBlockLevel + ")";

			if(Global._userUpgrade >= Global.maxBlockLevel)
			{
				_btnBlockUpgrade.collider.enabled = false;
				_upgradeText.text = LanguagePack.GetString("UpgradeComplete");
				_blockLevel.transform.localPosition = new Vector3(_blockLevel.transform.localPosition.x + 26, _blockLevel.transform.localPosition.y, _blockLevel.transform.localPosition.z);
			}
		}
	}



	// 새 에니멀 뜨면 호출 됨

	public void RefleshAnimal()
	{
		// Three animal slots. A negative slot index means empty: it shows the "none" icon and does
		// not rotate.
		for(int i = 0; i < 3; ++i)
		{
			BlockType bType = BlockType.none;

			if(Global.instance._animalSlotData[i]._index >= 0)
			{
				bType = Global.instance._animalLevelData[Global.instance._animalSlotData[i]._index]._type;
				_animalIcon[i].GetComponent<TweenRotation>().enabled = true;
			}
			else
			{
				_animalIcon[i].GetComponent<TweenRotation>().enabled = false;
			}

			_animalIcon[i].material				= null;
			_animalIcon[i].mainTexture			= Resources.Load("AnimalIcon/" + bType.ToString()) as Texture;
			_animalIcon[i].MakePixelPerfect();
		}
	}

	
	public void SelectItem( bool in_select, ItemSelect in_obj )
	{
		if( in_select == true )
		{
			// 아이템 선택.
			if( in_obj._spriteItem )
			{
				_selectIcon.atlas				= in_obj._spriteItem.atlas;
				_selectIcon.spriteName			= in_obj._spriteItem.spriteName;

				// The selected icon is drawn at 70% of the grid sprite, so 100x80 becomes 70x56.
				int ww											= (int)(in_obj._spriteItem.width * 0.7);
				int hh											= (int)(in_obj._spriteItem.height * 0.7f);
				
				_selectIcon.SetDimensions( ww, hh );
			}

			_selectInfo.cachedTransform.localPosition = new Vector3(-172, 198, -21);

			// The friend-point icon replaces the cherry only for item 0 on sale when it is bought
			// with cherries.
			if(in_obj.saleEvent == true && in_obj._itemIdx == 0 && in_obj.useCherry == true)
			{
				_selectCherry.spriteName	= "fp";
			}
			else
			{
				_selectCherry.spriteName	= "cherrySmall";
			}
			
			_selectCherry.MakePixelPerfect();
			_selectCherry.cachedTransform.localScale *= 0.9f;


			// Items 1, 10, 5, 6 and 7 have their own strings. Every other index takes the string
			// at that offset from ePowerUpItem0.
			if(in_obj._itemIdx == 1)
			{
				_selectInfo.text = Global.instance.GetString(EString.ePowerUpItem_DRAINBOW);
			}
			else if(in_obj._itemIdx == 10)
			{
				_selectInfo.text = LanguagePack.GetString("PopupItemShopN_AllItemDescription");
			}
			else if(in_obj._itemIdx == 5)
			{
				_selectInfo.text = Global.instance.GetString(EString.ePowerUpItem5);
			}
			else if(in_obj._itemIdx == 6)
			{
				_selectInfo.text = Global.instance.GetString(EString.ePowerUpItem6);
			}
			else if(in_obj._itemIdx == 7)
			{
				_selectInfo.text = Global.instance.GetString(EString.eItemStarInfo);
			}
			else
			{
				_selectInfo.text = Global.instance.GetString((EString)((int)EString.ePowerUpItem0 + in_obj._itemIdx));
			}

		}
		else
		{
			// 아이템 선택 취소

			_selectCherry.gameObject.SetActive(false);
			_selectPrice.gameObject.SetActive(false);

			_selectIcon.atlas				= MainAtlas;
			_selectIcon.spriteName			= "descriptionFrame";

			_selectIcon.width				= 45;
			_selectIcon.height				= 50;

			_selectInfo.cachedTransform.localPosition = new Vector3(-172, 198, -21);

			// With nothing selected, the text depends on whether the player has reached the item
			// shop's opening level.
			if(Global._level < Global._itemShopOpenlevel)
			{
				_selectInfo.text = Global.instance.GetString(EString.ePowerUpInfo_LowLevel);
			}
			else
			{
				_selectInfo.text = Global.instance.GetString(EString.ePowerUpInfo);
			}
		}
	}

	void StartDailyMission(bool bpopup)
	{
		// A negative mission type or clear flag 2 means no active mission, so the bar is empty.
		// Otherwise it shows progress, for example 3 of 10 is 0.3.
		if (Global._dailyMissionType < 0 || Global._dailyMissionClearFlag == 2)
		{
			_dailyMissionBar.value		= 0;
		}
		else
		{
			_dailyMissionBar.value		= Global._dailyMissionCount / (float)Global._dailyMissionTarget;
		}

		_dailyMission.text				= GetMissionString();

		if (bpopup)
			ViewRank.OpenPopupMission();
	}

	void FinishDailyMission()
	{
		// A type of -2 marks the mission as done, so the check below always takes the empty-bar
		// branch and the text shows the countdown to the next mission.
		Global._dailyMissionType		= -2;
		Global._dailyMissionCount		= 1;
		Global._dailyMissionTarget		= 1;
		
		PopupDailyComplete pop			= TopUIManager.instance.OpenPopupMissionComplete().GetComponent<PopupDailyComplete>();

		if (Global._dailyMissionType < 0)
		{
			_dailyMissionBar.value		= 0;
		}
		else
		{
			_dailyMissionBar.value		= Global._dailyMissionCount / (float)Global._dailyMissionTarget;
		}

		_dailyMission.text				= GetMissionString();
	}

	public static string GetMissionString()
	{
		if(!Global._dailyMissionOn)
		{
			return LanguagePack.GetString("Mission_Level3");
		}

		string ret						= string.Empty;

		if (Global._dailyMissionType < 0 || Global._dailyMissionClearFlag == 2)
		{
			// Time left in the current 12-hour (43200 s) period: if (now + tt) % 43200 is 39600,
			// then 3600 s remain, which shows as 1 hour 0 minutes. The value ranges from 1 to
			// 43200 seconds.
			int periodTimeSec			= 12 * 3600; // 12시간 주기로 초기화

			int tottimer				= periodTimeSec - (Global.GetTime() + tt) % periodTimeSec;
			int hour					= tottimer / 3600;
			int minute					= (tottimer % 3600) / 60;

			ret							= LanguagePack.GetString("Mission_LeftTime");
			ret							= ret.Replace("[0]", hour.ToString());
			ret							= ret.Replace("[1]", minute.ToString());
		}
		else
		{
			long missionCount			= Global._dailyMissionCount;
			// Progress is capped at the target, so 12 of 10 shows "(10/10)". N0 adds group
			// separators in the current culture.
			if (missionCount > Global._dailyMissionTarget)
			{
				missionCount		= Global._dailyMissionTarget;
			}

			string countInfo			= "(" + string.Format("{0:N0}", missionCount) + "/" + string.Format("{0:N0}", Global._dailyMissionTarget) + ")";
			
			switch ((MissionType)Global._dailyMissionType)
			{
					case MissionType.eSCORE:
					{
						ret				= LanguagePack.GetString("Mission_Score");
						ret				= ret.Replace("[0]", countInfo);
						break;
					}
					case MissionType.eKILL_MONSTER:
					{
						ret				= LanguagePack.GetString("Mission_BossAll");
						ret				= ret.Replace("[0]", countInfo);
						break;
					}
					case MissionType.eKILL_TARGETMONSTER:
					{
						ret				= LanguagePack.GetString("Mission_BossTarget");
						int extraValue	= Global._dailyMissionExtraValue;
						// The monster name is picked by offset from eBossName00 using
						// the extra value.
						ret				= ret.Replace("[1]", Global.instance.GetString((EString)((int)EString.eBossName00 + extraValue)));
						ret				= ret.Replace("[0]", countInfo);
						break;
					}
					case MissionType.eRAINBOW_BOMB:
					{
						ret				= LanguagePack.GetString("Mission_RainBowBomb");
						ret				= ret.Replace("[0]", countInfo);
						break;
					}
					case MissionType.eREMOVE_BLOCK:
					{
						ret				= LanguagePack.GetString("Mission_RemoveBlock");
						ret				= ret.Replace("[0]", countInfo);
						break;
					}
					case MissionType.ePLAY_COUNT:
					{
						ret				= LanguagePack.GetString("Mission_PlayCount");
						ret				= ret.Replace("[0]", countInfo);
						break;
					}

					case MissionType.eSUPER_BOMB:
					{
						ret				= LanguagePack.GetString("Mission_SuperBomb");
						ret				= ret.Replace("[0]", countInfo);
						break;
					}
					default:
					{
						Debug.LogError("Unknown Daily Mission: " + Global._dailyMissionType);
						break;
					}

			}
		}

		return ret;
	}
	
	
	public System.DateTime UnixTimeStampToDateTime( double unixTimeStamp )
	{
		// Unix timestamp is seconds past epoch
		System.DateTime dtDateTime = new System.DateTime(1970,1,1,0,0,0,0, System.DateTimeKind.Utc);

		// Treats the value as seconds since 1970-01-01 UTC and returns it in local time.
		dtDateTime = dtDateTime.AddSeconds( unixTimeStamp ).ToLocalTime();

        return dtDateTime;
	}

	bool NeedNewDailyMission()
	{
		// A missing key reads as 0. When the stored mission time differs from Global's, both the
		// time and the clear flag are saved and a new mission is reported.
		int dayCheck = PlayerPrefs.GetInt("DailyMission");
		if (dayCheck != Global._dailyMissionTime)
		{
			PlayerPrefs.SetInt("DailyMission", Global._dailyMissionTime);
			PlayerPrefs.SetInt("DailyMissionClear", Global._dailyMissionClearFlag);
			return true;
		}
		return false;
	}
}

/// <summary>
/// Inspector-visible group of labels for one retention offer.
/// </summary>
[System.Serializable]
public class RetentionItem
{
	public UILabel _PriceCount;
	public UILabel _Info;
	public UILabel _DiamondCount;
	public UISprite _eventSprite;
}

/// <summary>
/// Inspector-visible group of labels for one package offer.
/// </summary>
[System.Serializable]
public class PackageItem
{
	public UILabel _DiamondCount;
	public UILabel _CherryCount;
	public UILabel _CloverCount;
	public UILabel _PriceCount;
	public UILabel _giftOfHaviCount;
	public UISprite _eventSprite;
}

/// <summary>
/// Inspector-visible group of labels for one jewelry offer.
/// </summary>
[System.Serializable]
public class JewelryItem
{
	public UILabel _cherryCount;
	public UILabel _priceCount;
	public UILabel _bonusCount;
	public UILabel _sendGiftText;
}

/// <summary>
/// Holds a product ID and a gem count that is kept in transformed form in mGemCount.
/// </summary>
public class GemPriceDelivery
{
	public string _productID;

	private int mGemCount = 106;

	public int _gemCount
	{
		get {
			// Subtraction binds tighter than XOR, so this computes (mGemCount - 106) ^ 2164290.
			// That undoes the setter exactly, so a stored value reads back unchanged.
			return mGemCount - 106 ^ 2164290;
		}
		set {
			mGemCount = 106 + (value ^ 2164290);
		}
	}
}
