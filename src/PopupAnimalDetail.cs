using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#if UNITY_ANDROID && !UNITY_EDITOR
using UMGameAnalyticsLib;
#endif

public class PopupAnimalDetail : PopupBase
{
	public UILabelShadowOutline _title;
	public UILabelShadowOutline _animalName;
	public UILabel _info;
	public UILabel _upgrade;
	public UILabel _description;
	public UITexture _symbol;
	public UITexture _animal;
	public UITexture _block;
	public UITexture _level;
	public UITexture _ground;

	[System.NonSerialized]
	public static int _selectIndex;
	AnimalInfo _data;
	AnimalInfo _mData;

	public UILabelShadowOutline _btnText;
	public UISprite _btnBg;
	public GameObject _btnOk;
	public UIButtonPoko _btnOk2;
	
	public GameObject _btnBuy;
	public UILabelShadowOutline _animalPrice;
	
	public UITexture _spriteGift;
	
	public UISlider _bossClearValue;
	
	public GameObject _bossGroup;
	public UILabel _currKey;
	
	[System.NonSerialized]
	public static bool _isMonster;

	PopupMessage _popup;

	public static PopupAnimalDetail _instance = null;

	void Awake()
	{
		_instance = this;
		
		_data = Global.instance._animalLevelData[_selectIndex];
		
		DestroyImmediate(_spriteGift);
	}
	
	void OnDestroy()
	{
		_instance = null;
		
		if(Global.instance._tutorialAnimalBuy_Use == true)
		{
			TutorialMenu._endSummons = true;
		}
	}
	
	void Start()
	{
		if(_isMonster)
		{
			_mData = new AnimalInfo();
			Global.instance.SetMonsterInfo(ref _mData, _selectIndex);
			
			_title.text = LanguagePack.GetString("MonsterInfoTitle");
		}
		else
		{
			_title.text = LanguagePack.GetString("AnimalInfoTitle");
		}

		if(Global._bossCount == _selectIndex)
		{
			_btnText.text = LanguagePack.GetString("OK");
		}
		else
		{
			_btnText.text = LanguagePack.GetString("Equip");
			_btnText.cachedTransform.localScale *= 1.2f;
		}

		if(_isMonster)
		{
			Destroy(_level);
			Destroy(_btnBuy);
			
			if(Global._bossCount == _selectIndex)
			{
				_block.gameObject.SetActive(false);
				_symbol.gameObject.SetActive(false);
				_info.gameObject.SetActive(false);
				
				_btnOk2.functionName = "BtnClose";
				
				_bossClearValue.gameObject.SetActive(true);
				_bossGroup.gameObject.SetActive(true);
				
				_currKey.text = Global._bossKeyCount+"/"+Global.instance._monsterData[Global._bossCount].key;
			}
			else if(Global.bossSlot == _selectIndex+1)
			{
				_btnOk.collider.enabled = false;
				_btnBg.color = new Color(0.7f, 0.7f, 0.7f);
				_btnText.color = new Color(0.7f, 0.7f, 0.7f);
			}
			else
			{
				if(Global.bossSlot < 0)
				{
					_btnOk.collider.enabled = false;
					_btnBg.color = new Color(0.7f, 0.7f, 0.7f);
					_btnText.color = new Color(0.7f, 0.7f, 0.7f);
				}
				
				_btnOk2.functionName = "BtnClick";
			}

			var pos = _btnOk.transform.localPosition;
			pos.x = 0;
			_btnOk.transform.localPosition = pos;
			
			_ground.mainTexture = Resources.Load("Texture/UI/monsterBg") as Texture;
			if(Global.instance._monsterData[_selectIndex].index == -1)
			{
				_animalName.text = Global.instance._monsterData[_selectIndex]._name;
			}
			else
			{
				_animalName.text = Global.instance.GetString(EString.eBossName00+Global.instance._monsterData[_selectIndex].index);
			}
			_block.mainTexture = Resources.Load("Texture/Block/blockM") as Texture;
			_block.SetDimensions(Mathf.RoundToInt(106.8f), Mathf.RoundToInt(105.6f));
		}
		else
		{
			if(_data.upgrade >= 1 && PopupInvite.instance == null)
			{
			}
			else
			{
				_btnOk.collider.enabled = false;
				_btnBg.color = new Color(0.7f, 0.7f, 0.7f);
				_btnText.color = new Color(0.7f, 0.7f, 0.7f);
			}

			if(_data._cost <= 0)
			{
				Destroy(_btnBuy);
				
				var pos = _btnOk.transform.localPosition;
				pos.x = 0;
				_btnOk.transform.localPosition = pos;
			}
			else
			{
				_animalPrice.text = _data._cost.ToString();
			}

			_animalName.text = LanguagePack.GetString("AnimalName_"+Global.instance._animalLevelData[_selectIndex].no);
			_block.mainTexture = Resources.Load("Texture/Block/blockL"+_data.classInfo) as Texture;
			_block.SetDimensions(Mathf.RoundToInt(106.8f), Mathf.RoundToInt(105.6f));
			
			if(_data.classInfo == 1)
			{
				_level.mainTexture = Resources.Load("Texture/Public/lv4") as Texture;
			}
			else if(_data.classInfo == 2)
			{
				_level.mainTexture = Resources.Load("Texture/Public/lv3") as Texture;
			}
			else if(_data.classInfo == 3)
			{
				_level.mainTexture = Resources.Load("Texture/Public/lv2") as Texture;
			}
			else if(_data.classInfo == 4)
			{
				_level.mainTexture = Resources.Load("Texture/Public/lv1") as Texture;
				_level.MakePixelPerfect();
			}
		}
		
		Refresh();

		if(PopupGift.instance != null)
		{
			transform.localPosition = new Vector3(0f, 0f, 560f);
		}
		else if(PopupInvite.instance != null)
		{
			transform.localPosition = PopupInvite.instance.transform.localPosition - Vector3.forward*100;
		}
		else if(PopupResult.instance != null && PopupAnimalList._instance != null)
		{
			transform.localPosition = new Vector3(0f, 0f, 620f);
		}
		else if(TutorialMenu._tutorial == true)
		{
			transform.localPosition = new Vector3(0f, 0f, -131f);
		}
		else if(PopupResult.instance != null)
		{
			transform.localPosition = new Vector3(0f, 0f, 650f);
		}
		else if(PopupInvite.instance == null)
		{
			transform.localPosition = new Vector3(0f, 0f, 620f);
		}
		else if(PopupItemShopN._instance != null)
		{
			transform.localPosition = new Vector3(0f, 0f, -260f);
		}
		else
		{
			transform.localPosition = new Vector3(0f, 0f, -170f);
		}
		
		PopupBaseStart(true);
	}

