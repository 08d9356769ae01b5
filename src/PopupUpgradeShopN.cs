/*
 * Runs the animal shop popup, which shows the equip slots, the owned-animal list, and normal,
 * premium and ten-summon buttons with prices, event badges and free-summon countdowns. Awake
 * localizes labels, removes event badges whose Global flags are off, and clones the centre slot
 * and button to the left and right. Start hides the popup until level master data reloads, then
 * fills prices and calls RefreshAnimal, which redraws slots from Global data and refreshes the
 * list. Confirm popups call handlers on this object by method name, and slot purchases go through
 * CommandManager, whose result delegates update Global and redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupUpgradeShopN : PopupBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code can test it against null to see whether
	/// the shop is open.
	/// </summary>
	public static PopupUpgradeShopN _instance = null;

	/// <summary>
	/// Normal-summon widgets. The cherry sprite is also the template and parent anchor for the
	/// free-summon balloon built in RefreshSummonEvent.
	/// </summary>
	public UILabel _summonsPrice;
	public UISprite _summonsCherry;
	public UISprite _summonsEvent;
	public UISprite _summonsFree;
	public UILabel _summonsText;
	public UISprite _synEvent;
	public UILabel _synText;	
	
	/// <summary>
	/// Premium-summon widgets. The gem sprite is the template and parent anchor for the premium
	/// free-summon balloon.
	/// </summary>
	public UILabel _summonsPrice_p;
	public UISprite _summonsGem_p;
	public UISprite _summonsEvent_p;
	public UISprite _summonsFree_p;
	public UILabel _summonsText_p;
	
	/// <summary>
	/// Ten-summon widgets. This row has no free-summon sprite or balloon.
	/// </summary>
	public UILabel _summonsPrice_p10;
	public UISprite _summonsGem_p10;
	public UISprite _summonsEvent_p10;
	public UILabel _summonsText_p10;
	
	
	public GameObject _blockAttackItem;

	/// <summary>
	/// Indexed by slot. Awake fills entries 0 to 2 with the centre slot and its two clones.
	/// </summary>
	UITexture[] _trees = new UITexture[Global._maxSlotCount];
	GameObject[] _animals = new GameObject[Global._maxSlotCount];
	/// <summary>
	/// True for slots already open when Start ran. RefreshAnimal flips a false entry to true the
	/// first time that slot draws as open, and plays the tree fade and fanfare at that moment.
	/// </summary>
	bool[] slotOpen = new bool[Global._maxSlotCount];
	
	public GameObject _btnAnimal;

	[System.NonSerialized]
	public List<AnimalListItem> _itemList_ = new List<AnimalListItem>();
	public UIGrid _grid;
	
	public UITexture _bgAnimal;

	public AudioClip _audioUpgrade;
	public AudioClip _audioEquip;

	/// <summary>
	/// The animal type last drawn in each slot. The drop-in tween replays only when the type
	/// changes, and the entry is reset to none when the slot is empty.
	/// </summary>
	BlockType[] blockType = new BlockType[5];

	public TweenPosition _objSlotAnimal;

	public UIButtonPoko _btnPre;	
	public UIButtonPoko _btnComingSoon;
	
	
	[System.NonSerialized]
		public int selectSlotIndex;
	public UILabel _title;
	public UISprite[] _btnText;
	/// <summary>
	/// Boss-slot counterpart of blockType: the bossSlot value last drawn, or -1 when no monster is
	/// shown.
	/// </summary>
	int selectedMonster = -1;
	void Awake() {
		_instance = this;
		
		
		// A premium price of zero swaps the premium button for the coming-soon button.
		if( Global._summonsPriceP == 0 )
		{
			_btnComingSoon.gameObject.SetActive(true);
			_btnPre.gameObject.SetActive(false);
		}
		
		_title.text = LanguagePack.GetString("AnimalShopTitle");
		_summonsText.text = LanguagePack.GetString("NormalSummon");
		_summonsText_p.text = LanguagePack.GetString("PremiumSummon");
		_summonsText_p10.text = LanguagePack.GetString("Summon10");
		_synText.text = LanguagePack.GetString("SynthesisAnimal");
		
		// The synthesis event badge stays only while the synthesis event is on.
		if( Global._isSynEvent )
		{
		}
		else
		{
			Destroy( _synEvent.gameObject );	
		}
		
		
		if( Global._summonsPriceNorEvent )
		{
			_summonsEvent.spriteName = "event_e";
		}
		else
		{
			Destroy( _summonsEvent.gameObject );	
		}
		
		if( Global._summonsPricePreEvent )
		{
			_summonsEvent_p.spriteName = "event_e";
		}
		else
		{
			Destroy( _summonsEvent_p.gameObject );	
		}
		
		if( Global._summonsPricePreTenEvent )
		{
			_summonsEvent_p10.spriteName = "event_e";
		}
		else
		{
			Destroy( _summonsEvent_p10.gameObject );	
		}
		
				
		// The side slots and buttons sit at plus or minus 136 * 1.25 = 170 units from the centre,
		// whose x is forced to 0.
		float animalInterval = 136;
		
		// The scene object becomes slot 1 (centre). Its clones become slot 0 (left) and slot 2
		// (right), and only the clones get their tree texture replaced.
		_animals[1] = _animal;
		_trees[1] = _animal.transform.FindChild("tree").GetComponent<UITexture>();
		Vector3 animalPos = _animal.transform.localPosition;
		animalPos.x = 0;
		_animal.transform.localPosition = animalPos;

		GameObject leftObj = Instantiate(_animal) as GameObject;
		leftObj.transform.parent = _animal.transform.parent;
		leftObj.transform.localPosition = animalPos + Vector3.left * animalInterval * 1.25f;
		_animals[0] = leftObj;
		_trees[0] = leftObj.transform.FindChild("tree").GetComponent<UITexture>();
		_trees[0].mainTexture = Resources.Load("Texture/UpgradeShop/tree1") as Texture;
		
		GameObject rightObj = Instantiate(_animal) as GameObject;
		rightObj.transform.parent = _animal.transform.parent;
		rightObj.transform.localPosition = animalPos + Vector3.right * animalInterval * 1.25f;
		_animals[2] = rightObj;
		_trees[2] = rightObj.transform.FindChild("tree").GetComponent<UITexture>();
		_trees[2].mainTexture = Resources.Load("Texture/UpgradeShop/tree3") as Texture;
		_trees[2].MakePixelPerfect();
		
		
		// button
		
		Vector3 btnPos = _btnAnimal.transform.localPosition;
		btnPos.x = 0;
		// Sized like _animals, but only entries 0 to 2 are filled here.
		_animalBtnText = new UILabel[_animals.Length];
		_animalBtnText[1] = _btnAnimal.transform.GetChild(0).FindChild("Label").GetComponent<UILabel>();
		_btnAnimal.transform.localPosition = btnPos;
		// functionName names the click handler. The template is set to Btn2 before cloning, so
		// each clone inherits Btn2 and is then reassigned: left goes to Btn1 (slot 0) and right to
		// Btn3 (slot 2).
		_btnAnimal.GetComponent<UIButtonPoko>().functionName = "Btn2";
		
		GameObject btn2 = Instantiate(_btnAnimal) as GameObject;
		btn2.transform.parent = _btnAnimal.transform.parent;
		btn2.transform.localPosition = btnPos + Vector3.left * animalInterval * 1.25f;
		// The label sits under the button's first child, on the template and its clones alike.
		_animalBtnText[0] = btn2.transform.GetChild(0).FindChild("Label").GetComponent<UILabel>();
		btn2.GetComponent<UIButtonPoko>().functionName = "Btn1";
		
		GameObject btn3 = Instantiate(_btnAnimal) as GameObject;
		btn3.transform.parent = _btnAnimal.transform.parent;
		btn3.transform.localPosition = btnPos + Vector3.right * animalInterval * 1.25f;
		_animalBtnText[2] = btn3.transform.GetChild(0).FindChild("Label").GetComponent<UILabel>();
		btn3.GetComponent<UIButtonPoko>().functionName = "Btn3";
	}

	void OnDestroy(){
		_instance = null;
		// _closeOn is static, so it is reset here to keep a later instance from starting in the
		// closing state.
		_closeOn = false;
	}

	// Use this for initialization
	void Start () {		
		// Stays hidden until the Level master data reload calls back. All setup below runs inside
		// that callback, after the data is fresh.
		this.gameObject.SetActive(false);
		DataManager.instance.ReloadMasterDataWithCallback( new MasterDataType[]{MasterDataType.Level},delegate (){
			
			this.gameObject.SetActive(true);
		_closeOn = false;

		// Uses z 720 instead of 800 when the item shop popup exists.
		if( PopupItemShopN._instance == null )
		{
			this.transform.localPosition = new Vector3 (0f, 0f, 800f);
		}
		else
		{
			this.transform.localPosition = new Vector3 (0f, 0f, 720f);
		}
		
		PopupBaseStart();
		
		_summonsPrice.text = Global._summonsPrice.ToString();
		_summonsPrice_p.text = Global._summonsPriceP.ToString();
		_summonsPrice_p10.text = Global._summonsPriceTen.ToString();
		
		
		// Example: with _slotCount 2, slots 0 and 1 start open and the rest closed. A closed slot
		// that later draws as open gets the unlock effect in RefreshAnimal.
		for( int i = 0 ; i < Global._maxSlotCount ; ++i )
		{
			if(Global._slotCount > i)
			{
				slotOpen[i] = true;
			}
			else
			{
				slotOpen[i] = false;
			}
		}
		RefreshAnimal ();

		_bgAnimal.width = 550;
		_bgAnimal.height = 238;

		});
		
	}

	/// <summary>
	/// Moves the ranking view off to x 3000, and BtnClose moves it back to x 0. Builds up to 8
	/// pages of up to 8 list items, one per animal that is open or upgraded, then fills each item
	/// in that same order.
	/// </summary>
	void ActionLoad () {

		if (ViewRank._instance != null) {

			ViewRank._instance.transform.localPosition = new Vector3(3000f, -38f, 0f);

		}

		GameObject orgData = (GameObject)Resources.Load("Prefab/AnimalListItemN");

		int animalCount = 0;
		foreach( AnimalInfo info in Global.instance._animalLevelDataOrder )
		{
			if( info.open || info.upgrade > 0 )
			{
				animalCount++;
			}
		}

		float itemInterval = 138f;
		int remainCount = animalCount;
		// Each page is a prefab instance. Its Line1 child is cloned as the page's first item and
		// then hidden, and the other seven items are cloned from that first item.
		for( int i = 0 ; i < 8 ; ++i )
		{
			if( remainCount <= 0 )
				break;

			GameObject labels = NGUITools.AddChild( _grid.gameObject, orgData );
			GameObject lineObj = labels.transform.FindChild( "Line1" ).gameObject;
			AnimalListItem firstItem = NGUITools.AddChild( labels.gameObject, lineObj ).GetComponent<AnimalListItem>();
			lineObj.SetActive( false );
			firstItem._waitFrame = i;
			firstItem.transform.localPosition = new Vector3( itemInterval * -1.5f, -86f, 0f );
			_itemList_.Add( firstItem );
			remainCount--;

			for( int j = 1 ; j < 8 ; ++j )
			{
				if( remainCount <= 0 )
					break;

				AnimalListItem item = NGUITools.AddChild( labels.gameObject, firstItem.gameObject ).GetComponent<AnimalListItem>();
				_itemList_.Add( item );
				// Items sit in 4 columns and 2 rows. Example: j = 5 gives column 1 and row 1, so x
				// = 138 * (-1.5 + 1) = -69 and y = -86 - 182 = -268. The columns fall at -207,
				// -69, 69 and 207.
				item.transform.localPosition = new Vector3( itemInterval * (-1.5f + j % 4), -86f - 182f * (j / 4), 0f );
				item._waitFrame = i;
				remainCount--;
			}
		}
		
		// Repeats the same filter and order as the counting pass, so c indexes the item built for
		// this animal.
		int c = 0;
		foreach( AnimalInfo info in Global.instance._animalLevelDataOrder )
		{
			if( info.open || info.upgrade > 0 )
			{
				_itemList_[c]._index = info._orderHelpIndex;
				
				if( info.classInfo == 4 )
				{
					_itemList_[c]._bg.spriteName = "animalListBg"+info.classInfo;
				}
				else
				{
					_itemList_[c]._bg.spriteName = "animalListBg"+info.classInfo;
				}
				
				_itemList_[c]._bg.MakePixelPerfect();
				_itemList_[c]._animalName.text = LanguagePack.GetString( "AnimalName_"+info.no);
				if( string.IsNullOrEmpty(_itemList_[c]._animalName.text) )
					MyDebugLogger.LogError("info._orderHelpIndex = "+info._orderHelpIndex);
				// This overwrites the per-page wait set above with a stagger: item 10 waits 0.5.
				_itemList_[c]._waitFrame = 0.05f * c;
				
				// Animals with a cost of zero or less lose the gem icon.
				if( info._cost <= 0 )
				{
					DestroyImmediate( _itemList_[c]._gem );						
				}
				
				
				// For an animal that is new and not yet upgraded, the gift image is replaced by
				// the new texture with a 5-unit vertical bob. Otherwise the gift object is
				// destroyed and nulled so later refreshes skip it.
				if( info.isNew && info.upgrade == 0 )
				{
					_itemList_[c]._gift.material = null;
					_itemList_[c]._gift.mainTexture = (Texture2D)Resources.Load("Texture/new");
					_itemList_[c]._gift.MakePixelPerfect();
					
					TweenPosition tt = _itemList_[c]._gift.GetComponent<TweenPosition>();
					tt.from = new Vector3(35f, 55f, -4f);
					tt.to = new Vector3(35f, 50f, -4f);
					tt.duration = 0.5f;
				}
				else
				{
					DestroyImmediate( _itemList_[c]._gift );
					_itemList_[c]._gift = null;
				}
				
				c++;
			}
		}
		
		Reflesh_Item();
		
		
		_grid.Reposition();
	}
	
	/// <summary>
	/// Restyles every list item from current Global data. An item is dimmed to translucent black
	/// when locked, shows "xN" only for counts above 1, and shows the used marker when equipped.
	/// Monster items read the boss data and animal items read _animalLevelData.
	/// </summary>
	public void Reflesh_Item()
	{
		foreach( AnimalListItem item in _itemList_ )
		{
			if( item._monster )
			{
				// Monster items with index 0 to _bossCount - 1 are lit. Example: with _bossCount
				// 3, index 2 is lit and index 3 is dimmed.
				if( item._index + 1 <= Global._bossCount )
				{
					item._animalTexture.color = Color.white;
				}
				else
				{
					item._animalTexture.color = new Color( 0, 0, 0, 0.5f );
				}

				AnimalInfo info = new AnimalInfo();
				Global.instance.SetMonsterInfo( ref info, item._index );
				
				if( info.upgrade > 1 )
				{
					item._upgrade.enabled = true;
					item._upgrade.text = "x"+info.upgrade.ToString();
				}
				else
				{
					item._upgrade.enabled = false;
				}
				
				// bossSlot holds the 1-based equipped monster, so index + 1 is compared against
				// it.
				if( Global.bossSlot == item._index + 1 )
				{
					item._used.gameObject.SetActive( true );
				}
				else
				{
					item._used.gameObject.SetActive( false );
				}
			}
			else
			{
				AnimalInfo info = Global.instance._animalLevelData[item._index];
				if( info.upgrade <= 0 )
				{
					item._animalTexture.color = new Color( 0, 0, 0, 0.5f );
				}
				else
				{
					item._animalTexture.color = Color.white;
				}
				
				if( info.upgrade > 1 )
				{
					item._upgrade.enabled = true;
					item._upgrade.text = "x"+info.upgrade.ToString();
				}
				else
				{
					item._upgrade.enabled = false;
				}
				
				if( item._gift != null )
				{
					DestroyImmediate( item._gift );
					item._gift = null;
				}
				
				// A slot value of 0 or more means the animal is equipped in that slot, and a
				// negative value means it is not.
				if( Global.instance._animalLevelData[item._index].slot < 0 )
				{
					item._used.gameObject.SetActive( false );
				}
				else
				{
					item._used.gameObject.SetActive( true );
				}
			}
		}

	}
	
	/// <summary>
	/// Builds NGUI color-tagged text: a power line, then one line for each property that is not
	/// Normal. Cherry power is multiplied by 10 and score-bonus power gets a % sign. in_dark
	/// selects dimmer tag colors.
	/// </summary>
	public static string GetAnimalInfoString( AnimalInfo in_info, bool in_dark = false )
	{
		string text = null;
		
		// These defaults are always overwritten by the branches below.
		string text1 = in_info._property.ToString();
		string text2 = in_info._property.ToString();
		
		if( in_info._property == AnimalProperty.CHERRY )
		{
			text1 = LanguagePack.GetString( "Cherry" );
		}
		else if( in_info._property == AnimalProperty.BOMB )
		{
			text1 = LanguagePack.GetString( "Bomb" );
		}
		else if( in_info._property == AnimalProperty.POISON )
		{
			text1 = LanguagePack.GetString( "Poison" );
		
		}
		else if( in_info._property == AnimalProperty.RAINBOW )
		{
			text1 = LanguagePack.GetString( "Rainbow" );
		}
		else if( in_info._property == AnimalProperty.DRAINBOW )
		{
			text1 = LanguagePack.GetString( "DoubleRainbow" );
		}
		else if( in_info._property == AnimalProperty.SUPERBOMB )
		{
			text1 = LanguagePack.GetString( "SuperBomb" );
		}
		else if( in_info._property == AnimalProperty.TIME )
		{
			text1 = LanguagePack.GetString( "TimeBlock" );
		}
		else if( in_info._property == AnimalProperty.SCOREBONUS )
		{
			text1 = LanguagePack.GetString( "AnimalBonusScore" );
		}
		else
		{
			text1 = LanguagePack.GetString( "Normal" );
		}
		
		
		if( in_info._property2 == AnimalProperty.CHERRY )
		{
			text2 = LanguagePack.GetString( "Cherry" );
		}
		else if( in_info._property2 == AnimalProperty.BOMB )
		{
			text2 = LanguagePack.GetString( "Bomb" );
		}
		else if( in_info._property2 == AnimalProperty.POISON )
		{
			text2 = LanguagePack.GetString( "Poison" );
		}
		else if( in_info._property2 == AnimalProperty.RAINBOW )
		{
			text2 = LanguagePack.GetString( "Rainbow" );
		}
		else if( in_info._property2 == AnimalProperty.DRAINBOW )
		{
			text2 = LanguagePack.GetString( "DRainbow" );
		}
		else if( in_info._property2 == AnimalProperty.SUPERBOMB )
		{
			text2 = LanguagePack.GetString( "SuperBomb" );
		}
		else if( in_info._property2 == AnimalProperty.TIME )
		{
			text2 = LanguagePack.GetString( "TimeBlock" );
		}
		else if( in_info._property2 == AnimalProperty.SCOREBONUS )
		{
			text2 = LanguagePack.GetString( "AnimalBonusScore" );
		}
		else
		{
			text2 = LanguagePack.GetString( "Normal" );
		}
		
		// Example: a light-mode BOMB animal with propertyPower 3 yields the Power line, then a new
		// line with the Bomb label in FFBB00 and 3 in FFFFFF.
		if( in_dark )
		{
			text = "[CC8800]"+LanguagePack.GetString("Power")+"[CCCCCC] "+(int)Global.GetAnimalPower( in_info );

			if( in_info._property != AnimalProperty.Normal )
			{
				if( in_info._property == AnimalProperty.CHERRY )
				{
					text += "\n[CC8800]" + text1 + "  [CCCCCC]" + in_info.propertyPower * 10;
				}
				else if( in_info._property == AnimalProperty.SCOREBONUS )
				{
					text += "\n[CC8800]" + text1 + "  [CCCCCC]" + in_info.propertyPower + "%";
				}
				else
				{
					text += "\n[CC8800]" + text1 + "  [CCCCCC]" + in_info.propertyPower;
				}
			}

			if( in_info._property2 != AnimalProperty.Normal )
			{
				if( in_info._property2 == AnimalProperty.CHERRY )
				{
					text += "\n[CC8800]" + text2 + "  [CCCCCC]" + in_info.propertyPower2 * 10;
				}
				else if( in_info._property2 == AnimalProperty.SCOREBONUS )
				{
					text += "\n[CC8800]" + text2 + "  [CCCCCC]" + in_info.propertyPower2 + "%";
				}
				else
				{
					text += "\n[CC8800]" + text2 + "  [CCCCCC]" + in_info.propertyPower2;
				}
			}
		}
		else
		{
			text = "[FFBB00]"+LanguagePack.GetString("Power")+"[FFFFFF] "+(int)Global.GetAnimalPower( in_info );
		
			if( in_info._property != AnimalProperty.Normal )
			{
				if( in_info._property == AnimalProperty.CHERRY )
				{
					text += "\n[FFBB00]" + text1 + "  [FFFFFF]" + in_info.propertyPower * 10;
				}
				else if( in_info._property == AnimalProperty.SCOREBONUS )
				{
					text += "\n[FFBB00]" + text1 + "  [FFFFFF]" + in_info.propertyPower + "%";
				}
				else
				{
					text += "\n[FFBB00]" + text1 + "  [FFFFFF]" + in_info.propertyPower;
				}
			}
			
			if( in_info._property2 != AnimalProperty.Normal )
			{
				if( in_info._property2 == AnimalProperty.CHERRY )
				{
					text += "\n[FFBB00]" + text2 + "  [FFFFFF]" + in_info.propertyPower2 * 10;
				}
				else if( in_info._property2 == AnimalProperty.SCOREBONUS )
				{
					text += "\n[FFBB00]" + text2 + "  [FFFFFF]" + in_info.propertyPower2 + "%";
				}
				else
				{
					text += "\n[FFBB00]" + text2 + "  [FFFFFF]" + in_info.propertyPower2;
				}
			}
		}
		
		
		return text;
	}
	
	UILabel[] _animalBtnText;
	public GameObject _animal;

	/// <summary>
	/// On the first call only, builds the balloon. It is a new UIPanel with sortingOrder 190 beside
	/// the cherry sprite, holding a restyled clone of that sprite plus a clone of the summon label
	/// as the countdown. Later calls reuse it. When a free summon is available, the free sprite
	/// shows and the balloon hides. Otherwise the balloon shows the time left and a one-second
	/// countdown coroutine starts.
	/// </summary>
	public void RefreshSummonEvent() {
		if( _summonsFreeIcon == null )
		{
			GameObject anchor = new GameObject( "FreeBallonPanel" );
			UIPanel uipanel = anchor.AddComponent<UIPanel>();
			
			uipanel.cachedTransform.parent = _summonsCherry.cachedTransform.parent;
			uipanel.cachedTransform.localPosition = Vector3.zero;
			uipanel.cachedTransform.localScale = Vector3.one;
			
			uipanel.cachedGameObject.layer = LayerMask.NameToLayer( "Menu" );
			uipanel.depth = 1;
			uipanel.sortingOrder = 190;
			
			GameObject congGameObject = Instantiate( _summonsCherry.gameObject ) as GameObject;
			
			_summonsFreeIcon = congGameObject.GetComponent<UISprite>();
			
			_summonsFreeIcon.transform.parent = uipanel.transform;
			// y = 50 puts the balloon above the button, and Update overrides x every frame.
			Vector3 pos = _summonsCherry.transform.localPosition;
			pos.x = 0;
			pos.y = 50;
			_summonsFreeIcon.transform.localPosition = pos;
			_summonsFreeIcon.spriteName = "shop_animal_bt_talkbox_bg";
			_summonsFreeIcon.MakePixelPerfect();
			
			GameObject leftTimeTextGameObject = NGUITools.AddChild( congGameObject, _summonsText.gameObject );
			_freeSummonLeftTimeText = leftTimeTextGameObject.GetComponent<UILabel>();
			_freeSummonLeftTimeText.fontSize = 16;
			Vector3 yofsetPos = _freeSummonLeftTimeText.cachedTransform.localPosition;
			yofsetPos.y += 5;
			_freeSummonLeftTimeText.cachedTransform.localPosition = yofsetPos;
			_freeSummonLeftTimeText.effectStyle = UILabel.Effect.None;
			_freeSummonLeftTimeText.color = new Color(0.54509807f,0.07450981f,0);
		}
		
		
		if( Global.CanFreeSummonAnimal() )
		{
			_summonsFree.cachedGameObject.SetActive( true );
			_summonsFreeIcon.cachedGameObject.SetActive( false );
		}
		else
		{
			_summonsFree.gameObject.SetActive( false );
			_summonsFreeIcon.cachedGameObject.SetActive( true );				
			long leftTime = Global.GetTimeLeftTillFreeSummonAnimal();
			// The text is HH:MM:SS followed by the localized suffix.
			_freeSummonLeftTimeText.text = ConvertLongTimeToStringTime( leftTime ) + LanguagePack.GetString("PopupUpgradeShopN_LeftTime");
			
			enableFreeAnimalSummonTimer = true;
			// The coroutine is started by name and takes leftTime as its starting count.
			StartCoroutine( "StartFreeAnimalSummonTimer", leftTime );
		}
		
		_freeSummonLeftTimeText.MakePixelPerfect();
		
	}
	
	/// <summary>
	/// Same as RefreshSummonEvent, but for the premium row: it is anchored on the gem sprite and
	/// uses the premium free-summon checks, label and timer.
	/// </summary>
	public void RefreshPremiumSummonEvent() {
		if( _premiumSummonsFreeIcon == null )
		{
			GameObject anchor = new GameObject( "FreeBallonPanel" );
			UIPanel uipanel = anchor.AddComponent<UIPanel>();
			
			uipanel.cachedTransform.parent = _summonsGem_p.cachedTransform.parent;
			uipanel.cachedTransform.localPosition = Vector3.zero;
			uipanel.cachedTransform.localScale = Vector3.one;
			
			uipanel.cachedGameObject.layer = LayerMask.NameToLayer( "Menu" );
			uipanel.depth = 1;
			uipanel.sortingOrder = 190;
			
			GameObject congGameObject = Instantiate( _summonsGem_p.gameObject ) as GameObject;
			
			_premiumSummonsFreeIcon = congGameObject.GetComponent<UISprite>();
			
			_premiumSummonsFreeIcon.transform.parent = uipanel.transform;
			Vector3 pos = _summonsGem_p.transform.localPosition;
			pos.x = 0;
			pos.y = 50;
			_premiumSummonsFreeIcon.transform.localPosition = pos;
			_premiumSummonsFreeIcon.spriteName = "shop_animal_bt_talkbox_bg";
			_premiumSummonsFreeIcon.MakePixelPerfect();
			
			GameObject leftTimeTextGameObject = NGUITools.AddChild( congGameObject, _summonsText_p.gameObject );
			_freePremiumSummonLeftTimeText = leftTimeTextGameObject.GetComponent<UILabel>();
			_freePremiumSummonLeftTimeText.fontSize = 16;
			Vector3 yofsetPos = _freePremiumSummonLeftTimeText.cachedTransform.localPosition;
			yofsetPos.y += 5;
			_freePremiumSummonLeftTimeText.cachedTransform.localPosition = yofsetPos;
			_freePremiumSummonLeftTimeText.effectStyle = UILabel.Effect.None;
			_freePremiumSummonLeftTimeText.color = new Color(0.54509807f,0.07450981f,0);
		}
		
		if( Global.CanFreeSummonPremiumAnimal() )
		{
			_summonsFree_p.cachedGameObject.SetActive( true );
			_premiumSummonsFreeIcon.cachedGameObject.SetActive( false );
		}
		else
		{
			_summonsFree_p.gameObject.SetActive( false );
			_premiumSummonsFreeIcon.cachedGameObject.SetActive( true );
			long leftTime = Global.GetTimeLeftTillFreeSummonPremiumAnimal();
			_freePremiumSummonLeftTimeText.text = ConvertLongTimeToStringTime( leftTime ) + LanguagePack.GetString("PopupUpgradeShopN_LeftTime");
			enableFreePremiumAnimalSummonTimer = true;
			StartCoroutine( "StartFreePremiumAnimalSummonTimer", leftTime );
		}
		
		_freePremiumSummonLeftTimeText.MakePixelPerfect();
		
	}
	
	UISprite _summonsFreeIcon;
	UISprite _premiumSummonsFreeIcon;
	/// <summary>
	/// Redraws every slot. Locked slots show an Open button, and open slots show their equipped
	/// animal or monster under an Equip button. Event badges and free-summon balloons are refreshed
	/// first, and the list items and any open item shop are refreshed at the end.
	/// </summary>
	public void RefreshAnimal () {
		
		// bossSlot meanings seen in this class: negative means locked, 0 means open but empty, and
		// n > 0 means monster n - 1 is equipped.
		if( Global.bossSlot == 0 )
		{
			_bossImg.gameObject.SetActive( false );
		}
		
		RefreshSummonEvent();
		RefreshPremiumSummonEvent();
		bool blockOpenned = true;
		
		// The badges from the previous pass are destroyed here, so repeated refreshes do not stack
		// copies.
		if( bossEventSprite != null )
		{
			DestroyImmediate( bossEventSprite.gameObject );
			bossEventSprite = null;
		}		
		
		if( eventSprite != null )
		{
			DestroyImmediate( eventSprite.gameObject );
			eventSprite = null;
		}
		
		for( int i = 0 ; i < _animals.Length ; ++i )
		{
			// Reset each pass. The loop below sets it to the animal's position j in
			// _animalLevelData when the slot holds one.
			Global.instance._animalSlotData[i]._index = -1;
			// Slots 0 to 2 are locked when i >= _slotCount. Slot 3 is locked when bossSlot < 0.
			if( i < 3 && Global._slotCount <= i || i == 3 && Global.bossSlot < 0 )
			{
				_animalBtnText[i].text = LanguagePack.GetString( "Open" );
				// Only the first locked normal slot stays clickable, and later locked ones are
				// greyed with their collider off. Example: with _slotCount 1, slot 1 can be bought
				// and slot 2 is greyed.
				if( !blockOpenned )
				{
					_animalBtnText[i].color = new Color( 0.5f, 0.5f, 0.5f );
					_animalBtnText[i].transform.parent.FindChild( "Background" ).GetComponent<UISprite>().color = new Color( 0.5f, 0.5f, 0.5f );
					_animalBtnText[i].transform.parent.parent.collider.enabled = false;
				}
				else
				{
					_animalBtnText[i].color = Color.white;
					_animalBtnText[i].transform.parent.FindChild( "Background" ).GetComponent<UISprite>().color = Color.white;
					_animalBtnText[i].transform.parent.parent.collider.enabled = true;
					
					// Shows a discount badge when the old price for this slot (entry i - 1) is
					// higher than the current one. Only one normal slot can be clickable, so the
					// single eventSprite reference is enough.
					if( i > 0 && Global._slotPriceOld[i-1] > Global._slotPrice[i-1])
					{
						if( i != 3 )
						{
							eventSprite = ((GameObject)Instantiate(_animalBtnText[i].transform.parent.GetComponentInChildren<UISprite>().gameObject)).GetComponent<UISprite>();
							eventSprite.transform.parent = _animalBtnText[i].transform.parent;
							Vector3 pos = _animalBtnText[i].transform.localPosition;
							pos.x = 0;
							pos.y = 40;
							eventSprite.transform.localPosition = pos;
							eventSprite.spriteName = "event2";
							eventSprite.MakePixelPerfect();
						}
						else
						{
							bossEventSprite = ((GameObject)Instantiate(_animalBtnText[i].transform.parent.GetComponentInChildren<UISprite>().gameObject)).GetComponent<UISprite>();
							bossEventSprite.transform.parent = _animalBtnText[i].transform.parent;
							Vector3 pos = _animalBtnText[i].transform.localPosition;
							pos.x = 0;
							pos.y = 40;
							bossEventSprite.transform.localPosition = pos;
							bossEventSprite.spriteName = "event2";
							bossEventSprite.MakePixelPerfect();
						}
						
					}
					
				}
				_animals[i].SetActive( false );
				
				blockOpenned = false;
				// Resetting after slot 2 makes the boss slot's Open button independent of the
				// normal slots.
				if( i == 2 )
				{
					blockOpenned = true;
				}
			}
			else
			{
				_animals[i].SetActive( true );
				UITexture tex = _animals[i].transform.FindChild( "animal" ).GetComponent<UITexture>() ; 
				GameObject shadow = _animals[i].transform.FindChild( "shadow" ).gameObject ; 
				int j = 0;
				bool blockEquipped = false;
				if( i == 3 )
				{
					if( Global.bossSlot > 0 )
					{
						// The monster's _local value gives the x offset, and its index picks the
						// texture.
						MonsterData md = Global.instance._monsterData[Global.bossSlot-1];
						shadow.SetActive( true );
						tex.material = null;
						int btno = Global.instance._monsterData[Global.bossSlot-1].index;
						// Example: an index of -1 with bossSlot 7 loads "Texture/Boss/m007". Index
						// 4 loads "Texture/Boss/005".
						if( btno == -1 )
						{
							tex.mainTexture = Resources.Load( "Texture/Boss/m"+string.Format("{0:D3}",Global.bossSlot) ) as Texture;
						}
						else
						{
							tex.mainTexture = Resources.Load( "Texture/Boss/"+string.Format("{0:D3}",btno+1) ) as Texture;
						}
						
						tex.MakePixelPerfect();
						tex.cachedTransform.localScale *= 1.0f;
						tex.cachedTransform.localPosition = new Vector3( md._local, 20, -10 );	
						TweenPosition tp = tex.GetComponent<TweenPosition>();
						// The drop from y 100 to 20 plays only when the equipped monster changed.
						// Otherwise the tween is disabled so the texture stays put.
						if( selectedMonster != Global.bossSlot )
						{
							selectedMonster = Global.bossSlot;
							tp.to = new Vector3( md._local, 20, -10 );
							tp.from = new Vector3( md._local, 100, -10 );
							
							tp.ResetToBeginning();
							tp.Play(true);
						}
						else
						{
							tp.enabled = false;
						}
						blockEquipped = true;
					}
					if( !blockEquipped )
					{
						selectedMonster = -1;
						shadow.SetActive( false );	
						tex.gameObject.SetActive( false );
					}
				}
				else
				{
					// Uses the first upgraded animal assigned to slot i. j counts its position in
					// _animalLevelData for _animalSlotData.
					foreach( AnimalInfo info in Global.instance._animalLevelData )
					{
						if( info.upgrade > 0 && info.slot == i )
						{
							shadow.SetActive( true );
							tex.gameObject.SetActive( true );
							
							tex.material = null;
							tex.mainTexture = Resources.Load( "Texture/Animal/"+info._type ) as Texture;
							tex.MakePixelPerfect();
							// Scales to 0.8 after MakePixelPerfect, so the shrink applies to
							// native size.
							tex.cachedTransform.localScale *= 0.8f;
							tex.cachedTransform.localPosition = new Vector3( info._offsetX, 20, -10 );
							TweenPosition tp = tex.GetComponent<TweenPosition>();
							if( blockType[i] != info._type )
							{
								blockType[i] = info._type;
								tp.to = new Vector3( info._offsetX, 20, -10 );
								tp.from = new Vector3( info._offsetX, 100, -10 );
								tp.ResetToBeginning();
								tp.Play(true);
							}
							else
							{
								tp.enabled = false;
							}
							
							
							Global.instance._animalSlotData[i]._index = j;
							
							blockEquipped = true;
							
							break;
						}
						j++;
					}
					if( !blockEquipped )
					{
						blockType[i] = BlockType.none;
						shadow.SetActive( false );	
						tex.gameObject.SetActive( false );
					}					
				}
				_animalBtnText[i].text = LanguagePack.GetString( "Equip" );
				// The slot first shows as open here: the tree fades in from clear and the fanfare
				// plays once, because slotOpen is then set.
				if( !slotOpen[i] )
				{
					slotOpen[i] = true;
					_trees[i].color = Color.clear;
					_trees[i].GetComponent<TweenColor>().Play(true);
					AudioClip audioClip = Resources.Load ("Audio/fanfare_S") as AudioClip;
					Global.AudioPlay(audioClip);
				}
			}
			_animalBtnText[i].MakePixelPerfect();			
		}
		
		Reflesh_Item();
		
		if( PopupItemShopN._instance != null )
		{
			PopupItemShopN._instance.RefleshAnimal();
		}
	
		
	}

	public UITexture _bossImg;

	/// <summary>
	/// Sways both balloons horizontally as x = 3 * sin(10t), an amplitude of 3 units and a period
	/// of about 0.63 seconds. The y set at creation is kept.
	/// </summary>
	void Update () {
		if( _summonsFreeIcon != null )
		{
			Vector3 pos = _summonsFreeIcon.cachedTransform.localPosition;
			pos.x = Mathf.Sin( Time.time * 10f ) * 3.0f;
			_summonsFreeIcon.cachedTransform.localPosition = pos;
		}
		if( _premiumSummonsFreeIcon != null )
		{
			Vector3 pos = _premiumSummonsFreeIcon.cachedTransform.localPosition;
			pos.x = Mathf.Sin( Time.time * 10f ) * 3.0f;
			_premiumSummonsFreeIcon.cachedTransform.localPosition = pos;
		}
		
	}

	/// <summary>
	/// Static. Set when the shop starts closing and cleared on Start and OnDestroy.
	/// </summary>
	public static bool _closeOn ;
	/// <summary>
	/// Does nothing while the animal detail or mini list popup is open. Otherwise it marks closing,
	/// puts the ranking view back at x 0, and destroys the popup.
	/// </summary>
	public void BtnClose () {

		if (PopupAnimalDetail._instance != null) {
				  return; 
		}		

		if (PopupAnimalListMini._instance != null) {
			return; 
		}
		
		_closeOn = true;

		if (ViewRank._instance != null) {
			ViewRank._instance.transform.localPosition = new Vector3(0f, -38f, 0f);	
		}


		PopupBaseDestroy(false);
	}
	
	void BtnBlockUpgradeQuestion()
	{
		PopupHelp popup = TopUIManager.instance.OpenPopupHelp().GetComponent<PopupHelp>();
		popup._textData = EString.eHelp_BlockUpgrade;
		popup._imageData = "Texture/helpBlock";
	}
	
	void BtnAnimalUpgradeQuestion()
	{
		PopupHelp popup = TopUIManager.instance.OpenPopupHelp().GetComponent<PopupHelp>();
		popup._textData = EString.eHelp_Animal;		
		popup._imageData = "Texture/helpAnimal";
		
	}
	
	void BtnSynthesis()
	{
		TopUIManager.instance.OpenSynthesisWindow();	
	}
	
	/// <summary>
	/// A free summon goes straight through. If cherries cover the price or the tutorial buy flag is
	/// set, freeSummon skips the confirmation; otherwise a confirm popup calls BtnSummonsNor on
	/// this object. With neither, it opens the cherry-empty popup.
	/// </summary>
	void BtnSummons()
	{
		if( Global.CanFreeSummonAnimal() )
		{
			BtnSummonsNor();
		}
		else if( Global._allCherryCount >= Global._summonsPrice || Global.instance._tutorialAnimalBuy )
		{
			if( freeSummon )
			{
				BtnSummonsNor();
			}
			else
			{
				PopupMessage popup = TopUIManager.instance.OpenPopupMessage( "INFO", Global.instance.GetString(EString.eMessageBox_SummNor), BoxType.eImageText_OK, "Cherry",false,"Prefab/PopupMessage",true );
				popup.receiveObj = this.gameObject;
				popup.functionYes = "BtnSummonsNor";
			}
		}
		else
		{
			TopUIManager.instance.OpenCherryEmpty();
		}
	}
	
	void BtnSummonsNor()
	{
		// Static flag set before opening the summon window so that window knows which summon type
		// this is.
		PopupAniSumm._summonPremium = false;
		TopUIManager.instance.OpenAniSummWindow();
	}
	
	/// <summary>
	/// A confirm popup appears only when gems cover the ten-summon price, and its yes calls
	/// BtnSummonPremiumAnimal10Confirmed.
	/// </summary>
	void BtnSummonPremiumAnimal10(){


		if( Global._gemCount >= Global._summonsPriceTen){
			PopupMessage popup = TopUIManager.instance.OpenPopupMessage( "INFO", LanguagePack.GetString("Summon10Description"), BoxType.eImageText_OK, "Gem",false,"Prefab/PopupMessage",true );
			popup.receiveObj = this.gameObject;
			popup.functionYes = "BtnSummonPremiumAnimal10Confirmed";
		}
		else
		{	
			TopUIManager.instance.OpenGemEmpty();
		}
	}

	void BtnSummonPremiumAnimal10Confirmed() {
		
		TopUIManager.instance.OpenAniSumm10Window();
	}

	
	/// <summary>
	/// Premium version of BtnSummons. A free summon goes direct, enough gems open a confirm popup
	/// that calls BtnSummonsPre, and otherwise the gem-empty popup opens.
	/// </summary>
	void BtnSummonsP()
	{
		if( Global.CanFreeSummonPremiumAnimal() )
		{
			BtnSummonsPre();
		}
		else if( Global._gemCount >= Global._summonsPriceP )
		{
			PopupMessage popup = TopUIManager.instance.OpenPopupMessage( "INFO", LanguagePack.GetString("eMessageBox_SummPre"), BoxType.eImageText_OK, "Gem",false,"Prefab/PopupMessage",true );
			popup.receiveObj = this.gameObject;
			popup.functionYes = "BtnSummonsPre";
		}
		else
		{	
			TopUIManager.instance.OpenGemEmpty();
		}
	}
	
	void BtnSummonsPre()
	{
		PopupAniSumm._summonPremium = true;
		TopUIManager.instance.OpenAniSummWindow();
	}	
	
	
	void BtnList()
	{
		TopUIManager.instance.OpenAnimalListWindow();
	}
	
	/// <summary>
	/// Btn1 to Btn5 map to slots 0 to 4. Each ignores clicks while the mini list popup is open.
	/// </summary>
	void Btn1()
	{
		if( PopupAnimalListMini._instance != null )
			return;
		
		Btn( 0 );
	}
	
	void Btn2()
	{
		if( PopupAnimalListMini._instance != null )
			return;
		
		Btn( 1 );
	}
	
	void Btn3()
	{
		if( PopupAnimalListMini._instance != null )
			return;
		Btn( 2 );
	}
	void Btn4()
	{
		
		if( PopupAnimalListMini._instance != null )
			return;
		
		Btn( 3 );
	}
	
	void Btn5()
	{
		if( PopupAnimalListMini._instance != null )
			return;
		Btn( 4 );
	}
	

	/// <summary>
	/// Static. Holds the slot last clicked, which CommandDelegate_Out clears.
	/// </summary>
	public static int _slotIndex ;
	PopupMessage _popup ;
	/// <summary>
	/// Slot 3 is the boss slot. When open, it opens the select list if any monster exists and shows
	/// an info message if none does. When locked, it offers the boss-slot purchase. Other slots
	/// open the select list if open and some animal is upgraded, show a no-animal message if open
	/// with none, and otherwise offer the slot purchase.
	/// </summary>
	void Btn ( int in_index ) {

		_slotIndex = in_index;
		
		if( _slotIndex == 3 )
		{
			if( Global.bossSlot >= 0 )
			{
				
				if( Global._bossCount > 0 )
				{
					TopUIManager.instance.OpenAnimalListSelectWindow();
				}
				else
				{
					TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBoxMonsterSlotOpen), BoxType.eAllText_OK, string.Empty,false,"Prefab/PopupMessage",true);	
				}
			}
			else
			{
				_popup = TopUIManager.instance.OpenPopupMessage("OPEN SLOT",Global.instance.GetString(EString.eMessageBoxMonsterSlotOpen), BoxType.eImageText_Buy, "MonsterSlotOpen",false,"Prefab/PopupMessage",true);
				// With auto-destroy off, the buy popup stays open until PopupBossSlotOpen or the
				// command result calls ActionEnd on it.
				_popup._autoYesDestroy = false;
				_popup.receiveObj = this.gameObject;
				_popup.functionYes = "PopupBossSlotOpen";
				// Closing the boss purchase popup without buying shows the boss key help.
				_popup.functionClose = "HelpBossKey";		
				
				_popup._textPrice.text = Global.GetSlotPrice().ToString();
			}
		}
		else
		{
			if( Global._slotCount > _slotIndex )
			{
				bool upgradeExist = false;
				foreach( AnimalInfo info in Global.instance._animalLevelDataOrder )
				{
					if( info.upgrade > 0 )
					{
						upgradeExist = true;
						break;
					}
				}
				if( upgradeExist )
				{
					TopUIManager.instance.OpenAnimalListSelectWindow();
				}
				else
				{
					TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eDontHaveAnimal), BoxType.eAllText_OK, string.Empty,false,"Prefab/PopupMessage",true );
				}
			}
			else
			{
				_popup = TopUIManager.instance.OpenPopupMessage("OPEN SLOT",Global.instance.GetString(EString.eMessageBox_SlotOpen), BoxType.eImageText_Buy, "SlotOpen",false,"Prefab/PopupMessage",true);
				_popup._autoYesDestroy = false;
				_popup.receiveObj = this.gameObject;
				_popup.functionYes = "PopupSlotOpen";
				_popup._textPrice.text = Global.GetSlotPrice().ToString();
			}
		}
		
	}
	
	/// <summary>
	/// On success, unassigns the animal from slot _slotIndex on both sides: the animal's slot goes
	/// to -1 and the slot's index goes to -1. This needs the slot's _index to be valid, since it
	/// indexes _animalLevelData. Then it redraws.
	/// </summary>
	IEnumerator CommandDelegate_Out( int in_result, string in_data )
	{
		if( in_result == 1 )
		{
			Global.instance._animalLevelData[Global.instance._animalSlotData[_slotIndex]._index].slot = -1;
			Global.instance._animalSlotData[_slotIndex]._index = -1;
			RefreshAnimal();
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Gems are checked again at confirmation. With enough, the request goes out with an empty
	/// payload. Otherwise the gem-empty popup opens and the buy popup is closed here.
	/// </summary>
	void PopupBossSlotOpen()
	{
		if( Global._gemCount >= Global.GetSlotPrice() )
		{
			Dictionary<string, object> gachaData = new Dictionary<string, object>();
			CommandManager.instance.AddCommand( "shop/addslotboss.privilix", gachaData, CommandDelegate_OpenMonsterSlot );
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();
			_popup.ActionEnd();
		}	
	}
	
	void PopupSlotOpen()
	{
		if( Global._gemCount >= Global.GetSlotPrice() )
		{
			Dictionary<string, object> gachaData = new Dictionary<string, object>();
			CommandManager.instance.AddCommand( "shop/addSlot.privilix", gachaData, CommandDelegate_OpenSlot );
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();
			_popup.ActionEnd();
		}	
	}
	
	/// <summary>
	/// The buy popup is closed first in both outcomes. On success, the gem balance comes from the
	/// response, bossSlot becomes 0 (open and empty), and the slots redraw. The boss key help is
	/// shown only when GameManager.instance is null.
	/// </summary>
	IEnumerator CommandDelegate_OpenMonsterSlot( int in_result, string in_data )
	{		
		_popup.ActionEnd();
		
		if( in_result == 1 )
		{
			PokopangProtocols.AddSlotBossResponse _result = PokopangJsonWrapper.Deserialize<PokopangProtocols.AddSlotBossResponse>( in_data );
			Global._gemCount = _result.balance.jewel; 
			Global.bossSlot = 0;
			
			RefreshAnimal();
			
			if( GameManager.instance == null )
			{
				HelpBossKey();
			}
		}
		else
		{
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_SlotOpenFail), BoxType.eAllText_OK, string.Empty,false,"Prefab/PopupMessage",true);	
		}
		
		
		yield return null;
	}
	
	/// <summary>
	/// On success, the gem balance comes from the response and one more normal slot opens, which
	/// RefreshAnimal then draws with the unlock effect.
	/// </summary>
	IEnumerator CommandDelegate_OpenSlot( int in_result, string in_data )
	{		
		_popup.ActionEnd();
		
		if( in_result == 1 )
		{
			PokopangProtocols.AddSlotResponse _result = PokopangJsonWrapper.Deserialize<PokopangProtocols.AddSlotResponse>( in_data );
			Global._gemCount = _result.balance.jewel; 
			Global._slotCount++;					
			RefreshAnimal();			
		}
		else
		{
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_SlotOpenFail), BoxType.eAllText_OK, string.Empty,false,"Prefab/PopupMessage",true);	
		}
		
		
		yield return null;
	}
	
	void HelpBossKey()
	{
		PopupHelp popup = TopUIManager.instance.OpenPopupHelp().GetComponent<PopupHelp>();
		
		popup._textData = EString.eHelpBossKey;		
		popup._imageData = "Texture/helpBoss";
			
	}
	
	/// <summary>
	/// Splits seconds into hours, minutes and seconds without wrapping the hours. Example: 3725
	/// gives 1, then 125 / 60 = 2, then 5, so "01:02:05". 90000 gives "25:00:00".
	/// </summary>
	string ConvertLongTimeToStringTime(double longTime)
   	{
	      int hour = (int)(longTime / 3600);
	      int min = (int)((longTime % 3600) / 60);
	      int sec = (int)((longTime % 3600) % 60);
	
	      return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
   	}
	
    /// <summary>
    /// Counts a local copy of leftTime down once per second and rewrites the label, without
    /// re-reading Global. At zero, it shows the free sprite, hides the balloon and clears the flag.
    /// The loop runs only while the flag is true.
    /// </summary>
    private IEnumerator StartFreeAnimalSummonTimer(long leftTime)
	{
		while (enableFreeAnimalSummonTimer)
		{
			if (leftTime <= 0)
			{
				_summonsFree.cachedGameObject.SetActive( true );
				_summonsFreeIcon.cachedGameObject.SetActive( false );
				enableFreeAnimalSummonTimer = false;
				yield break;
			}
			
			yield return new WaitForSeconds(1);
			--leftTime;
			_freeSummonLeftTimeText.text = ConvertLongTimeToStringTime( leftTime ) + LanguagePack.GetString("PopupUpgradeShopN_LeftTime");
		}
	}
	
    /// <summary>
    /// Premium counterpart of StartFreeAnimalSummonTimer, driving the premium free sprite, balloon
    /// and label.
    /// </summary>
    private IEnumerator StartFreePremiumAnimalSummonTimer(long leftTime)
	{
		while (enableFreePremiumAnimalSummonTimer)
		{
			if (leftTime <= 0)
			{
				_summonsFree_p.cachedGameObject.SetActive( true );
				_premiumSummonsFreeIcon.cachedGameObject.SetActive( false );
				enableFreePremiumAnimalSummonTimer = false;
				yield break;
			}
			
			yield return new WaitForSeconds(1);
			--leftTime;
			_freePremiumSummonLeftTimeText.text = ConvertLongTimeToStringTime( leftTime ) + LanguagePack.GetString("PopupUpgradeShopN_LeftTime");
		}
	}
	
	UILabel _freeSummonLeftTimeText;
	/// <summary>
	/// Set true when a countdown starts and cleared by the coroutine when the countdown reaches
	/// zero.
	/// </summary>
	bool enableFreeAnimalSummonTimer = false;
	
	UILabel _freePremiumSummonLeftTimeText;
	bool enableFreePremiumAnimalSummonTimer = false;
	
	
	/// <summary>
	/// Static. When true and cherries cover the price, BtnSummons skips the confirmation popup.
	/// </summary>
	public static bool freeSummon = false;
	/// <summary>
	/// Discount badges created by RefreshAnimal for the clickable normal slot and the boss slot,
	/// and destroyed at the start of the next refresh.
	/// </summary>
	private UISprite eventSprite = null;
	private UISprite bossEventSprite = null;
}
