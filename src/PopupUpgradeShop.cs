/*
 * Runs a shop popup for upgrading the attack block with cherries and for managing animal slots.
 * Awake builds three slot views and buttons by cloning one template to either side. Start records
 * which slots are already open, then RefleshUpgrade and RefleshAnimal draw levels, prices and slot
 * contents from Global state. ActionLoad spawns the current and next block objects that Update
 * spins and sways. Purchases send CommandManager commands, and their delegates change Global
 * counters when the result is 1, then redraw; the static _instance and _slotIndex expose this
 * popup and the last chosen slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupUpgradeShop : PopupBase
{
	public UILabel _blockUpgradePrice;
	public UILabel _summonsPrice;

	public UISprite _summonsCherry;
	public UISprite _summonsEvent;

	public GameObject _blockAttackItem;
	public GameObject _btnAnimal;
	public UISprite _blockAttackText;
	public UISprite _blockAttackBg;
	public GameObject _blockAttackCherry;
	public GameObject _blockAttackCherryBg;
	
	public UITexture _bgBlock;
	public UITexture _bgAnimal;

	public AudioClip _audioUpgrade;
	public AudioClip _audioEquip;

	public TweenPosition _objSlotAnimal;
	public UILabel _currBlockLv;
	public UILabel _nextBlock;
	public UILabel _nowBlockLv;

	[System.NonSerialized]
	public int selectSlotIndex;

	public UILabel _title;
	public UILabel[] _subTitle;

	public UISprite[] _btnText;
	public UILabel _now;

	/// <summary>
	/// When true, BtnSummons opens the summon window regardless of cherries, RefleshEventSummon
	/// shows a wobbling free icon with a blank price, and Awake keeps the event sprite.
	/// </summary>
	public static bool freeSummon = false;

	UISprite[] _animalBtnText;
	public GameObject _animal;
	public GameObject _eventAnimal;

	/// <summary>
	/// Indexed by slot number; Awake fills entries 0, 1 and 2 with the template (middle) and its
	/// two clones.
	/// </summary>
	UITexture[] _trees = new UITexture[Global._maxSlotCount];
	GameObject[] _animals = new GameObject[Global._maxSlotCount];
	/// <summary>
	/// Holds which slots were open when Start ran, so RefleshAnimal plays the tree fade-in and
	/// fanfare only for a slot opened while the popup is showing.
	/// </summary>
	bool[] slotOpen = new bool[Global._maxSlotCount];


	float			blockAttackSizeCur = 100.0f;
	float			blockAttackSizeNext = 125.0f;
	/// <summary>
	/// The lock position is used instead of blockAttackePosNext when no further level exists.
	/// </summary>
	Vector3			blockAttackePosCur = new Vector3(183f, 180f, -8f);
	Vector3			blockAttackePosNext = new Vector3(-60f, 160f, -10f);
	Vector3			blockAttackePosLock = new Vector3(-95f, 130f, -10f);

	private GameObject	curBlock;
	private GameObject	nextBlock;
	/// <summary>
	/// Remembers the animal type last drawn per slot, so the drop-in tween replays only when a
	/// slot's animal changes.
	/// </summary>
	BlockType[] blockType = new BlockType[5];
	/// <summary>
	/// Starts at -2 so the next block waits two seconds of Global._deltaTime before swaying, then
	/// its sway amplitude ramps from 0 to 1 over one second.
	/// </summary>
	float	blockRotateTimer = -2f;

	UISprite _summonsFreeIcon;

	UISprite eventSprite;


	private PopupMessage	_popup;
	public static int _slotIndex;

	public static PopupUpgradeShop _instance = null;
	
	void BlockTextReflesh()
	{
		// For example, _userUpgrade 3 with maxBlockLevel 10 gives "ATTACK BLOCK  (3/10)".
		_subTitle[0].text = "ATTACK BLOCK  (" + Global._userUpgrade + "/" + Global.maxBlockLevel + ")";
	}

	void Awake()
	{
		// Cleared again in OnDestroy.
		_instance = this;

		if( Global.systemLanguage == SystemLanguage.Korean )
		{
			_nowBlockLv.bitmapFont		= Global.instance._shadowFont_j;
			_btnText[0].spriteName		= "shopU_j";
			_btnText[1].spriteName		= "summons_j";
			_btnText[2].spriteName		= "list_j";
			_btnText[0].MakePixelPerfect();
			_btnText[1].MakePixelPerfect();
			_btnText[2].MakePixelPerfect();

			_currBlockLv.bitmapFont		= Global.instance._shadowFont_j;

			// Both language branches drop the event summon badge unless an event price or free
			// summon is active; the Korean branch also swaps fonts and button sprites, resizing
			// each to its new sprite.
			if( Global._summonsPriceNorEvent == false && freeSummon == false )
			{
				Destroy(_summonsEvent.gameObject);
			}
		}
		else
		{
			if( Global._summonsPriceNorEvent == false && freeSummon == false )
			{
				Destroy(_summonsEvent.gameObject);
			}
		}

		BlockTextReflesh();

		// The template becomes slot 1 and the clones are offset by this amount, so a template at x
		// 0 yields slots at -175, 0 and 175.
		float addPosition = 175f;

		_animals[1] = _animal;
		_trees[1] = _animal.transform.FindChild("tree").GetComponent<UITexture>();

		GameObject go1 = Instantiate(_animal) as GameObject;
		go1.transform.parent = _animal.transform.parent;
		go1.transform.localPosition = _animal.transform.localPosition + (Vector3.left * addPosition);
		_animals[0] = go1;
		_trees[0] = go1.transform.FindChild("tree").GetComponent<UITexture>();
		_trees[0].mainTexture = Resources.Load("Texture/UpgradeShop/tree1") as Texture;

		GameObject go2 = Instantiate(_animal) as GameObject;
		go2.transform.parent = _animal.transform.parent;
		go2.transform.localPosition = _animal.transform.localPosition + (Vector3.right * addPosition);
		_animals[2] = go2;
		_trees[2] = go2.transform.FindChild("tree").GetComponent<UITexture>();
		_trees[2].mainTexture = Resources.Load("Texture/UpgradeShop/tree3") as Texture;

		_animalBtnText = new UISprite[_animals.Length];
		_animalBtnText[1] = _btnAnimal.transform.GetChild(0).FindChild("Sprite").GetComponent<UISprite>();
		// These names are the methods each button calls; Btn1 to Btn3 map to slots 0 to 2 through
		// Btn.
		_btnAnimal.GetComponent<UIButtonPoko>().functionName = "Btn2";

		GameObject go3 = Instantiate(_btnAnimal) as GameObject;
		go3.transform.parent = _btnAnimal.transform.parent;
		go3.transform.localPosition = _btnAnimal.transform.localPosition + (Vector3.left * addPosition);
		// The clones' label is reached through GetChild(0), the same path as the original's.
		_animalBtnText[0] = go3.transform.GetChild(0).FindChild("Sprite").GetComponent<UISprite>();
		go3.GetComponent<UIButtonPoko>().functionName = "Btn1";
		// go3 is reused for the right-hand clone.
		go3 = Instantiate(_btnAnimal) as GameObject;

		go3.transform.parent = _btnAnimal.transform.parent;
		go3.transform.localPosition = _btnAnimal.transform.localPosition + (Vector3.right * addPosition);
		_animalBtnText[2] = go3.transform.GetChild(0).FindChild("Sprite").GetComponent<UISprite>();
		go3.GetComponent<UIButtonPoko>().functionName = "Btn3";
	}

	void OnDestroy()
	{
		_instance = null;
	}

	void Start()
	{
		if (PopupItemShopN._instance == null)
		{
			// The popup sits at a different depth depending on whether the item shop popup is
			// open.
			transform.localPosition = new Vector3(0f,0f,800f);
		}
		else
		{
			transform.localPosition = new Vector3(0f,0f,750f);
		}

		PopupBaseStart(true);
		_summonsPrice.text = Global._summonsPrice.ToString();

		for (var i = 0; i < Global._maxSlotCount; i++)
		{
			// A slot is open exactly when its index is below _slotCount; _slotCount 2 gives true,
			// true, false.
			if(Global._slotCount <= i)
			{
				slotOpen[i] = false;
			}
			else
			{
				slotOpen[i] = true;
			}
		}

		// slotOpen must be filled before RefleshAnimal, or every open slot would play the opening
		// fanfare.
		RefleshUpgrade();
		RefleshAnimal();
		_bgBlock.transform.localScale = new Vector3( 368f, 239f, 1f );
		_bgAnimal.transform.localScale = new Vector3( 550f, 238f, 1f );

		// イベント新動物バルーン表示制御
		// 購入可能な新動物が有るかどうか
		bool boughtEventAnimalExist = false;
		foreach (AnimalInfo info in Global.instance._animalLevelData)
		{
			// The event badge survives only if some animal is open, marked new and not yet bought
			// (upgrade 0); the loop stops at the first such animal.
			if (info.open && info.isNew && info.upgrade == 0)
			{
				boughtEventAnimalExist = true;
				break;
			}
		}

		// 無ければ削除する
		if (!boughtEventAnimalExist)
		{
			DestroyImmediate(_eventAnimal);
		}
	}

	void ActionLoad()
	{
		// The next block is built first; its texture is named by the zero-padded level, so
		// _userUpgrade 4 loads "005" for next and "004" for current.
		nextBlock						= NGUITools.AddChild(_window, _blockAttackItem);
		nextBlock.transform.localPosition = blockAttackePosNext;
		UITexture tex				= nextBlock.GetComponent<UITexture>();
		tex.material				= null;
		if (Global._userUpgrade + 1 > Global.maxBlockLevel)
		{
			// Past the top level the next block becomes a lock image with its own scale and
			// position.
			tex.mainTexture				= Resources.Load("Texture/lock") as Texture;
			nextBlock.GetComponent<TweenScale>().to = new Vector3(71f, 88f, 1f) * 1.2f;
			nextBlock.transform.localPosition = blockAttackePosLock;
		}
		else
		{
			tex.mainTexture				= Resources.Load("Texture/ThrowShop/" + string.Format( "{0:D3}", (Global._userUpgrade + 1) )) as Texture;
			nextBlock.GetComponent<TweenScale>().to = Vector3.one * blockAttackSizeNext;
		}
		if (Global._userUpgrade >= Global.maxBlockLevel)
		{
			// Child 0 is hidden on the current block always and on the next block once the top
			// level is reached.
			nextBlock.transform.GetChild(0).gameObject.SetActive(false);
		}

		curBlock						= NGUITools.AddChild(_window, _blockAttackItem);
		curBlock.transform.localPosition = blockAttackePosCur;
		curBlock.GetComponent<TweenScale>().to = Vector3.one * blockAttackSizeCur;
		UITexture tex2				= curBlock.GetComponent<UITexture>();
		tex2.material				= null;
		tex2.mainTexture				= Resources.Load("Texture/ThrowShop/" + string.Format( "{0:D3}", (Global._userUpgrade) )) as Texture;
		curBlock.transform.GetChild(0).gameObject.SetActive(false);
	
		// Rankingを移動させる
		if (ViewRank._instance != null)
		{
			// The ranking view is pushed off-screen while the popup is open; BtnClose puts it back
			// at x 0.
			ViewRank._instance.transform.localPosition = new Vector3(3000f, -38f, 0f);
		}
	}

	void RefleshUpgrade()
	{
		if (Global._userUpgrade >= Global.maxBlockLevel)
		{
			_currBlockLv.gameObject.SetActive(false);
		}
		else
		{
			// Level n reads _blockAttackData[n-1], so with _userUpgrade 3 this shows LV.4 from
			// index 3 and the line below shows LV.3 from index 2.
			_currBlockLv.text		= "[FFBB00]LV." + "[FFFFFF] " + (Global._userUpgrade + 1) + "\n" + "[FFBB00]POWER" + "[FFFFFF] " + Mathf.FloorToInt(Global.instance._blockAttackData[Global._userUpgrade]._power);
		}
		_nowBlockLv.text		= "[FFBB00]LV." + "[FFFFFF] " + (Global._userUpgrade) + "\n" + "[FFBB00]POWER" + "[FFFFFF] " + Mathf.FloorToInt(Global.instance._blockAttackData[Global._userUpgrade-1]._power);

		// ブロック強化
		int price				= Global.instance.GetBlockCost();
		// At the top level the price and cherry icons are hidden, a complete label is centred at y
		// 0, the art is greyed, and the button two parents above the cherry stops looping and
		// loses its collider.
		if (Global._userUpgrade >= Global.maxBlockLevel)
		{
			_blockUpgradePrice.enabled				= false;
			_blockAttackCherry.SetActive(false);
			_blockAttackCherryBg.SetActive(false);
			_blockAttackText.spriteName				= "upComplete_e";
			_blockAttackText.MakePixelPerfect();
			_blockAttackText.cachedTransform.localPosition = new Vector3(_blockAttackText.cachedTransform.localPosition.x, 0f, _blockAttackText.cachedTransform.localPosition.z);
			_blockAttackText.color					= new Color(0.8f, 0.8f, 0.8f, 1f);
			_blockAttackBg.color					= new Color(0.8f, 0.8f, 0.8f, 1f);
			UIButtonPoko button			= _blockAttackCherry.transform.parent.parent.GetComponent<UIButtonPoko>();
			button.bLoopAnimation		= false;
			button.collider.enabled		= false;
		}
		else
		{
			_blockUpgradePrice.text	= price.ToString();
		}

		BlockTextReflesh();
	}

	/// <summary>
	/// Builds an NGUI colour-tagged label with a POWER line, plus a property line when _property is
	/// above zero; in_dark swaps in dimmer colours.
	/// </summary>
	public static string GetAnimalInfoString(AnimalInfo in_info, bool in_dark = false)
	{
		string ret = null;

		string prpString = in_info._property.ToString();

		if( in_dark == true ){
			ret = "[CC8800]" + "POWER" + "[CCCCCC] " + (int)Global.GetAnimalPower( in_info );
			if( in_info._property > 0 )
			{
				if( in_info._property == AnimalProperty.CHERRY )
				{
					// Cherry power is shown times ten, so a propertyPower of 3 reads 30.
					ret += "\n" + "[CC8800]" + prpString + "  " + "[CCCCCC]" + in_info.propertyPower * 10;
				}
				else
				{
					ret += "\n" + "[CC8800]" + prpString + "  " + "[CCCCCC]" + in_info.propertyPower;
				}
			}
		}
		else{
			ret = "[FFBB00]" + "POWER" + "[FFFFFF] " + (int)Global.GetAnimalPower( in_info );
			if( in_info._property > 0 )
			{
				if( in_info._property == AnimalProperty.CHERRY )
				{
					ret += "\n" + "[FFBB00]" + prpString + "  " + "[FFFFFF]" + in_info.propertyPower * 10;
				}
				else
				{
					ret += "\n" + "[FFBB00]" + prpString + "  " + "[FFFFFF]" + in_info.propertyPower;
				}
			}
		}

		return ret;
	}

	public void RefleshEventSummon()
	{
		if( freeSummon == true )
		{
			// The free icon is cloned from the cherry sprite once and reused, so repeated calls
			// create no duplicates.
			if( _summonsFreeIcon == null )
			{
				// チェリーアイコン複製して"free"にする
				GameObject tmpObj	= Instantiate(_summonsCherry.gameObject) as GameObject;
				_summonsFreeIcon	= tmpObj.GetComponent<UISprite>();
				_summonsFreeIcon.transform.parent = _summonsCherry.transform.parent;
				// チェリーの表記が左上のアイコンで隠れてしまうので位置をずらす
				Vector3 tempPos		= _summonsCherry.transform.localPosition;
				tempPos.x			= 0.0000000f;
				_summonsFreeIcon.transform.localPosition = tempPos;
				_summonsFreeIcon.spriteName = "free_e";
				_summonsFreeIcon.MakePixelPerfect();
			}
			_summonsPrice.text		=  "";
		}
		else
		{
			// Leaving free mode removes the icon and restores the cherry price, so this method can
			// be called again whenever freeSummon changes.
			if( _summonsFreeIcon != null )
			{
				Destroy(_summonsFreeIcon.gameObject);
				_summonsFreeIcon = null;
			}
			_summonsPrice.text = Global._summonsPrice.ToString();
		}
	}

	/// <summary>
	/// Redraws every slot: open slots show the equipped animal, and locked slots show an open
	/// button that only the first locked slot can use.
	/// </summary>
	public void RefleshAnimal()
	{
		RefleshEventSummon();

		// Tracks whether the slot just before was open; with _slotCount 1, slot 1 stays clickable
		// and slot 2 is greyed with its collider off.
		bool lastOpened = true;

		// イベントアイコン削除
		if (eventSprite != null)
		{
			// Only one event sprite exists at a time, so the previous one is removed before the
			// loop may create another.
			DestroyImmediate(eventSprite.gameObject);
			eventSprite		= null;
		}

		for (var i = 0; i < _animals.Length; i++)
		{
			// Each slot's link to an animal is reset, then set below to the position in
			// _animalLevelData of the animal equipped there.
			Global.instance._animalSlotData[i]._index = -1;

			if (Global._slotCount <= i)
			{
				_animalBtnText[i].spriteName = "open_e";
				if (lastOpened == false)
				{
					_animalBtnText[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
					((_animalBtnText[i].transform.parent.FindChild("Background").GetComponent<UISprite>())).color = new Color(0.5f, 0.5f, 0.5f, 1f);
					_animalBtnText[i].transform.parent.parent.collider.enabled = false;
				}
				else
				{
					_animalBtnText[i].color = Color.white;
					((_animalBtnText[i].transform.parent.FindChild("Background").GetComponent<UISprite>())).color = Color.white;
					_animalBtnText[i].transform.parent.parent.collider.enabled = true;
					// イベント表示
					if(i > 0 && Global._slotPriceOld[i-1] > Global._slotPrice[i-1])
					{
						eventSprite = (Instantiate(_animalBtnText[i].gameObject) as GameObject).GetComponent<UISprite>();
						eventSprite.transform.parent = _animalBtnText[i].transform.parent;
						Vector3 vec = _animalBtnText[i].transform.localPosition;
						vec.x = 0;
						vec.y = 40f;
						eventSprite.transform.localPosition = vec;
						eventSprite.spriteName = "event2";
						eventSprite.MakePixelPerfect();
					}
				}
				_animals[i].SetActive(false);
				lastOpened = false;
			}
			else
			{
				_animals[i].SetActive(true);

				UITexture tex			= _animals[i].transform.FindChild("animal").GetComponent<UITexture>();
				GameObject shadow		= _animals[i].transform.FindChild("shadow").gameObject;

				int idx					= 0;
				bool hit				= false;
				foreach(AnimalInfo info in Global.instance._animalLevelData)
				{
					// The first bought animal whose slot matches wins and ends the search; idx
					// counts every entry passed, so it is that animal's index in _animalLevelData.
					if (info.upgrade > 0 && info.slot == i)
					{
						shadow.SetActive( true );
						tex.gameObject.SetActive(true);
						tex.material		= null;
						tex.mainTexture		= Resources.Load("Texture/Animal/" + info._type.ToString()) as Texture;
						tex.MakePixelPerfect();
						// Applied after MakePixelPerfect, so the animal is drawn at 80% of its
						// texture size.
						tex.cachedTransform.localScale		*= 0.8f;
						tex.cachedTransform.localPosition	= new Vector3((float)info._offsetX, 20f, -5f);
						TweenPosition tween					= tex.GetComponent<TweenPosition>();

						// A changed animal drops from y 100 to y 20; an unchanged one has its
						// tween disabled so it stays still on redraw.
						if( blockType[i] != info._type )
						{
							blockType[i]						= info._type;
							tween.to							= new Vector3((float)info._offsetX, 20f, -5f);
							tween.from							= new Vector3((float)info._offsetX, 100f, -5f);

							tween.ResetToBeginning();
							tween.Play(true);
						}
						else
						{
							tween.enabled						= false;
						}

						Global.instance._animalSlotData[i]._index = idx;
						hit					= true;
						break;
					}
					idx++;
				}
				if (!hit)
				{
					blockType[i] = BlockType.none;
					shadow.SetActive(false);
					tex.gameObject.SetActive(false);
				}

				_animalBtnText[i].spriteName = "equip_e";

				// A slot open now but not when Start ran fades its tree in from clear and plays a
				// fanfare once.
				if (!slotOpen[i])
				{
					slotOpen[i] = true;
					_trees[i].color = Color.clear;
					_trees[i].GetComponent<TweenColor>().Play(true);
					AudioClip ac = Resources.Load("Audio/fanfare_S") as AudioClip;
					Global.AudioPlay(ac);
				}
			}
			// Resizes the button label to whichever sprite was just set.
			_animalBtnText[i].MakePixelPerfect();
		}
	}

	void Update()
	{
		if( curBlock != null )
		{
			// Spins the current block at 210 degrees a second around z, with a fixed 20 degree
			// tilt.
			curBlock.transform.localRotation = Quaternion.Euler( new Vector3( 20, 0, Time.time * 210 ) );
		}

		if( nextBlock != null )
		{
			if (Global._userUpgrade < Global.maxBlockLevel)
			{
				blockRotateTimer += Global._deltaTime;
				if( blockRotateTimer > 0 )
				{
					if( blockRotateTimer > 1 )
					{
						blockRotateTimer	= 1;
					}
					// The sway is scaled by the timer, so at 0.5 the x swing is plus or minus 22.5
					// around -60; the clamp caps it at 45.
					nextBlock.transform.localPosition		= new Vector3( -60 + Mathf.Sin( Time.time * 2.0f ) * 45 * blockRotateTimer / 1, 160 + Mathf.Sin( Time.time ) * 20 * blockRotateTimer / 1, -10 );
				}
				nextBlock.transform.localRotation			= Quaternion.Euler( new Vector3( 20, 0, Time.time * 220 ) );
			}
		}

		if( _summonsFreeIcon != null )
		{
			Vector3 tempPos			= _summonsFreeIcon.cachedTransform.localPosition;
			// The free icon wobbles plus or minus 3 units in x.
			tempPos.x				= Mathf.Sin(Time.time * 10) * ( 3.0f );
			_summonsFreeIcon.cachedTransform.localPosition = tempPos;
		}
	}

	public void BtnClose()
	{
		// Closing is ignored while a detail, list or equip popup is still open on top.
		if( PopupAnimalDetail._instance != null )		return;
		if( PopupAnimalListMini._instance != null )		return;
		if( PopupEquip._instance != null )				return;

		// Rankingを戻す
		if (ViewRank._instance != null)
		{
			ViewRank._instance.transform.localPosition = new Vector3(0f, -38, 0);
		}

		PopupBaseDestroy( false );
	}

	void BtnBlockUpgradeQuestion()
	{
		PopupHelp popup		= TopUIManager.instance.OpenPopupHelp().GetComponent<PopupHelp>();
		popup._textData		= EString.eHelp_BlockUpgrade;
		popup._imageData	= "Texture/helpBlock";
	}

	IEnumerator CommandDelegate_UpgradeBlock(int in_result, string in_data)
	{
		// Any result other than 1 changes nothing and the coroutine ends after one frame.
		if (in_result == 1)
		{
			// ブロック強化
			int price				= Global.instance.GetBlockCost();
			// The cost is read before _userUpgrade is incremented.
			Global._allCherryCount	-= price;
			Global._userUpgrade		+= 1;

			RefleshUpgrade();
			Global.AudioPlay(_audioUpgrade);

			// The new next block waits again before swaying.
			blockRotateTimer		= -2f;

			{
				TweenScale tScale					= curBlock.GetComponent<TweenScale>();
				tScale.from							= Vector3.one * blockAttackSizeNext;
				tScale.to							= new Vector3(0.01f, 0.01f, 0.01f);
				tScale.ResetToBeginning();
				tScale.Play(true);
			}

			// The old current block shrinks for half a second and is then destroyed, while the
			// next block moves and scales into its place.
			Destroy( curBlock, 0.5f );	// 進化後のブロックが現Blockになってしまうので、消してしまう

			curBlock							= nextBlock;
			TweenPosition tPos					= curBlock.GetComponent<TweenPosition>();
			tPos.from							= curBlock.transform.localPosition;
			tPos.to								= blockAttackePosCur;
			tPos.ResetToBeginning();
			tPos.Play(true);
			{
				TweenScale tScale					= curBlock.GetComponent<TweenScale>();
				tScale.from							= Vector3.one * blockAttackSizeNext;
				tScale.to							= Vector3.one * blockAttackSizeCur;
				tScale.ResetToBeginning();
				tScale.Play(true);
			}
			curBlock.transform.GetChild(0).gameObject.SetActive(false);

			// セカンドブロックが現サードブロックになってしまうので作り直す
			nextBlock							= NGUITools.AddChild(_window, _blockAttackItem);
			nextBlock.transform.localPosition	= blockAttackePosNext;
			UITexture tex						= nextBlock.GetComponent<UITexture>();
			tex.material						= null;
			if (Global._userUpgrade + 1 > Global.maxBlockLevel)
			{
				tex.mainTexture						= Resources.Load("Texture/lock") as Texture;
				nextBlock.GetComponent<TweenScale>().to = new Vector3(71f, 88f, 1f) * 1.2f;
				nextBlock.transform.localPosition	= blockAttackePosLock;
				nextBlock.transform.GetChild(0).gameObject.SetActive(false);
			}
			else
			{
				tex.mainTexture						= Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", (Global._userUpgrade + 1))) as Texture;
				TweenScale tScale					= nextBlock.GetComponent<TweenScale>();
				tScale.to							= Vector3.one * blockAttackSizeNext;
			}

			// Called by name after the shrink finishes.
			Invoke("MessageBosBlockUpgrade", 0.5f);
		}
		yield return null;
	}

	void MessageBosBlockUpgrade()
	{
		string message			= Global.instance.GetString(EString.eMessageBox_BlockUpgrade);
		// _userUpgrade is already incremented, so the new power is at index _userUpgrade-1 and the
		// old power one below; old 120 and new 150 fill [0], [1] and [2] with 120, 150 and 30.
		int powNew				= Mathf.FloorToInt(Global.instance._blockAttackData[Global._userUpgrade-1]._power);
		int powOld				= Mathf.FloorToInt(Global.instance._blockAttackData[Global._userUpgrade-2]._power);
		message					= message.Replace("[0]", powOld.ToString());
		message					= message.Replace("[1]", powNew.ToString());
		message					= message.Replace("[2]", (powNew - powOld).ToString());
		PopupMessage boxapp		= TopUIManager.instance.OpenPopupMessage("SHOP", message, BoxType.eImageText_OK, string.Format("{0:D3}", (Global._userUpgrade)));
		boxapp._imageDir		= "Texture/ThrowShop/";
		boxapp._imageScale		= 1.7f;
	}

	void BtnBlockUpgrade()
	{
		int price				= Global.instance.GetBlockCost();
		if (Global._userUpgrade >= Global.maxBlockLevel)
		{
			return;
		}
		else if (price <= Global._allCherryCount)
		{
			Dictionary<string, object> query = new Dictionary<string, object>();
			query.Add("test", "test");
			CommandManager.instance.AddCommand("play/upatkb.privilix", query, CommandDelegate_UpgradeBlock);
		}
		else
		{
			TopUIManager.instance.OpenCherryEmpty();
		}
	}

	void BtnAnimalUpgradeQuestion()
	{
		PopupHelp popup		= TopUIManager.instance.OpenPopupHelp().GetComponent<PopupHelp>();
		popup._textData		= EString.eHelp_Animal;
		popup._imageData	= "Texture/helpAnimal";
	}

	void BtnSummons()
	{
		// Summoning opens when cherries cover the price, the tutorial purchase flag is set, or
		// summons are free.
		if (Global._allCherryCount >= Global._summonsPrice || Global.instance._tutorialAnimalBuy || PopupUpgradeShop.freeSummon == true)
		{
			TopUIManager.instance.OpenAniSummWindow();
		}
		else
		{
			TopUIManager.instance.OpenCherryEmpty();
		}
	}

	void BtnList()
	{
		TopUIManager.instance.OpenAnimalListWindow();
	}

	//animalSlot1
	void Btn1()		{ Btn(0); }
	void Btn2()		{ Btn(1); }
	void Btn3()		{ Btn(2); }
	void Btn4()		{ Btn(3); }
	void Btn5()		{ Btn(4); }

	void Btn(int in_index)
	{
		// Stored statically before branching, so CommandDelegate_Out later acts on this slot.
		_slotIndex			= in_index;

		if (Global._slotCount > in_index)
		{
			// 所持動物があるかどうか
			bool haveAnimal = false;
			foreach (AnimalInfo info in Global.instance._animalLevelDataOrder)
			{
				if (info.upgrade > 0)
				{
					haveAnimal = true;
					break;
				}
			}

			// An open slot lets the player choose an animal only if they own at least one;
			// otherwise an info message is shown.
			if (haveAnimal)
			{
				TopUIManager.instance.OpenAnimalListSelectWindow();
			}
			else
			{
				TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eDontHaveAnimal), BoxType.eAllText_OK, "");
			}
		}
		else
		{
			// オープン
			_popup						= TopUIManager.instance.OpenPopupMessage("OPEN SLOT", Global.instance.GetString(EString.eMessageBox_SlotOpen), BoxType.eImageText_Buy, "SlotOpen");
			// The purchase popup stays open after Yes and calls PopupSlotOpen on this object;
			// PopupSlotOpen or CommandDelegate_OpenSlot closes it with ActionEnd.
			_popup._autoYesDestroy		= false;
			_popup.receiveObj			= gameObject;
			_popup.functionYes			= "PopupSlotOpen";
			_popup._textPrice.text		= Global.GetSlotPrice().ToString();
		}
	}

	IEnumerator CommandDelegate_Out(int in_result, string in_data)
	{
		if (in_result == 1)
		{
			// Needs _index set by RefleshAnimal to a real animal index; both sides of the link are
			// cleared before redrawing.
			Global.instance._animalLevelData[Global.instance._animalSlotData[_slotIndex]._index].slot		= -1;
			Global.instance._animalSlotData[_slotIndex]._index							= -1;
			RefleshAnimal();
		}
		yield return null;
	}

	void PopupSlotOpen()
	{
		if( Global._gemCount >= Global.GetSlotPrice() )
		{
			Dictionary<string, object> query = new Dictionary<string, object>();
			CommandManager.instance.AddCommand("shop/addSlot.privilix", query, CommandDelegate_OpenSlot,true);
		}
		else
		{
			// Without enough gems the purchase popup is closed here, since it does not close on
			// Yes.
			TopUIManager.instance.OpenGemEmpty();
			_popup.ActionEnd();
		}
	}

	IEnumerator CommandDelegate_OpenSlot(int in_result, string in_data)
	{
		// The purchase popup is closed first, whether or not the command succeeded.
		_popup.ActionEnd();
		if (in_result == 1)
		{
			PokopangProtocols.AddSlotResponse _result = PokopangJsonWrapper.Deserialize<PokopangProtocols.AddSlotResponse>(in_data);
			// The gem count is taken from the server's balance rather than subtracted locally;
			// raising _slotCount makes RefleshAnimal treat the new slot as newly opened and play
			// its fanfare.
			Global._gemCount		= _result.balance.jewel;
			Global._slotCount++;

			RefleshAnimal();
		}
		else
		{
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_SlotOpenFail), BoxType.eAllText_OK, "");
		}
		yield return null;
	}
}