	void Refresh()
	{
		if(_isMonster)
		{
			_info.text = PopupUpgradeShopN.GetAnimalInfoString(_mData, false);
			if(_mData.upgrade > 1)
			{
				_upgrade.gameObject.SetActive(true);
				_upgrade.text = "X"+_mData.upgrade.ToString();
			}
			else
			{
				_upgrade.gameObject.SetActive(false);
			}
			if(_mData.upgrade > 1)
			{
				string info = LanguagePack.GetString("AnimalPowerInfo");
				_mData.upgrade = _mData.upgrade + 1;
				int aniPower = (int)Global.GetAnimalPower(_mData, 0);
				_mData.upgrade = _mData.upgrade - 1;
				aniPower = aniPower - (int)Global.GetAnimalPower(_mData, 0);
				info = info.Replace("[0]", aniPower.ToString());
				_description.text = Global.GetAnimalInfo(_mData)+"\n"+info;
			}
			else
			{
				_description.text = Global.GetAnimalInfo(_mData);
			}
			_symbol.color = Color.white;
			_animal.color = Color.white;
		}
		else
		{
			_info.text = PopupUpgradeShopN.GetAnimalInfoString(_data, false);
			if(_data.upgrade > 1)
			{
				_upgrade.gameObject.SetActive(true);
				_upgrade.text = "X"+_data.upgrade.ToString();
			}
			else
			{
				_upgrade.gameObject.SetActive(false);
			}
			if(_data.upgrade > 1)
			{
				string info = LanguagePack.GetString("AnimalPowerInfo");
				_data.upgrade = _data.upgrade + 1;
				int aniPower = (int)Global.GetAnimalPower(_data, 0);
				_data.upgrade = _data.upgrade - 1;
				aniPower = aniPower - (int)Global.GetAnimalPower(_data, 0);
				info = info.Replace("[0]", aniPower.ToString());
				_description.text = Global.GetAnimalInfo(_data)+"\n"+info;
			}
			else
			{
				_description.text = Global.GetAnimalInfo(_data);
			}

			if(_data.upgrade > 0 || PopupInvite.instance != null)
			{
				_symbol.color = Color.white;
				_animal.color = Color.white;
			}
			else
			{
				_symbol.color = new Color(0f, 0f, 0f, 0.5f);;
				_animal.color = new Color(0f, 0f, 0f, 0.5f);;
			}
		}
	}

