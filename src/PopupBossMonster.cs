/*
 * Shows the result popup after a boss fight and applies its rewards to the shared Global state.
 * Awake registers the static instance and, for Korean, swaps fonts, title, info text and the
 * close-button sprite. Start reads the boss slot from Global.bossAtkTmp and loads its textures. It
 * then branches on Global._bossClear: a clear shows the clear background and a particle and raises
 * the monster's upgrade count, while a loss shows the boss HP left. BtnClose removes the particle,
 * resets the boss flags and loads the menu scene.
 */
using UnityEngine;

public class PopupBossMonster : PopupBase
{
	public UITexture _bg;
	public UITexture _monsterTexture;
	public GameObject _monsterFace;
	public UITexture _simbol;

	public UISprite _btnName;

	public UILabel _title;
	public UILabel _monsterName;
	public UILabel _info;
	public UILabel _cherry;
	public UILabel _key;
	public UILabel _jewel;
	public UILabel _animal;

	public UISlider _vsMonsterValue;

	GameObject particle;

	public AudioClip _audioFail;
	public AudioClip _audioSuccess;

	public static PopupBossMonster instance = null;

	void Awake()
	{
		instance = this;

        if (Global.systemLanguage == SystemLanguage.Korean)
        {
            if (_title != null)
            {
                _title.bitmapFont = Global.instance._titleFont_j;
                _title.text = "보스 배틀";
                _title.MakePixelPerfect();

                _monsterName.bitmapFont = Global.instance._shadowFont_j;

                _info.bitmapFont = Global.instance._shadowFont_j;
                _info.text = "몬스터 획득!\n";

                _btnName.spriteName = "close_j";
                _btnName.MakePixelPerfect();
            }
        }
	}

	void Start()
	{
		bool isUpgrade = false;

		isUpgrade = Global._bossClear;

		// _monsterName 
		_monsterName.text = Global.instance._monsterData[Global.bossAtkTmp]._name;

		// _monsterTexture 
		if (Global.instance._monsterData[Global.bossAtkTmp].index == -1)
		{
			// An index of -1 builds the name from the slot with an "m" prefix, so slot 4 loads
			// "Texture/Boss/m005". Otherwise the stored index plus one is zero-padded to three
			// digits.
			_monsterTexture.mainTexture = Resources.Load ("Texture/Boss/m" + string.Format("{0:D3}", Global.bossAtkTmp + 1)) as Texture;
		}
		else
		{
			_monsterTexture.mainTexture = Resources.Load ("Texture/Boss/" + string.Format("{0:D3}", Global.instance._monsterData[Global.bossAtkTmp].index + 1))as Texture;
		}

		// _simbol
		_simbol.mainTexture = Resources.Load ("AnimalIcon/" + string.Format("{0:D3}", Global.bossAtkTmp + 1)) as Texture;
		_simbol.MakePixelPerfect ();

		// _cherry
		_cherry.text = Global._cherryCount.ToString();

		// _key
		_key.text = (Global._rewardItemKeyCount + 1).ToString();

		// _animal
		_animal.text = Global._rewardItemAnimalTicketCount.ToString();

		if (isUpgrade== true)
		{ 
			_bg.mainTexture = null;
			_bg.material = null;
			_bg.mainTexture = Resources.Load ("Texture/bossClear") as Texture;
			
			_info.gameObject.SetActive(true);
			_monsterFace.gameObject.SetActive(true);
			_vsMonsterValue.gameObject.SetActive(false);

			GameObject prefab = Resources.Load ("Prefab/Particle") as GameObject;
			particle = Instantiate (prefab) as GameObject;
			particle.transform.position = new Vector3 (0, 2.5f, 2.4f);

			if (_audioSuccess != null)
			{
				Global.AudioPlay(_audioSuccess);
			}

			// The increment comes before the check, so only the clear that brings upgrade to 1
			// adds two gems. A gem reward of 3 then shows and grants 5.
			Global.instance._monsterData[Global.bossAtkTmp].upgrade++;

			int count = 0;

			if (Global.instance._monsterData[Global.bossAtkTmp].upgrade == 1)
			{
				count = Global._rewardItemGemCount + 2;
			}
			else
			{
				count = Global._rewardItemGemCount;	
			}
			
			_jewel.text = count.ToString();
			Global._gemCount += count;
			
		}
		else 
		{
			_bg.mainTexture = null;
			_bg.material = null;
			_bg.mainTexture = Resources.Load ("Texture/bossIng") as Texture;

			_vsMonsterValue.gameObject.SetActive(true);
			_monsterFace.gameObject.SetActive(false);			
			_info.gameObject.SetActive(false);

			int count = Global._rewardItemGemCount;
			
			_jewel.text = count.ToString();
			Global._gemCount += count;

			// The float casts keep the division fractional, so 30 of 120 HP sets the slider to
			// 0.25.
			_vsMonsterValue.value = (float)Global.bossHP / (float)Global.bossHPMax;

			if (_audioFail != null)
			{
				Global.AudioPlay(_audioFail);
			}
		}
		
		// Cherries are added on both outcomes, once per Start.
		Global._allCherryCount += Global._cherryCount;

		PopupBaseStart(false);
	}
	
	void BtnClose()
	{
		if (particle != null)
		{
			Destroy(particle);
		}

		// Clearing _bossClear here means a later Start takes the loss branch unless the flag is
		// set again.
		Global._bossClear = false;
		Global._isBossStage = false;

		Global.LoadingScene("Menu");
		PopupBaseDestroy(false);
	}

	void OnDestroy()
	{
		instance = null;
	}
}
