/*
 * A PopupMessage with one fixed layout: a Yes button plus text beside an image, whatever `_type`
 * holds. Its own Awake registers it as PopupMessage.instance.
 */
using UnityEngine;

public class PopupNetworkRetryMessage : PopupMessage
{
    public PopupNetworkRetryMessage()
	{
	}

	void Awake()
	{
		PopupMessage.instance = this;
	}
	
	/// <summary>
	/// Unlike PopupMessage.Start, this does not destroy `_btnPrice`, does not apply showBtnClose,
	/// and always loads the image.
	/// </summary>
	void Start()
	{
		_btnYes.gameObject.SetActive(true);

		_text.transform.localPosition = new Vector3(73, 9.5f, -10);
		_text.width = 350;
		_text.height = 200;
		_imgInfo.mainTexture = Resources.Load(_imageDir + _imgName) as Texture;
		_imgInfo.MakePixelPerfect();
		_imgInfo.cachedTransform.localScale *= _imageScale;
		
		_textTitle.text = _title;
		_textTitle.MakePixelPerfect();
		_text.text = _message;

		if (this._firstDepth)
		{
			transform.localPosition = new Vector3(0, 0, -600);
			
			PopupBaseStart(true);
		}
		else
		{
			PopupBaseStart(false);
		}
      }
}
