/*
 * Shows a player's profile popup. Start hides the popup and, a tenth of a second later, sends a
 * user-info request for the profile's sno. The response handler fills score, combo, best-monster
 * and equipped-animal widgets, then calls Show, which makes the popup visible and adjusts buttons
 * depending on whether the profile is the local player's. Separate coroutines download the profile
 * photo and capture a screenshot for sharing. The downloaded photo texture is kept so OnDestroy
 * can free it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupProfile : PopupBase
{
	private void Start()
	{
		// _profile must be assigned before this delayed call runs, since SendRequest reads its
		// sno.
		base.Invoke("SendRequest", 0.1f);
		base.gameObject.SetActive(false);
	}

	private void SendRequest()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary["fsno"] = this._profile.sno;
		CommandManager.instance.AddCommand("play/getUserInfo.privilix", dictionary, new CommandDelegate(this.GetUserInfoResponseResult), true, null, null);
	}

	private IEnumerator GetUserInfoResponseResult(int in_result, string in_data)
	{
		// When this check returns true the handler stops here, so Show is never called and the
		// popup stays hidden.
		if (CommandManager.CheckJson<PokopangProtocols.GetUserInfoResponse>(in_data))
		{
			yield break;
		}
		PokopangProtocols.GetUserInfoResponse response = PokopangJsonWrapper.Deserialize<PokopangProtocols.GetUserInfoResponse>(in_data);
		this._name.text = this._profile.nickName;
		this._maxComboLabel.text = response.userinfo.maxcombo.ToString();
		this._bestScoreLabel.text = response.userinfo.highscore.ToString();
		if (response.userinfo.mlev != -1)
		{
			// String ids for monster names start at 455 for level 1, so level 3 maps to 457.
			this._monsterName.text = Global.instance.GetString((EString)(455 + (response.userinfo.mlev - 1)));
			// Zero-pads the level to three digits, so level 7 loads "Texture/Boss/007".
			string indexString = string.Format("{0:D3}", response.userinfo.mlev);
			this._monster.mainTexture = (UnityEngine.Resources.Load("Texture/Boss/" + indexString) as Texture);
			this._bestEnemyNumberLabel.text = response.userinfo.mlev.ToString();
		}
		else
		{
			// A level of -1 means there is no best monster, so all four monster widgets are
			// removed rather than left blank.
			UnityEngine.Object.Destroy(this._monsterName.gameObject);
			UnityEngine.Object.Destroy(this._monster.gameObject);
			UnityEngine.Object.Destroy(this._bestEnemyNumberLabel.gameObject);
			UnityEngine.Object.Destroy(this._bestEnemyNumberBgSprite.gameObject);
		}
		int animalListLength = response.data.Length;
		for (int animalIndex = 0; animalIndex < animalListLength; animalIndex++)
		{
			PokopangProtocols.UserAniType withData = response.data[animalIndex];
			// Only slots 0 to 2 are shown, so _equippedAnimalItemList needs at least three
			// entries.
			if (withData.slot >= 0 && withData.slot <= 2)
			{
				PopupProfile.EquippedAnimalItem equippedAnimalItem = this._equippedAnimalItemList[withData.slot];
				// The scan does not stop at a match, so if several entries share a type, the last
				// one decides the slot's contents.
				for (int i = 0; i < Global.instance._animalLevelData.Length; i++)
				{
					if ((int)Global.instance._animalLevelData[i]._type == withData.ano)
					{
						equippedAnimalItem._nameLabel.cachedGameObject.SetActive(true);
						equippedAnimalItem._nameLabel.text = LanguagePack.GetString("AnimalName_" + Global.instance._animalLevelData[i].no);
						equippedAnimalItem._imgTexture.cachedGameObject.SetActive(true);
						equippedAnimalItem._imgTexture.mainTexture = (UnityEngine.Resources.Load("Texture/Animal/" + ((BlockType)withData.ano).ToString()) as Texture);
						equippedAnimalItem._imgTexture.MakePixelPerfect();
						// Resizes to 70% of the pixel-perfect size, so a 200x180 texture becomes
						// 140x126.
						equippedAnimalItem._imgTexture.SetDimensions((int)((float)equippedAnimalItem._imgTexture.width * 0.7f), (int)((float)equippedAnimalItem._imgTexture.height * 0.7f));
						equippedAnimalItem._levelLabel.cachedGameObject.SetActive(true);
						equippedAnimalItem._levelLabel.text = "x" + withData.upg.ToString();
						equippedAnimalItem._bgSprite.spriteName = "animalListBg" + Global.instance._animalLevelData[i].classInfo;
						equippedAnimalItem._bgSprite.SetDimensions(125, 180);
					}
				}
			}
		}
		this.Show();
		yield return null;
	}

	private void Show()
	{
		base.gameObject.SetActive(true);
		base.transform.localPosition = new Vector3(0f, 0f, -50f);
		base.PopupBaseStart(true);
		// For another player's profile, bragging and the poko button are removed, and OK is
		// centred at x = 0.
		if (!DataManager.IsMe(this._profile.sno))
		{
			this._btnBrag.SetActive(false);
			Vector3 localPosition = this._btnOK.transform.localPosition;
			localPosition.x = 0f;
			this._btnOK.transform.localPosition = localPosition;
			UnityEngine.Object.Destroy(this._btnPoko.gameObject);
		}
		this._title.text = LanguagePack.GetString("ProfileTitle");
		this._bestScoreTitle.text = LanguagePack.GetString("BestScoreProfile");
		this._ourTitle.text = LanguagePack.GetString("BestAnimalProfile");
		this._enemyTitle.text = LanguagePack.GetString("BestMonsterProfile");
	}

	private IEnumerator CoLoad()
	{
		IEnumerator cw = DataManager.WWW_LoadImage(this._profile._photoURL);
		// Each value from the image loader is passed on to Unity, so this coroutine waits exactly
		// as the loader does.
		while (cw.MoveNext())
		{
			object obj = cw.Current;
			yield return obj;
		}
		// The loader's last yielded value is taken as the texture; if it is null, the photo is
		// left unchanged.
		if (cw.Current != null)
		{
			this._photoTexture = (cw.Current as Texture);
			this._myPhoto.material = null;
			this._myPhoto.mainTexture = this._photoTexture;
			this._myPhoto.color = Color.white;
		}
		yield break;
	}

	private void ActionLoad()
	{
		base.StartCoroutine(this.CoLoad());
	}

	private void OnDestroy()
	{
		if (this._photoTexture != null)
		{
			// Destroys the downloaded texture along with the popup; passing true also allows
			// destroying asset objects.
			UnityEngine.Object.DestroyImmediate(this._photoTexture, true);
		}
	}

	private void BtnList()
	{
		TopUIManager.instance.OpenPopupMonsterList();
	}

	private void BtnOk()
	{
		base.PopupBaseDestroy(false);
	}

	private void BtnBrag()
	{
		base.StartCoroutine(this.CoBrag());
	}

	private IEnumerator CoBrag()
	{
		string msg = LanguagePack.GetString("PopupProfile_BragMessage");
		string imgPath = "screenShot.png";
		Application.CaptureScreenshot(imgPath);
		// The screenshot is written at the end of the frame, so sharing waits one frame.
		yield return null;
		PlatformManager.Instance.ShareSNS(Platform.SINA, msg, imgPath);
	}

	private IEnumerator ShowPopupBrag(string msg)
	{
		// Waits one frame after capturing, then opens the brag popup with the same file name.
		Application.CaptureScreenshot("screenShot.png");
		yield return null;
		TopUIManager.instance.OpenPopupBrag(msg, "screenShot.png");
		yield break;
	}

	public UILabel _monsterName;

	public UITexture _monster;

	public UITexture _myPhoto;

	public UILabel _name;

	public UILabel _bestScoreLabel;

	public UILabel _maxComboLabel;

	public UILabel _title;

	public UILabel _bestScoreTitle;

	private Texture _photoTexture;

	public UILabel _ourTitle;

	public UILabel _enemyTitle;

	public UIButtonPoko _btnPoko;

	public GameObject _btnOK;

	public GameObject _btnBrag;

	/// <summary>
	/// Not serialized, so it must be set by code after instantiation.
	/// </summary>
	[NonSerialized]
	public UserProfile _profile;

	public List<PopupProfile.EquippedAnimalItem> _equippedAnimalItemList;

	public UILabel _bestEnemyNumberLabel;

	public UISprite _bestEnemyNumberBgSprite;

	[Serializable]
	public class EquippedAnimalItem
	{
		public UILabel _nameLabel;

		public UITexture _imgTexture;

		public UISprite _bgSprite;

		public UILabel _levelLabel;
	}
}
