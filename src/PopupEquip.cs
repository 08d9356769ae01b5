/*
 * Shows the equip-slot popup for placing the animal selected in the detail popup
 * (PopupAnimalDetail._selectIndex). Awake clones the one scene slot and the one scene button into
 * three side-by-side slots. RefleshAnimal redraws them from the global slot count and animal list,
 * and rebuilds Global.instance._animalSlotData as it goes. An open slot's button sends an equip
 * command whose reply links animal and slot, then closes the popups. A locked slot opens a
 * purchase message whose yes runs CoBuySlot, which buys the slot and then equips into it; the
 * static _slotIndex carries the chosen slot to those replies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEquip : PopupBase
{
	public static PopupEquip _instance = null;

	public GameObject _blockAttackItem;

	public GameObject _btnAnimal;
	public UITexture _bgAnimal;
	public AudioClip _audioUpgrade;
	public AudioClip _audioEquip;

	UITexture[] _trees = new UITexture[Global._maxSlotCount];
	GameObject[] _animals = new GameObject[Global._maxSlotCount];
	public UILabel _title;
	UILabel[] _animalBtnText;
	public GameObject _animal;
	public UISprite[] _textBg = new UISprite[Global._maxSlotCount];
	public UILabel[] _powerCount = new UILabel[Global._maxSlotCount];
	public TweenPosition						_objSlotAnimal;
	[System.NonSerialized] public int		selectSlotIndex;
	
	void Awake()
	{
		_instance = this;

		_title.text = LanguagePack.GetString("EquipAnimalTitle");

		// Horizontal distance between neighbouring slots; the clones sit one term left and right
		// of the scene object, which becomes slot 1.
		float term = 175f;

		_animals[1] = _animal;
		_trees[1] = _animal.transform.FindChild("tree").GetComponent<UITexture>();
		GameObject tmp = Instantiate(_animal) as GameObject;
		// Setting transform.parent keeps the world transform, so local position and scale are set
		// again afterwards to place the clone relative to the original.
		tmp.transform.parent = _animal.transform.parent;
		tmp.transform.localPosition = _animal.transform.localPosition + Vector3.left*term;
		tmp.transform.localScale = Vector3.one;
		_animals[0] = tmp;
		_trees[0] = tmp.transform.FindChild("tree").GetComponent<UITexture>();
		_trees[0].mainTexture = Resources.Load("Texture/UpgradeShop/tree1") as Texture;
		
		_textBg[0] = tmp.transform.FindChild("textBg").GetComponent<UISprite>();
		_powerCount[0] = tmp.transform.FindChild("Label").GetComponent<UILabel>();
		
		tmp = Instantiate(_animal) as GameObject;
		tmp.transform.parent = _animal.transform.parent;
		tmp.transform.localPosition = _animal.transform.localPosition + Vector3.right*term;
		tmp.transform.localScale = Vector3.one;
		_animals[2] = tmp;
		_trees[2] = tmp.transform.FindChild("tree").GetComponent<UITexture>();
		_trees[2].mainTexture = Resources.Load("Texture/UpgradeShop/tree3") as Texture;
		
		_textBg[2] = tmp.transform.FindChild("textBg").GetComponent<UISprite>();
		_powerCount[2] = tmp.transform.FindChild("Label").GetComponent<UILabel>();
		
		_animalBtnText = new UILabel[_animals.Length];
		// The scene button and its clones share one hierarchy, with the label under the first child.
		_animalBtnText[1] = _btnAnimal.transform.GetChild(0).FindChild("Label").GetComponent<UILabel>();
		
		
		// Set before cloning, so each clone copies the component and then overrides its own name:
		// Btn1, Btn2 and Btn3 call Btn with slots 0, 1 and 2.
		_btnAnimal.GetComponent<UIButtonPoko>().functionName = "Btn2" ;
		
		tmp = Instantiate(_btnAnimal) as GameObject;
		tmp.transform.parent = _btnAnimal.transform.parent;
		tmp.transform.localPosition = _btnAnimal.transform.localPosition + Vector3.left*term;
		tmp.transform.localScale = Vector3.one;
		_animalBtnText[0] = tmp.transform.GetChild(0).FindChild("Label").GetComponent<UILabel>();
		tmp.GetComponent<UIButtonPoko>().functionName = "Btn1" ;

		tmp = Instantiate(_btnAnimal) as GameObject;
		tmp.transform.parent = _btnAnimal.transform.parent;
		tmp.transform.localPosition = _btnAnimal.transform.localPosition + Vector3.right*term;
		tmp.transform.localScale = Vector3.one;
		_animalBtnText[2] = tmp.transform.GetChild(0).FindChild("Label").GetComponent<UILabel>();
		tmp.GetComponent<UIButtonPoko>().functionName = "Btn3" ;
	}
	
	void OnDestroy()
	{
		_instance = null;
	}

	void Start()
	{
		// Sets the popup's z from whichever popup is open: 50 below the detail popup's z, -207
		// with the gift popup or during the tutorial, and 560 otherwise.
		if(PopupAnimalDetail._instance != null)
		{
			transform.localPosition = new Vector3(0f,0f,PopupAnimalDetail._instance.transform.localPosition.z - 50f);
		}
		else if(PopupGift.instance != null)
		{
			transform.localPosition = new Vector3(0f,0f, -207f);
		}
		else if(TutorialMenu._tutorial == true)
		{
			transform.localPosition = new Vector3(0f,0f, -207f);
		}
		else
		{
			transform.localPosition = new Vector3(0f,0f, 560f);
		}
		PopupBaseStart( true );
		// Snapshot of which slots are open when the popup starts; RefleshAnimal compares against
		// it to spot slots opened later.
		for(int i=0; i<Global._maxSlotCount; ++i)
		{
			if(Global._slotCount <= i)
			{
				slotOpen[i] = false;
			}
			else
			{
				slotOpen[i] = true;
			}
		}
		RefleshAnimal();
		
		_bgAnimal.SetDimensions( 550, 238 );
	}

	void ActionLoad()
	{
	}

	/// <summary>
	/// Builds an NGUI color-tagged summary of the animal's power. For a property above Normal it
	/// adds a second line with the localized property name and its power. in_dark picks dimmer
	/// colors. Cherry power is shown times ten: propertyPower 3 shows as 30 for cherry but stays 3
	/// for bomb or poison.
	/// </summary>
	public static string GetAnimalInfoString( AnimalInfo in_info, bool in_dark = false )
	{
		string data = null;
		
		string prop = in_info._property.ToString();
		if(in_info._property == AnimalProperty.CHERRY)
		{
			prop = LanguagePack.GetString("Cherry");
		}
		else if(in_info._property == AnimalProperty.BOMB)
		{
			prop = LanguagePack.GetString("Bomb");
		}
		else if(in_info._property == AnimalProperty.POISON)
		{
			prop = LanguagePack.GetString("Poison");
		}
		else
		{
			prop = LanguagePack.GetString("Normal");
		}
		
		if( in_dark == true )
		{
			data = "[CC8800]POWER[CCCCCC] " + (int)Global.GetAnimalPower( in_info, 0 );
			if(in_info._property > AnimalProperty.Normal)
			{
				if(in_info._property == AnimalProperty.CHERRY)
				{
					data = data + "\n[CC8800]" +prop+"  [CCCCCC]" + in_info.propertyPower * 10;
				}
				else
				{
					data = data + "\n[CC8800]" +prop+"  [CCCCCC]" + in_info.propertyPower ;
				}
			}
		}
		else
		{
			data = "[FFBB00]POWER[FFFFFF] " + (int)Global.GetAnimalPower( in_info, 0 );
			if(in_info._property > AnimalProperty.Normal)
			{
				if(in_info._property == AnimalProperty.CHERRY)
				{
					data = data + "\n[FFBB00]"+prop+"  [FFFFFF]" + in_info.propertyPower *10;
				}
				else
				{
					data = data + "\n[FFBB00]"+prop+"  [FFFFFF]" + in_info.propertyPower;
				}
			}
		}
		return data;
	}

	bool[] slotOpen = new bool[Global._maxSlotCount];
	BlockType[] blockType = new BlockType[5];
	/// <summary>
	/// Redraws every slot and rebuilds each slot's index into _animalSlotData, which Btn later
	/// reads to tell empty slots (index below zero) from occupied ones.
	/// </summary>
	public void RefleshAnimal()
	{
		// Outside the tutorial only the first locked slot stays white and clickable; after it
		// isColorChange is cleared, so later locked slots are greyed with colliders off. With
		// _slotCount 1, slot 1 is buyable and slot 2 is grey.
		bool isColorChange = true;
	
		if(TutorialMenu._tutorial == true)
		{
			isColorChange = false;
		}
	
		for(int i=0; i<_animals.Length; ++i)
		{
			Global.instance._animalSlotData[i]._index = -1;
			if(Global._slotCount <= i)
			{
				_animalBtnText[i].text = LanguagePack.GetString("Open");

				if(isColorChange == false)
				{
					_animalBtnText[i].color = new Color(0.5f,0.5f,0.5f);

					_animalBtnText[i].transform.parent.FindChild("Background").GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f);
					_animalBtnText[i].transform.parent.parent.collider.enabled = false;
				}
				else
				{
					_animalBtnText[i].color = Color.white;

					_animalBtnText[i].transform.parent.FindChild("Background").GetComponent<UISprite>().color = Color.white;
					_animalBtnText[i].transform.parent.parent.collider.enabled = true;
				}
				_animals[i].SetActive(false);
				isColorChange = false;
			}
			else
			{
				_animals[i].SetActive(true);
				UITexture current_animal = _animals[i].transform.FindChild("animal").GetComponent<UITexture>();
				
				int cnt = 0;
				bool isEmpty = false;
				// The occupant is the first owned animal (upgrade above zero) whose slot equals i;
				// cnt counts every entry passed, so it ends as that animal's index in
				// _animalLevelData.
				foreach(AnimalInfo info in Global.instance._animalLevelData)
				{
					if(info.upgrade > 0 && info.slot == i)
					{
						current_animal.material = null;
						current_animal.mainTexture = Resources.Load("Texture/Animal/" + info._type.ToString()) as Texture;
						current_animal.MakePixelPerfect();
						current_animal.cachedTransform.localScale *= 0.8f;
						current_animal.cachedTransform.localPosition = new Vector3(info._offsetX,20f,-10f);
						
						TweenPosition tw = current_animal.GetComponent<TweenPosition>();
						// A new occupant drops in from y 100 to 20; an unchanged one keeps its
						// place with the tween stopped, so a refresh doesn't replay the animation.
						if(blockType[i] != info._type)
						{
							blockType[i] = info._type;
							tw.to = new Vector3(info._offsetX,20f,-10f);
							tw.from = new Vector3(info._offsetX,100f,-10f);
							tw.ResetToBeginning();
							tw.Play(true);
						}
						else
						{
							tw.enabled = false;
						}
						
						
						Global.instance._animalSlotData[i]._index = cnt;
						MyDebugLogger.Log("PopupEquip::" + new System.Diagnostics.StackFrame(0,true).GetMethod().Name +" - i : " +i);
						_powerCount[i].text = PopupUpgradeShopN.GetAnimalInfoString(info , false);
						// The text background is 40 high for one property and 57 with a second
						// property; the second check runs later, so it wins.
						if(info._property > AnimalProperty.Normal)
						{
							_textBg[i].SetDimensions(118,40);
						}
						if(info._property2 > AnimalProperty.Normal)
						{
							_textBg[i].SetDimensions(118,57);
						}
						isEmpty = true;
						break;
					}
					cnt++;
				}
				// isEmpty is set only when an occupant was found, so this branch hides the animal
				// and its power text and clears the cached type so the next occupant animates.
				if(isEmpty == false)
				{
					blockType[i] = BlockType.none;
					current_animal.gameObject.SetActive(false);
					_textBg[i].gameObject.SetActive(false);
					_powerCount[i].gameObject.SetActive(false);
				}


				_animalBtnText[i].text = LanguagePack.GetString("Equip");
				
				// A slot that Start recorded as locked but is now open was bought since the popup
				// started; marking it open makes the tree fade-in and fanfare play once.
				if(slotOpen[i] == false)
				{
					slotOpen[i] = true;
					_trees[i].color = Color.clear;
					_trees[i].GetComponent<TweenColor>().Play(true);
					
					AudioClip audio = Resources.Load("Audio/fanfare_S") as AudioClip;
					Global.AudioPlay(audio);
				}
			}
		}
	}
	void Update()
	{
		
	}

	public void BtnClose()
	{
		PopupBaseDestroy( false );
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
	void BtnSummons()
	{
		if(Global._allCherryCount >= Global._summonsPrice || Global.instance._tutorialAnimalBuy == true)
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

	public static int _slotIndex;

	void Btn1()
	{
		Btn(0);
	}	
	void Btn2()
	{
		Btn(1);
	}
	void Btn3()
	{
		Btn(2);
	}
	void Btn4()
	{
		Btn(3);
	}
	void Btn5()
	{
		Btn(4);
	}
	
	/// <summary>
	/// Progress of the slot purchase polled by CoBuySlot: 0 pending, 1 bought, -1 failed.
	/// </summary>
	int bBuySlot;
	bool bSetAnimal;

	/// <summary>
	/// Reply to an equip into an empty slot. On success the animal's slot and the slot's index
	/// point at each other and the upgrade shop redraws. The sound, the closing and bSetAnimal
	/// happen whatever the result.
	/// </summary>
	IEnumerator CommandDelegate_In(int in_result, string in_data)
	{
		if(in_result == 1)
		{
			Global.instance._animalLevelData[PopupAnimalDetail._selectIndex].slot = _slotIndex;
			Global.instance._animalSlotData[_slotIndex]._index = PopupAnimalDetail._selectIndex;

			if(PopupUpgradeShopN._instance != null)
			{
				PopupUpgradeShopN._instance.RefreshAnimal();
			}
		}
		Global.AudioPlay(Global.instance._audioGetCherry);
		AllClose();
		bSetAnimal = true;
		yield return null;
	}

	/// <summary>
	/// On success the old occupant's slot is set to -1 before the selected animal takes its place,
	/// so two animals never claim one slot.
	/// </summary>
	IEnumerator CommandDelegate_Change(int in_result, string in_data)
	{
		if(in_result == 1)
		{
			Global.instance._animalLevelData[Global.instance._animalSlotData[_slotIndex]._index].slot = -1;
			
			Global.instance._animalLevelData[PopupAnimalDetail._selectIndex].slot = _slotIndex;
			Global.instance._animalSlotData[_slotIndex]._index = PopupAnimalDetail._selectIndex;

			if(PopupUpgradeShopN._instance != null)
			{
				PopupUpgradeShopN._instance.RefreshAnimal();
			}
		}
		Global.AudioPlay(Global.instance._audioGetCherry);
		AllClose();
		yield return null;
	}
	/// <summary>
	/// Also closes the detail popup when it is open.
	/// </summary>
	void AllClose()
	{
		PopupBaseDestroy(false);
		if(PopupAnimalDetail._instance != null)
		{
			PopupAnimalDetail._instance.PopupBaseDestroy(false);
		}
		if(PopupAnimalList._instance != null)
		{
			PopupAnimalList._instance.SetClose();
		}
	}
	
	
	
	/// <summary>
	/// For an open slot there are three cases. An empty slot sends an equip command. If the
	/// selected animal is already there, the popups just close. Another occupant gets the same
	/// command with the replacing reply. A locked slot opens the purchase message.
	/// </summary>
	void Btn(int in_index)
	{
		_slotIndex = in_index;
		if( Global._slotCount > in_index)
		{
			if(Global.instance._animalSlotData[in_index]._index < 0)
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("ano", string.Empty +((int)Global.instance._animalLevelData[PopupAnimalDetail._selectIndex]._type));
				dic.Add("slot", string.Empty + in_index);
				CommandManager.instance.AddCommand("play/equipAni.privilix", dic, new CommandDelegate( CommandDelegate_In ), false );
			}
			else if(Global.instance._animalSlotData[in_index]._index == 
				PopupAnimalDetail._selectIndex)
			{
				AllClose();
			}
			else
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("ano", string.Empty +((int)Global.instance._animalLevelData[PopupAnimalDetail._selectIndex]._type));
				dic.Add("slot", string.Empty + in_index);
				CommandManager.instance.AddCommand("play/equipAni.privilix", dic, new CommandDelegate( CommandDelegate_Change ) );
			}
		}
		else
		{
			PopupUpgradeShopN._slotIndex = _slotIndex;
			_popup = TopUIManager.instance.OpenPopupMessage("OPEN SLOT", Global.instance.GetString(EString.eMessageBox_SlotOpen), BoxType.eImageText_Buy, "SlotOpen", false);
			// The message stays open after yes, so PopupSlotOpen or CommandDelegate_OpenSlot
			// closes it with ActionEnd.
			_popup._autoYesDestroy = false;
			_popup.receiveObj = gameObject;
			_popup.functionYes = "PopupSlotOpen";
			_popup._textPrice.text = Global.GetSlotPrice().ToString();
		}
	}

	/// <summary>
	/// Clears the occupant of _slotIndex on success and redraws the slots.
	/// </summary>
	IEnumerator CommandDelegate_Out(int in_result, string in_data)
	{
		if(in_result == 1)
		{
			Global.instance._animalLevelData[Global.instance._animalSlotData[_slotIndex]._index].slot = -1;
			Global.instance._animalSlotData[_slotIndex]._index = -1;
			RefleshAnimal();
		}
		yield return null;
	}
	
	
	private PopupMessage _popup;
	/// <summary>
	/// Yes handler of the purchase message: starts the purchase when gems cover the slot price,
	/// otherwise opens the gem-empty popup and closes the message.
	/// </summary>
	void PopupSlotOpen()
	{

		if(Global._gemCount >= Global.GetSlotPrice())
		{
			StartCoroutine(CoBuySlot());
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();
			_popup.ActionEnd();
		}
	}
	
	/// <summary>
	/// Runs two requests in order: buy the slot, polling bBuySlot each frame and stopping on
	/// failure. Then it equips the selected animal into _slotIndex and waits for bSetAnimal. Both
	/// flags are reset first, so values left from an earlier run can't end a wait early.
	/// </summary>
	IEnumerator CoBuySlot()
	{
		bBuySlot = 0;
		bSetAnimal = false;
		Dictionary<string, object> dic = new Dictionary<string, object>();
		CommandManager.instance.AddCommand("shop/addSlot.privilix", dic, new CommandDelegate( CommandDelegate_OpenSlot ) );
		while(true)
		{
			if(bBuySlot == -1)
			{
				yield break;
			}
			else if(bBuySlot == 1)
			{
				break;
			}
			yield return null;
		}
		dic = new Dictionary<string, object>();
		dic.Add("ano", string.Empty +((int)Global.instance._animalLevelData[PopupAnimalDetail._selectIndex]._type));
		dic.Add("slot", string.Empty + _slotIndex);		
		CommandManager.instance.AddCommand("play/equipAni.privilix", dic, new CommandDelegate( CommandDelegate_In) );
		while(true)
		{
			if(bSetAnimal == true)
			{
				break;
			}
			yield return null;
		}
		yield return null;		
	}
	
	IEnumerator CommandDelegate_OpenSlot(int in_result, string in_data)
	{
		// Closes the purchase message whatever the result.
		_popup.ActionEnd();
		if(in_result == 1)
		{
			PokopangProtocols.AddSlotResponse _result = PokopangJsonWrapper.Deserialize<PokopangProtocols.AddSlotResponse>(in_data);
			
			// The reply's balance replaces the local gem count, and the slot count grows by one,
			// which puts _slotIndex in the open range for the equip that follows.
			Global._gemCount = _result.balance.jewel;
			Global._slotCount++;
			
			if(PopupUpgradeShopN._instance != null)
			{
				PopupUpgradeShopN._instance.RefreshAnimal();
			}
			
			bBuySlot = 1;
		}
		else
		{
			bBuySlot = -1;
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_SlotOpenFail), BoxType.eAllText_OK, string.Empty, false);
		}
		yield return null;
	}

	
	
	
}
