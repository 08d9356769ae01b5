/*
 * A general message box showing a title, text, an optional image and a button layout chosen by
 * `_type`. The opener fills the non-serialized public fields (type, texts, image name, callback
 * object and method names) before Start builds the layout from them. A Yes or close press either
 * destroys the box or freezes its buttons, as `_autoYesDestroy` or `_autoNoDestroy` decides. It
 * then calls the named method on receiveObj through SendMessage, passing this box's GameObject.
 * The static `instance` points at the most recently awakened box.
 */
using UnityEngine;

public class PopupMessage : PopupBase
{	
	[System.NonSerialized]
	public string _message = string.Empty;
	[System.NonSerialized]
	public string _title = string.Empty;
	
	public UILabel _text;
	public UILabel _textTitle;
	public UITexture _imgInfo;

	[System.NonSerialized]
	public bool _autoYesDestroy = true;
	[System.NonSerialized]
	public bool _autoNoDestroy = true;
	[System.NonSerialized]
	public string _imageDir = "Help/";
	[System.NonSerialized]
	public float _imageScale = 1;
	
    /// <summary>
    /// The last box to run Awake takes this over, and the OnDestroy of any box sets it back to
    /// null.
    /// </summary>
    public static PopupMessage instance;
	
	void Awake()
	{
        instance = this;
	}
	
	void OnDestroy()
	{
        instance = null;
	}
	
	[System.NonSerialized]
	public BoxType _type;
	
	public UITexture _imgPhotoFrame;
	public UITexture _imgGiftBox;
	public UISprite _spriteButtonIcon;
	public UILabel _textPrice;
	
	[System.NonSerialized]
	public bool _okToYes;
	
	[System.NonSerialized]
	public string _imgName;

    [System.NonSerialized]
    public GameObject receiveObj;

    [System.NonSerialized]
    public string functionYes;

    [System.NonSerialized]
    public string functionClose;

	void Start()
	{
		MyDebugLogger.Log("dir : " + _imageDir);
		MyDebugLogger.Log("name : " + _imgName);
        if(_leftAlignment)
        {
            _text.alignment = NGUIText.Alignment.Left;
        }
		// The two Buy types show the price button and destroy Yes; every other type shows Yes and
		// destroys the price button.
		if(_type == BoxType.eImageText_Buy)
		{
			_btnPrice.gameObject.SetActive(true);
			_imgInfo.mainTexture = Resources.Load(_imageDir + _imgName) as Texture;
			_imgInfo.MakePixelPerfect();
			_text.transform.localPosition = new Vector3(73, 9.5f, -10);
			_text.width = 350;
			_text.height = 200;
			Destroy(_btnYes.gameObject);
		}
		else if(_type == BoxType.eImageText_BuyCherry)
		{
			_btnPrice.gameObject.SetActive(true);
			_imgInfo.mainTexture = Resources.Load(_imageDir + _imgName) as Texture;
			_imgInfo.MakePixelPerfect();
			_text.transform.localPosition = new Vector3(73, 9.5f, -10);
			_text.width = 350;
			_text.height = 200;
			
			_spriteButtonIcon.spriteName = "gift_cherry";
			_spriteButtonIcon.MakePixelPerfect();
			
			Destroy(_btnYes.gameObject);
		}
		else
		{
			_btnYes.gameObject.SetActive(true);
			
			Destroy(_btnPrice.gameObject);
			
			// The image types place the text at x 73, width 350, beside the image. The final else
			// centres it at x -3.5 with width 512.
			if(_type == BoxType.eImageText_OK)
			{
				_text.transform.localPosition = new Vector3(73, 9.5f, -10);
				_text.width = 350;
				_text.height = 200;
				_imgInfo.mainTexture = Resources.Load(_imageDir + _imgName) as Texture;
				_imgInfo.MakePixelPerfect();
				// The scale multiplies the native size set by MakePixelPerfect, so an
				// `_imageScale` of 2 doubles it.
				_imgInfo.cachedTransform.localScale *= _imageScale;
			}
			else if(_type == BoxType.eImageText_OkWithTexture)
			{
				_text.transform.localPosition = new Vector3(73, 9.5f, -10);
				_text.width = 350;
				_text.height = 200;
				_imgPhotoFrame.gameObject.SetActive(true);
				_imgGiftBox.gameObject.SetActive(true);
				
				// This type loads no image, so `_imgInfo` keeps whatever texture it already has.
				_imgInfo.MakePixelPerfect();
				_imgInfo.cachedTransform.localScale *= _imageScale;
			}
			else
			{
				_text.transform.localPosition = new Vector3(-3.5f, 9.5f, -10);
				_text.width = 512;
				_text.height = 200;
			}
			
			// For these types the Yes button's parent is moved to x 0. A non-null buttonSptiteName
			// only swaps the label to SendGift; otherwise `_okToYes` picks Yes over OK.
			if(_type == BoxType.eImageText_NoYes ||
				_type == BoxType.eImageText_OK ||
				_type == BoxType.eImageText_OkWithTexture)
			{
				Vector3 pos = _buttonYes.transform.parent.localPosition;
				pos.x = 0;
				_buttonYes.transform.parent.localPosition = pos;
				
				if(buttonSptiteName == null)
				{
					if(_okToYes)
					{
						_buttonYes.text = LanguagePack.GetString("Yes");
					}
					else
					{
						_buttonYes.text = LanguagePack.GetString("OK");
					}
				} else
				{
					_buttonYes.text = LanguagePack.GetString("SendGift");
				}
			}
		}
		
		_textTitle.text = _title;
		_textTitle.MakePixelPerfect();
		_text.text = _message;
		
		// With `_firstDepth` the box is placed at z -600, and true is passed to PopupBaseStart.
		if (this._firstDepth)
		{
			transform.localPosition = new Vector3(0, 0, -600);
			
			PopupBaseStart(true);
		}
		else
		{
			PopupBaseStart(false);
		}

        _btnClose.gameObject.SetActive(showBtnClose);
		
	}
	
