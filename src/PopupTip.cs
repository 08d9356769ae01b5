/*
 * Slides a tip window up from below, fills its icon and text according to _type, and slides it
 * back down before destroying itself. _type has to be set before Start, which uses it to pick the
 * icon, text and which buttons remain. The two free-summon tips remove both buttons and close
 * themselves after three seconds through AutoClosePopupTip; the others close through BtnClose or
 * BtnShop, which opens a shop window first.
 */
using UnityEngine;
using System.Collections;

public class PopupTip : MonoBehaviour
{
	public GameObject _clipping;
	public GameObject _window;
	public UITexture _img;
	public UILabel _text;

	[System.NonSerialized]
	public TipType _type;

	public UIButtonPoko _btnClose;
	
	public UILabel _btnShopText;
	public UIButtonPoko _btnShop;

	Texture _textureIcon;

	public UISprite _textBg;

	void Start()
	{
		_btnShopText.text = LanguagePack.GetString("MoveDirectly");
		
		_btnClose._scale = 0.08f;
		_btnClose._scaleSpeed = 10;

		transform.localPosition = new Vector3(0,0,-50);

		// Starts 900 below and tweens to the centre with an overshooting ease.
		_window.transform.localPosition = new Vector3(0,-900,0);
		Hashtable param = new Hashtable();
		param.Add("time", 0.4f);
		param.Add("position",Vector3.zero);
		param.Add("delay", 0.01f);
		param.Add("islocal", true);
		param.Add("easetype", iTween.EaseType.easeOutBack);
		iTween.MoveTo(_window, param);
		
		if(_type == TipType.ItemShopOpen)
		{
			// The icon name is the next upgrade level padded to three digits, e.g. _userUpgrade 4
			// loads "005".
			_textureIcon = Resources.Load("Texture/ThrowShop/" + string.Format("{0:D3}", (Global._userUpgrade + 1))) as Texture;
			// When this tutorial flag is set the plain tip is shown and the shop button removed;
			// otherwise the text points to the button.
			if(Global.instance._tutorialBlockUpgrade) {
				_text.text = Global.instance.GetString(EString.eTip_BlockUpgrade);
				Destroy(_btnShop.gameObject);
			} else {
				_text.text = Global.instance.GetString(EString.eTip_BlockUpgrade_Button);
			}
		}
		else if(_type == TipType.AnimalBlock)
		{
			// Collects open animals with upgrade 0 or less, stopping once the list passes 10 (so
			// at most 11); if none, it takes any open animals instead, and one at random gives the
			// icon.
			System.Collections.Generic.List<BlockType> protoTypeList = new System.Collections.Generic.List<BlockType>();
			foreach(AnimalInfo t in Global.instance._animalLevelDataOrder)
			{
				if(t.open && t.upgrade <= 0)
					protoTypeList.Add(t._type);
				
				if(protoTypeList.Count > 10)
					break;
			}
			
			if(protoTypeList.Count == 0)
			{
				foreach(AnimalInfo t in Global.instance._animalLevelDataOrder)
				{
					if(t.open)
						protoTypeList.Add(t._type);

					if(protoTypeList.Count > 10)
						break;
				}
			}
			
			_textureIcon = Resources.Load("AnimalIcon/" + protoTypeList[Random.Range(0,protoTypeList.Count)].ToString()) as Texture;

			if(Global.instance._tutorialAnimalBuy) {
				_text.text = Global.instance.GetString(EString.eTip_AnimalBlock);
				Destroy(_btnShop.gameObject);
			} else {
				_text.text = Global.instance.GetString(EString.eTip_AnimalBlock_Button);
			}
		}
		else if(_type == TipType.ItemShopOpen)
		{
			_textureIcon = Resources.Load("Help/TipItemShop") as Texture;
			_text.text = Global.instance.GetString(EString.eTip_ItemShopOpen);
			Destroy(_btnShop.gameObject);
		}
		else if(_type == TipType.FreePreminumAnimalSummon)
		{
			// Random.Range with ints excludes the upper bound, so the index is 0 to 59.
			_textureIcon = Resources.Load("AnimalIcon/" + Global.instance._animalLevelData[Random.Range(0, 60)]._type.ToString()) as Texture;
			_text.text = LanguagePack.GetString("FreePremiumAnimalSummon");
			Destroy(_btnShop.gameObject);
			Destroy(_btnClose.gameObject);
			StartCoroutine("AutoClosePopupTip", 3.0f);
		}
		else if(_type == TipType.FreeAnimalSummon)
		{
			_textureIcon = Resources.Load("AnimalIcon/" + Global.instance._animalLevelData[Random.Range(0, 60)]._type.ToString()) as Texture;
			_text.text = LanguagePack.GetString("FreeAnimalSummon");
			Destroy(_btnShop.gameObject);
			Destroy(_btnClose.gameObject);
			StartCoroutine("AutoClosePopupTip", 3.0f);
		}
			
		
		_img.mainTexture = _textureIcon;
		_img.MakePixelPerfect();

		if(_type == TipType.ItemShopOpen)
			_img.cachedTransform.localScale *= 1.4f;
		else if(_type == TipType.AnimalBlock || _type == TipType.FreePreminumAnimalSummon || _type == TipType.FreeAnimalSummon)
			_img.cachedTransform.localScale *= 1.6f;
	}

	void OnDestroy()
	{
		// Icons for ItemShopOpen and AnimalBlock tips are not unloaded here.
		if(_textureIcon != null && _type != TipType.ItemShopOpen && _type != TipType.AnimalBlock)
			Resources.UnloadAsset(_textureIcon);
	}

	void Update()
	{
		if(_type == TipType.ItemShopOpen)
		{
			// Spins the icon at 200 degrees per second, scaled by Global._deltaTime.
			_img.cachedTransform.Rotate(Vector3.forward * Global._deltaTime * 200);
		}
	}

	/// <summary>
	/// Slides the window 900 down over 0.3 s and destroys the object after the same 0.3 s so the
	/// tween can finish.
	/// </summary>
	void PopupBaseDestroy()
	{
		Hashtable param = new Hashtable();
		param.Add("time", 0.3f);
		param.Add("position",Vector3.down * 900);
		param.Add("islocal", true);
		param.Add("easetype", iTween.EaseType.easeInBack);
		iTween.MoveTo(_window, param);
		
		_clipping.GetComponent<BoxCollider>().center = new Vector3(0, 0, -100);
		Destroy(gameObject, 0.3f);
	}

	void BtnClose()
	{
		PopupBaseDestroy();
	}
	/// <summary>
	/// ItemShopOpen opens the item shop; every other type opens the upgrade shop.
	/// </summary>
	void BtnShop()
	{
		if(_type == TipType.ItemShopOpen)
		{
			TopUIManager.instance.OpenItemShopWindow();
		}
		else
		{
			TopUIManager.instance.OpenUpgradeShopWindow();
		}
		PopupBaseDestroy();
	}
	
	IEnumerator AutoClosePopupTip(float delay)
	{
		yield return new WaitForSeconds(delay);
		BtnClose();
	}
}
