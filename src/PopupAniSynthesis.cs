using UnityEngine; // Vector3 사용하기 위해
using System;
using System.Collections;
using System.Collections.Generic;

#if UNITY_ANDROID
using UMGameAnalyticsLib;
#endif

// 동물 합성 결과 창.
public class PopupAniSynthesis : PopupBase
{
	public GameObject _animalMat;
	public UITexture _animalMatMedal;
	public UITexture _animalMatAnimal;
	public UILabel _animalMatText;

	public GameObject _animalResult;
	public UITexture _animalResultMedal;
	public UITexture _animalResultAnimal;
	public UITexture _animalResultLight;

	public GameObject _box;
	public UITexture _boxUp;
	public UITexture _boxDown;
	public UITexture _boxLight;

	public UILabel _textInfo;

	public GameObject _btnOk;

	[System.NonSerialized] // 보이지 않게하는 효과.
	public int _selectIndex;
	
	public AudioClip _audioEnd;
	AudioClip audioInput;

	public static PopupAniSynthesis _instance = null;

	public static List<SynthesisAinmalItem> _sListData = new List<SynthesisAinmalItem>();
	
	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		PopupUpgradeShopN.freeSummon = false;
		PopupUpgradeShopN._instance.RefreshSummonEvent();
	
		if(_instance == this)
		{
			_instance = null;
		}
	}
	
	void Start()
	{
		audioInput = Resources.Load("Audio/p5") as AudioClip;
		
		PopupBaseStart(false);
	}

	void ActionLoad()
	{
		StartCoroutine(CoCallAnimal());
	}

	bool receiveResult = false;

	GameObject particle;

	public static void CommitBestAnimal()
	{
		BlockType selectType = BlockType.none;
		int upgrade = 1;
		foreach(AnimalInfo animal in Global.instance._animalLevelDataOrder)
		{
			if(animal.upgrade > 0)
			{
				selectType = animal._type;
				upgrade = animal.upgrade;
				break;
			}
		}
		
		if(selectType != DataManager.instance.userProfile.scoreInfo.lastAnimal
		&& (int)selectType > 100
		|| selectType == DataManager.instance.userProfile.scoreInfo.lastAnimal
		&& upgrade > DataManager.instance.userProfile.scoreInfo.bestAnimalLevel
		&& (int)selectType > 100)
		{
			DataManager.instance.userProfile.scoreInfo.lastAnimal = selectType;
			DataManager.instance.userProfile.scoreInfo.bestAnimalLevel = upgrade;
			if(ViewRank._instance != null && ViewRank._instance._myUpRankItem != null)
			{
				ViewRank._instance._myUpRankItem.bestAnimal = selectType;
				ViewRank._instance._myUpRankItem.AnimalIconReflesh();
			}
		}
	}
	
	// Receive Hear
	IEnumerator CommandDelegate_Summons(int in_result, string in_data)
	{
		if(in_result == 1)
		{
			Protocol_Synthesis receiveData = new Protocol_Synthesis();
			receiveData = PokopangJsonWrapper.Deserialize<Protocol_Synthesis>(in_data);
			
			for(int i=0; i<Global.instance._animalLevelData.Length; i++) // 해당 동물의 레벨 증가.
			{
				if((int)Global.instance._animalLevelData[i]._type == receiveData.ano)
				{
					Global.instance._animalLevelData[i].upgrade = receiveData.upg;
					_selectIndex = i;
					break;
				}
			}
			
			for(int j=0; j<_sListData.Count; j++)
			{
				if(_sListData[j]._useCount > 0)
				{
					for(int i=0; i<Global.instance._animalLevelData.Length; i++)
					{
						if(_sListData[j]._info._type == Global.instance._animalLevelData[i]._type)
						{
							Global.instance._animalLevelData[i].upgrade -= _sListData[j]._useCount;
							break;
						}
					}
				}
			}
			
			receiveResult = true;
			Global._gemCount = receiveData.jewel;
			Global._allCherryCount = receiveData.coin;
		}
		
		yield return null;
	}
	
	IEnumerator CoCallAnimal()
	{
		yield return new WaitForSeconds(0.1f);

		// 서버에 요청준다.
		var dic = new Dictionary<string, object>();
		if(PopupSynthesis.lvType == LevelTypeN.Platinum)
		{
			dic.Add("jewel", ""+Global._synthesisP_Cost);
		}
		else
		{
			dic.Add("jewel", "0");
		}
		
		if(PopupSynthesis.lvType == LevelTypeN.Silver)
		{
			dic.Add("cherry", ""+Global._synthesisS_Cost);
		}
		else if(PopupSynthesis.lvType == LevelTypeN.Gold)
		{
			dic.Add("cherry", ""+Global._synthesisG_Cost);
		}
		else
		{
			dic.Add("cherry", "0");
		}
		
		
		if(PopupSynthesis.lvType == LevelTypeN.Platinum)
		{
			dic.Add("compositeGrade", "4");
		}
		else if(PopupSynthesis.lvType == LevelTypeN.Gold)
		{
			dic.Add("compositeGrade", "3");
		}
		else if(PopupSynthesis.lvType == LevelTypeN.Silver)
		{
			dic.Add("compositeGrade", "2");
		}
		else
		{
			dic.Add("compositeGrade", "1");
		}
		
		string _anoList = string.Empty;
		bool firstInput = true;
		for(int i=0; i<_sListData.Count; i++)
		{
			if(_sListData[i]._useCount > 0)
			{
				if(firstInput)
				{
					_anoList += ((int)_sListData[i]._info._type).ToString();
					firstInput = false;
				}
				else
				{
					_anoList += "|"+((int)_sListData[i]._info._type).ToString();
				}
			}
		}
		dic.Add("anoList", _anoList);
		
		string _aniGradeList = string.Empty;
		firstInput = true;
		for(int i=0; i<_sListData.Count; i++)
		{
			if(_sListData[i]._useCount > 0)
			{
				if(firstInput)
				{
					_aniGradeList += _sListData[i]._useCount.ToString();
					firstInput = false;
				}
				else
				{
					_aniGradeList += "|"+_sListData[i]._useCount.ToString();
				}
			}
		}
		dic.Add("aniGradeList", _aniGradeList);
		
		CommandManager.instance.AddCommand("shop/compositeAni.privilix", dic, CommandDelegate_Summons, true);
	
		for(int j=0; j<_sListData.Count; j++)
		{
			if(_sListData[j]._useCount > 0)
			{
				_animalMatText.text = "x"+_sListData[j]._useCount.ToString();
				_animalMatMedal.mainTexture = Resources.Load("Texture/Block/blockL"+_sListData[j]._info.classInfo) as Texture;

				yield return null;

				Global.AudioPlay(audioInput);

				GameObject mat = Instantiate(_animalMat.gameObject) as GameObject;
				mat.SetActive(true);
				mat.transform.parent = _animalMat.transform.parent;
				mat.transform.localScale = Vector3.one;
				UITexture animal = mat.transform.FindChild("animal").GetComponent<UITexture>();
				animal.material = null;
				animal.mainTexture = Resources.Load("AnimalIcon/"+_sListData[j]._info._type.ToString()) as Texture;
				animal.MakePixelPerfect();
				
				yield return new WaitForSeconds(0.4f);
			}
		}
		
		_boxUp.gameObject.SetActive(true);
		_boxUp.animation.Play("synthesis_boxup");

		while(true)
		{
			if(_boxUp.animation.isPlaying == false)
			{
				break;
			}
			yield return null;
		}

		if(Global.instance._soundEffect == true)
		{
			audio.Play();
		}

		_box.GetComponent<TweenNoise>().Play(true);
		yield return new WaitForSeconds(1f);

		CommitBestAnimal();
		
		yield return new WaitForSeconds(1f);

		PopupUpgradeShopN._instance.RefreshAnimal();
		if(PopupAnimalList._instance != null)
		{
			PopupAnimalList._instance.Reflesh();
		}

		while(true)
		{
			if(receiveResult == true)
			{
				break;
			}
			yield return null;
		}
		
		Global.AudioPlay(_audioEnd);
		if(Global.instance._soundEffect == true)
		{
			audio.Stop();
		}
		
		_boxLight.gameObject.SetActive(true);
		_boxUp.animation.Play("synthesis_boxExit");
		
		_animalResult.gameObject.SetActive(true);
		
		_animalResultMedal.material = null;
		_animalResultMedal.mainTexture = Resources.Load("Texture/Block/blockL"+Global.instance._animalLevelData[_selectIndex].classInfo) as Texture;
		_animalResultAnimal.MakePixelPerfect();
		_animalResultAnimal.material = null;
		_animalResultAnimal.mainTexture = Resources.Load("AnimalIcon/"+Global.instance._animalLevelData[_selectIndex]._type.ToString()) as Texture;
		_animalResultAnimal.MakePixelPerfect();

		_btnOk.SetActive(true);

		yield return null;
		
		yield return new WaitForSeconds(0.4f);
	}

	void BtnOk()
	{
		_boxUp.gameObject.SetActive(false);
		if(particle != null)
		{
			Destroy(particle);
			particle = null;
		}
		PopupBaseDestroy(false);
	}

	void ActionDestroy()
	{
		base.ActionDestroy();
		PopupAnimalDetail._selectIndex = _selectIndex;
		PopupAnimalDetail._isMonster = false;
		TopUIManager.instance.OpenAnimalDetailWindow();
	}
	
	void Update()
	{
		_animalResultLight.transform.Rotate(Vector3.forward*Time.deltaTime*100f);
	}
}