	public UILabel _buttonYes;
	public UISprite _buttonYesBg;
	
	/// <summary>
	/// Closing or freezing happens before the callback. With `_autoYesDestroy` false, the buttons
	/// stay frozen until the receiver calls ResetButtonFreeze or ActionEnd.
	/// </summary>
	void BtnYes()
	{
		if(_autoYesDestroy)
		{
			PopupBaseDestroy(false);
		}
		else
		{
			ButtonFreeze();
		}

        // receiveObj must be set whenever functionYes is. DontRequireReceiver only tolerates the
        // method being missing on the receiver.
        if (functionYes != null)
        {
            receiveObj.SendMessage(functionYes, gameObject, SendMessageOptions.DontRequireReceiver);
        }
	}

	void BtnClose()
	{
		if(_autoNoDestroy)
		{
            PopupBaseDestroy(false);
		}
        else
        {
			ButtonFreeze();
        }

        if (functionClose != null)
        {
            receiveObj.SendMessage(functionClose, gameObject, SendMessageOptions.DontRequireReceiver);
        }
	}

    public UIButtonPoko _btnYes;

	[System.NonSerialized]
	public string buttonSptiteName;
	public UIButtonPoko _btnClose;
	public UIButtonPoko _btnPrice;
	
	[System.NonSerialized]
	public bool _firstDepth;

    [System.NonSerialized]
    public bool _leftAlignment;
	
	public UISprite[] _btnText;

    public bool showBtnClose = true;

    /// <summary>
    /// Re-enables the colliders that ButtonFreeze disabled. Buy types use the price button, and
    /// every other type uses Yes, alongside close in all cases.
    /// </summary>
    public void ResetButtonFreeze()
    {
        if (_type == BoxType.eImageText_Buy ||
               _type == BoxType.eImageText_BuyCherry)
        {
            _btnPrice.collider.enabled = true;
            _btnClose.collider.enabled = true;
        }
        else if (_type == BoxType.eImageText_NoYes ||
           _type == BoxType.eImageText_OK ||
           _type == BoxType.eImageText_OkWithTexture)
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
        if (_type == BoxType.eImageText_Buy ||
               _type == BoxType.eImageText_BuyCherry)
        {
            _btnPrice.collider.enabled = false;
            _btnClose.collider.enabled = false;
        }
        else if (_type == BoxType.eImageText_NoYes ||
            _type == BoxType.eImageText_OK ||
            _type == BoxType.eImageText_OkWithTexture)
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

	/// <summary>
	/// Lets a receiver close a box that was kept open because auto-destroy was off.
	/// </summary>
	public void ActionEnd()
	{
		PopupBaseDestroy(false);
	}
}