	void ActionLoad()
	{
		_symbol.material = null;
		_animal.material = null;
		
		if(_isMonster)
		{
			if(Global.instance._monsterData[_selectIndex].index == -1)
			{
				_animal.mainTexture = Resources.Load("Texture/Boss/m"+string.Format("{0:D3}", _selectIndex+1)) as Texture;
			}
			else
			{
				_animal.mainTexture = Resources.Load("Texture/Boss/"+string.Format("{0:D3}", Global.instance._monsterData[_selectIndex].index+1)) as Texture;
			}
			
			_animal.cachedTransform.localScale = new Vector3(160f,160f,160f);
			
			_symbol.mainTexture = Resources.Load("AnimalIcon/"+string.Format("{0:D3}", _selectIndex+1)) as Texture;
		}
		else
		{
			_animal.mainTexture = Resources.Load("Texture/Animal/"+_data._type.ToString()) as Texture;
			_symbol.mainTexture = Resources.Load("AnimalIcon/"+_data._type.ToString()) as Texture;
			_animal.MakePixelPerfect();
		}
		_symbol.MakePixelPerfect();
		_symbol.transform.localScale *= 0.8f;
	}

	void Update()
	{
	}
	
	void BtnBuy()
	{
		if(Global._gemCount < _data._cost)
		{
			TopUIManager.instance.OpenGemEmpty();
			PopupBaseDestroy(false);
		}
		else
		{
			_popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_AnimalBuy), 
						BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
			_popup._autoYesDestroy = false;
			_popup.receiveObj = this.gameObject;
			_popup.functionYes = "StartBuy";
		}
	}

	void StartBuy()
	{
		// slotNo(int) = 구매할 펫의 슬롯번호. (0 :하트 슬롯, 1~2 : 스킬 슬롯 , -1 : 그냥 구매.그냥구매의 경우 ano에 넘어온 펫은 슬롯장착이 안됨.)

		var dic = new Dictionary<string, object>();
		dic.Add("slotNo", "-1");
		dic.Add("ano", ""+(int)_data._type);
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			dic.Add("ctc", "J0");
		}
		else
		{
			dic.Add("ctc", "J1");
		}
		
		CommandManager.instance.AddCommand("shop/buyAni.privilix", dic, CommandDelegate_Buy, true);
	}

	IEnumerator CommandDelegate_Buy(int in_result, string in_data)
	{
		_popup.ActionEnd();
		
		if(in_result == 1)
		{
			var result = new Protocol_BuyAnimal();
			result = PokopangJsonWrapper.Deserialize<Protocol_BuyAnimal>(in_data);
			
			for(int i=0; i<Global.instance._animalLevelData.Length; i++)
			{
				if((int)Global.instance._animalLevelData[i]._type == result.ano)
				{
					Global.instance._animalLevelData[i].upgrade = result.upg;
					break;
				}
			}
			
			Global._gemCount -= _data._cost;
			Refresh();
			if(PopupAnimalList._instance != null)
			{
				PopupAnimalList._instance.Reflesh();
			}

			PopupAniSumm.CommitBestAnimal();
		}

		yield return null;
	}

	void BtnClick()
	{
		if(Global.bossSlot == _selectIndex+1)
		{
			return;
		}
		if(_isMonster)
		{
			var dic = new Dictionary<string, object>();
			dic.Add("ano", ""+(_selectIndex+1));
			CommandManager.instance.AddCommand("shop/slotboss.privilix", dic, CommandDelegate_Monster, true);
		}
	}

	IEnumerator CommandDelegate_Monster(int in_result, string in_data)
	{
		if(in_result == 1)
		{
			Global.bossSlot = _selectIndex+1;
			PopupUpgradeShopN._instance.RefreshAnimal();
		}

		BtnClose();
		Global.AudioPlay(Global.instance._audioGetCherry);
		yield return null;
	}

	void BtnOk()
	{
		TopUIManager.instance.OpenPopupMiniEquip();
	}

	public void BtnClose()
	{
		if(PopupEquip._instance != null)
		{
			return;
		}
		
		PopupBaseDestroy(false);
	}
}
