/*
 * Shows a help popup with a texture loaded from the Resources path _imageData and localized text
 * from _textData. Both fields are non-serialized, so the opener sets them before Start. On destroy
 * it unloads the texture and may resume gameplay.
 */
using UnityEngine;

public class PopupHelp : PopupBase
{
	public UITexture _sprite;
	public UILabel _text;
	public UILabel _title;
	public UILabel _closeText;
	
	[System.NonSerialized]
	public string _imageData = string.Empty;
	[System.NonSerialized]
	public EString _textData;

	private Texture _textureInfo;
	
	public static PopupHelp instance = null;
	
	private void Awake()
	{
		instance = this;

		_title.text = LanguagePack.GetString("HelpTitle");

		_closeText.text = LanguagePack.GetString("Close");
		_closeText.MakePixelPerfect();

		if(_text != null)
		{
			_text.MakePixelPerfect();
		}

		// Base setup runs after the labels are localized and sized.
		base.Awake();
	}
	
	private void Start()
	{
		_textureInfo = Resources.Load(_imageData) as Texture;
		_sprite.mainTexture = _textureInfo;
		
		// When a title label exists, the image is forced to a fixed 564 by 431 size.
		if(_title != null)
		{
			_sprite.width = 564;
			_sprite.height = 431;
		}


		if(_text != null)
		{
			_text.text = Global.instance.GetString(_textData);
		}
		PopupBaseStart();
	}
	
	private void BtnFaceBookQuanelio()
	{
		Application.OpenURL("http://www.facebook.com/quanelio");
	}
	
	private void BtnClose()
	{
		PopupBaseDestroy();
	}
	
	private void OnDestroy()
	{
		instance = null;
		// Frees the texture that Start loaded from Resources.
		Resources.UnloadAsset(_textureInfo);
		
		// Resumes play unless the game has ended. Play stays stopped and overlays stay visible
		// while a pause popup remains open.
		if(GameManager.instance != null && GameManager.instance._state != GameState.eEnd)
		{
			if(PopupPause._instance == null)
			{
				GameManager.instance.GamePlay();
				TopUIManager.instance.HideAll();
			}
		}
	}
}
