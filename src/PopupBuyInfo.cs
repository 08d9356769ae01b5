/*
 * Shows a titled info or purchase popup whose content and behaviour the opener sets through public
 * fields before Start runs, because Start reads _type, _imgName, _title and buttonSptiteName only
 * once. For the two image types it loads a texture from Resources at _imageDir + _imgName. The buy
 * type removes the yes button, and the two OK types center the yes button and set its sprite. The
 * yes and close handlers either destroy the popup or freeze its buttons, then call the method
 * named in functionYes or functionClose on receiveObj through SendMessage, passing this popup's
 * GameObject.
 */
using System;
using UnityEngine;

public class PopupBuyInfo : PopupBase
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so while a popup lives this points to the most
	/// recently awakened one.
	/// </summary>
	public static PopupBuyInfo instance = null;
	
	[System.NonSerialized]
	public string _message = string.Empty;
	[System.NonSerialized]
	public string _title   = string.Empty;
	
	
	public UILabel				_textCount;
	public UILabel				_textCountFree;
	public UILabelShadowOutline _textTitle;
	public UITexture			_imgInfo;
	[System.NonSerialized]
	public BoxType				_type;
	public UILabel				_textPrice;
	[System.NonSerialized]
	public string				_imgName;

	
	[System.NonSerialized]
	public GameObject		receiveObj;
	[System.NonSerialized]
	public string			functionYes; 
	[System.NonSerialized]
	public string			functionClose; 

	
	[System.NonSerialized]
	public bool				_autoYesDestroy	= true;
	[System.NonSerialized]
	public bool				_autoNoDestroy	= true;


	[System.NonSerialized]
	public string			_imageDir		= "Help/";


	[System.NonSerialized]
	public string			buttonSptiteName;

	public UISprite			_buttonYes;
	public UISprite			_buttonYesBg;

	
	public UIButtonPoko		_btnYes;
	public UIButtonPoko		_btnClose;
	
	
	[System.NonSerialized]
	public bool				_firstDepth		= false;
	
	
	[System.NonSerialized]
	public bool				_leftAlignment	= false;
	public UISprite[]		_btnText;
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void Start()
	{
		if(_type == BoxType.eImageText_Buy)
		{
			_imgInfo.mainTexture = Resources.Load(_imageDir + _imgName) as Texture;
			_imgInfo.MakePixelPerfect();
			
		
			// The buy layout has no yes button, which is why ButtonFreeze and ResetButtonFreeze
			// only touch the close collider for this type.
			Destroy(_btnYes.gameObject);
		}
		
		else if(_type == BoxType.eImageText_OK)
		{
			_imgInfo.mainTexture = Resources.Load(_imageDir + _imgName) as Texture;
			_imgInfo.MakePixelPerfect();
		}

		if(_type == BoxType.eAllText_OK    ||
		   _type == BoxType.eImageText_OK)
		{
			
			// Moves the yes button's parent to x = 0 so the single button sits centered; a null
			// buttonSptiteName falls back to the ok_e sprite.
			Vector3 vNewPos = _buttonYes.transform.parent.localPosition;
			vNewPos.x = 0.0f;
			_buttonYes.transform.parent.localPosition = vNewPos;
			
			if(buttonSptiteName == null)
			{
				_buttonYes.spriteName = "ok_e";
		  		_buttonYes.MakePixelPerfect();
			}
			else
			{
				_buttonYes.spriteName = buttonSptiteName;
		  		_buttonYes.MakePixelPerfect();
			}
		}
		
		
		if(Global.systemLanguage == SystemLanguage.Korean)
		{
			_textTitle.bitmapFont = Global.instance._titleFont_j;
			_textTitle.spacingX = 3;
			_textTitle.MakePixelPerfect();
		}
		
		_textTitle.text = _title;
							
		
		if(_firstDepth)
		{
			transform.localPosition = new Vector3(0.0f, 0.0f, -600.0f);
			PopupBaseStart(true);
		}
		else
		{
			PopupBaseStart();
		}
	}
	
	void BtnYes()
	{
		// When auto-destroy is off, the buttons stay disabled until the receiver calls
		// ResetButtonFreeze or ActionEnd.
		if(_autoYesDestroy)
			PopupBaseDestroy();
		else
			ButtonFreeze();
		
		if(functionYes != null)
		receiveObj.SendMessage(functionYes, gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	void BtnClose()
	{
		if(_autoNoDestroy)
			PopupBaseDestroy();
		else
			ButtonFreeze();
		
		if(functionClose != null)	
		receiveObj.SendMessage(functionClose, gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	public void ResetButtonFreeze()
	{
		if(_type == BoxType.eImageText_Buy)
		{
			_btnClose.collider.enabled = true;
		}
		else if(_type == BoxType.eAllText_OK ||
				_type == BoxType.eImageText_OK)
		{
			_btnYes.collider.enabled = true;
			_btnClose.collider.enabled = true;
		}
		else
		{
			_btnYes.collider.enabled = true;
			_btnClose.collider.enabled = true;
		}
	}
	
	void ButtonFreeze()
	{
		if(_type == BoxType.eImageText_Buy)
		{
			_btnClose.collider.enabled = false;
		}
		else if(_type == BoxType.eAllText_OK ||
				_type == BoxType.eImageText_OK)
		{
			_btnYes.collider.enabled = false;
			_btnClose.collider.enabled = false;
		}
		else
		{
			_btnYes.collider.enabled = false;
			_btnClose.collider.enabled = false;
		}
	}
	
	public void ActionEnd()
	{
		PopupBaseDestroy();
	}
}
