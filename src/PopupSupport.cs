/*
 * Runs the forest-helper draw: the special draw costs cherries and the legendary draw costs gems,
 * but the legendary draw is free once while Global.isSuppFree is set. Start fills the labels from
 * the Global prices, keeps the popup off-screen for 0.6 seconds, then moves it into view. Gacha
 * sends the request and waits until CommandDelegate_Gacha has filled the static selectId and
 * cleared waitCommend. It then plays a flash and spawns three SupportAnimal items from selectId.
 * Update sets the _magic alpha from magicA, and BtnEnable locks the buttons during a draw,
 * reopening only the close button at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupSupport : PopupBase 
{
	public UIButtonPoko[]	_btn;		//주의: 순서 중요!!
										// 0	= 일반보스
										// 1	= 이벤트보스
										// 2	= 닫기
	public UITexture		_btnTexture;
	public UISprite			_btnSpecialName;
	public UISprite			_btnLegendaryName;
	public UILabel			_title;
	public UILabel			_lblSpecial;
	public UILabel			_lblLegendary;
	public UILabel			_lblDes;

	[System.NonSerialized]
	public int				specialPrice;
	[System.NonSerialized]
	public int				legendaryPrice;

	public GameObject		_item;

	public TweenNoise		_noise;

	public static PopupSupport instance = null;

	[System.NonSerialized]
	public static bool _isEndPopup = false;
	/// <summary>
	/// Holds one _animalLevelData index per spawned animal, where -1 means no match. It is static,
	/// so Awake resets it for each new popup.
	/// </summary>
	public static int[] selectId = new int[] { -1, -1, -1 };
	/// <summary>
	/// A negative value selects the idle pulse in Update, and a value from 0 to 1 sets the alpha
	/// directly.
	/// </summary>
	private float magicA = -1f;
	public UITexture _magic;
	/// <summary>
	/// Only CommandDelegate_Gacha clears this, and only on result 1. Gacha waits on it before any
	/// animation starts.
	/// </summary>
	private bool waitCommend = true;

	public AudioClip _effectA;

	void Awake()
	{
		instance = this;

		selectId[0] = -1;
		selectId[1] = -1;
		selectId[2] = -1;
	}
	
	IEnumerator Start()
	{
		// A y of -1500 keeps the popup out of view during the 0.6 second wait below.
		transform.localPosition = new Vector3(0, -1500f, 550);

		specialPrice = Global.vsBossSuppCherry;
		legendaryPrice = Global.vsBossSuppJewel;

		_title.text = "숲의 수호자";
		_title.MakePixelPerfect();
		_btnSpecialName.spriteName = "special_j";
		_btnLegendaryName.spriteName = "legendary_j";

		_btnSpecialName.MakePixelPerfect();
		_btnLegendaryName.MakePixelPerfect();

		_btnTexture.mainTexture = Resources.Load("Texture/btnBossBattle") as Texture;
		_btnTexture.MakePixelPerfect();

		_lblDes.text = Global.instance.GetString(EString.eForestHelperDes);
		_lblSpecial.text = specialPrice.ToString();
		_lblLegendary.text = legendaryPrice.ToString();

		yield return new WaitForSeconds(0.6f);			//팝업 튜토리얼 order가 더 높음.
		transform.localPosition = new Vector3(0, 0, 550);
		PopupBaseStart(true);

		if (Global.isSuppFree) {
			TopUIManager.instance.OpenPopupTutorial("TutorialSupportFree");
		}

		yield return null;
	}

	public IEnumerator Tutorial()
	{
		//전설보스 무료 튜토리얼.
		BtnEnable(false, false);
		// All buttons are dimmed first. Then only the legendary button is lit and enabled, with
		// its price shown as FREE.
		_lblLegendary.text = "FREE";
		_lblLegendary.color = Color.white;
		_btn[1].color = Color.white;
		_btn[1].collider.enabled = true;

		yield return null;
	}

	void BtnSpecial()
	{
		if (Global._allCherryCount >= Global.vsBossSuppCherry) {
			StartCoroutine(Gacha(1, specialPrice));
			BtnEnable(false, false);
		}
		else {
			TopUIManager.instance.OpenCherryEmpty();
		}
	}

	void BtnLegendary()
	{
		if (Global.isSuppFree) {
			// The flag is cleared before drawing, so the next legendary draw asks for gems. This
			// free draw passes a price of 0.
			Global.isSuppFree = false;
			TutorialSupport.instance.BtnOk();
			StartCoroutine(Gacha(2, 0));
			BtnEnable(false, false);
		}
		else {
			if (Global._gemCount >= Global.vsBossSuppJewel) {

				PopupMessage	popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eSpecialItem_GemPopup), BoxType.eImageText_OK, "Gem");
				popup.receiveObj = gameObject;
				// The confirm popup calls popupDaiBuy by name on this object, so that method name
				// must stay in step.
				popup.functionYes = "popupDaiBuy";
			}
			else {
				TopUIManager.instance.OpenGemEmpty();
			}
		}
	}

	void popupDaiBuy()
	{
		StartCoroutine(Gacha(2, legendaryPrice));
		BtnEnable(false, false);
	}

	IEnumerator Gacha(int in_no, int in_price)
	{
		Dictionary<string,object> dic = new Dictionary<string, object>();
		dic.Add("",(""));

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			dic.Add("ctc", "J0");
		}
		else {
			dic.Add("ctc", "J1");
		}
		CommandManager.instance.AddCommand("play/setforestsupport.privilix",dic,CommandDelegate_Gacha);

		while (waitCommend) {
			yield return null;
		}

		Global.AudioPlay(_effectA);

		float accTime = 0;
		while (true) {
			accTime += Global._deltaTime;

			// Over 0.3 seconds the alpha swings between 0 and 1 with a period of about 0.16
			// seconds, giving roughly two flashes.
			magicA = Mathf.Sin(accTime * 40) * 0.5f + 0.5f;
			if (accTime >= 0.3f) {
				break;
			}
			yield return null;
		}

		// Each animal gets its order and its looked-up index. The texture then goes dark for 0.3
		// seconds and flashes fully as the noise tween replays.
		for (int i = 0; i < 3; i++) {
			GameObject objItem = NGUITools.AddChild(_window, _item);
			SupportAnimal item = objItem.GetComponent<SupportAnimal>();
			item.order = i;
			item.idx = selectId[i];
			magicA = 0;
			yield return new WaitForSeconds(0.3f);
			magicA = 1.0f;
			_noise.ResetToBeginning();
			_noise.Play();
			yield return new WaitForSeconds(0.1f);
		}

		// Returns Update to the idle pulse.
		magicA = -1;

		//끝.
		BtnEnable(false, true);
		yield return null;
	}

	IEnumerator CommandDelegate_Gacha(int in_result, string in_data)
	{
		if (in_result == 1) {
			Protocol_Support data = PokopangJsonWrapper.Deserialize<Protocol_Support>(in_data);
			for (int i = 0; i < data.data.Length; i++) {
				for (int j = 0; j < Global.instance._animalLevelData.Length; j++) {
					// When several level entries share the type, the last matching index is kept.
					if((int)Global.instance._animalLevelData[j]._type == data.data[i].ano) {
						selectId[i] = j;
					}
				}
			}
			Global._allCherryCount = data.coin;
			Global._gemCount = data.jewel;
			waitCommend = false;
		}
		yield return null;
	}

	void OnDestroy ()
	{
		instance = null;
		TopUIManager.instance.HideAll();
	}

	void BtnClose()
	{
		BtnEnable(false, false);
		// This is static and Awake does not reset it, so it stays true after this popup closes.
		_isEndPopup = true;
		PopupBaseDestroy(false);
	}

	/// <summary>
	/// Passing false dims every button to 0.7 grey and disables its collider. in_startEnable then
	/// relights index 2 alone.
	/// </summary>
	public void BtnEnable(bool in_isEnable, bool in_startEnable)
	{
		if (in_isEnable) {
			for (int i = 0; i < _btn.Length; i++) {
				SetButtonColor(_btn[i].gameObject, new Color(1f, 1f, 1f));
				_btn[i].collider.enabled = true;
			}
		}
		else {
			for (int i = 0; i < _btn.Length; i++) {
				SetButtonColor(_btn[i].gameObject, new Color(0.7f, 0.7f, 0.7f));
				_btn[i].collider.enabled = false;
			}
		}

		if (in_startEnable) {
			SetButtonColor(_btn[2].gameObject, new Color(1f, 1f, 1f));
			_btn[2].collider.enabled = true;
		}
	}

	/// <summary>
	/// Recurses through all descendants, so every widget under the button takes the color.
	/// </summary>
	void SetButtonColor(GameObject in_button, Color in_color)
	{
		UIWidget obj = in_button.GetComponent<UIWidget>();
		if (obj != null) {
			obj.color = in_color;
		}
		for (int j = 0; j < in_button.transform.childCount; j++) {
			SetButtonColor(in_button.transform.GetChild(j).gameObject, in_color);
		}
	}

	void Update()
	{
		// In the idle pulse the alpha runs between 0.1 and 0.7.
		Color color = new Color(1f, 1f, 1f, Mathf.Sin(Time.time * 6) * 0.3f + 0.4f);
		if (magicA >= 0) {
			color = new Color(1f, 1f, 1f, magicA);
		}
		_magic.color = color;
	}
}
