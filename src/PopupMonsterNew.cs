/*
 * Announces the boss at `_index` with its picture, name and description, then shows `_textureNew`
 * with a sound after 1.5 seconds. BtnShare captures a screenshot and shares it to SINA through
 * PlatformManager. PopupSendYes disables the share button and opens a brag pop-up with a
 * screenshot. OnPost restores the buttons when a post finishes, and resuming the app while sharing
 * is disabled counts as a failed post. Closing clears PopupResult's `_waitNewBossPopup`.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PopupMonsterNew : PopupBase
{
	public UILabel 		_description;
	public UITexture 	_texture;
	public UITexture 	_textureNew;
	[System.NonSerialized]
	public int 			_index;
	public AudioClip 	_audioNew;
	public UILabelShadowOutline _title;
	public UILabel 		_name;
	public UITexture	_textureBg;
	
	Texture 			_bg1;
	Texture 			_bg2;
	
	public UISprite 	_btnShare;
    public UIButtonPoko _buttonShare;
    public UIButtonPoko _buttonClose;

	void Awake()
	{
		
	}
	
	IEnumerator Start()
	{
		_bg1 = (Texture)Resources.Load("Texture/Public/MonsterBg");
		_bg2 = (Texture)Resources.Load("Texture/Public/bossNew");
		
		
		PopupBaseStart(false);
		
		_title.text = LanguagePack.GetString("PopupMonsterNew_Title");
		
		// Plays this object's AudioSource only when sound effects are on. `_audioNew` is played
		// later through Global.AudioPlay.
		if( Global.instance._soundEffect)
		{
			audio.Play();
		}
		
		// D3 zero-pads the one-based index, so `_index` 0 loads Texture/Boss/001, matching
		// PopupMonsterList.
		string indexString = string.Format("{0:D3}", (_index + 1));
		
		_description.text = Global.instance.GetString(EString.eMessageBox_NewMonster);
		_texture.mainTexture = Resources.Load("Texture/Boss/"+indexString) as Texture;
		
		_name.text = Global.instance.GetString((EString)((int)EString.eBossName00 + _index)); 	
		
	// `_textureNew` is hidden one frame in and shown again 1.5 seconds later, together with
	// `_audioNew`.
	yield return null;		
		_textureNew.gameObject.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		Global.AudioPlay(_audioNew);
		_textureNew.gameObject.SetActive(true);
	}
	
	void BtnShare()
	{
        string bragMessage = LanguagePack.GetString("PopupMonsterNew_BragMessage");

        string name = "screenShot.png";
        StartCoroutine(ShareScreenshot(bragMessage, name));
	}
	
	// The screenshot is written at the end of the frame, so sharing waits one frame.
	private IEnumerator ShareScreenshot(string msg, string file)
	{
        Application.CaptureScreenshot(file);
        yield return null;
        PlatformManager.Instance.ShareSNS(Platform.SINA, msg, file);
	}
	
	void PopupSendYes()
	{
        _buttonShare.collider.enabled = false;
        _buttonShare.color = new Color(0.7f, 0.7f, 0.7f);

        string bragMessage = LanguagePack.GetString("PopupMonsterNew_BragMessage");

        StartCoroutine(ShowPopupBrag(bragMessage));
	}

    /// <summary>
    /// On resume, a share button that is still disabled is treated as a failed post. This
    /// re-enables sharing when no result has come back.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
        else
        {
            if (!_buttonShare.collider.enabled)
            {
                OnPost(false);
            }
        }
    }

    /// <summary>
    /// Passing true keeps share disabled, and false re-enables it. Close is always re-enabled, and
    /// the loading indicator is hidden in both cases.
    /// </summary>
    public void OnPost(bool result)
    {
        if (result)
        {
            _buttonShare.collider.enabled = false;
            _buttonShare.color = new Color(0.7f, 0.7f, 0.7f);
        }
        else
        {
            _buttonShare.collider.enabled = true;
            _buttonShare.color = new Color(1f, 1f, 1f);
        }
        
        _buttonClose.collider.enabled = true;
        _buttonClose.color = new Color(1f, 1f, 1f);
        DataManager.instance.HideLoading();
    }
	
	/// <summary>
	/// PopupResult.instance must exist here, since it is used without a check.
	/// </summary>
	void BtnClose()
	{
		PopupResult.instance._waitNewBossPopup = false;
	    PopupBaseDestroy(false);
	}
	
	void OnDestroy()
	{
		Resources.UnloadAsset(_bg1);
		Resources.UnloadAsset(_bg2);
	}

    /// <summary>
    /// The screenshot is written at the end of the frame, so the brag pop-up opens a frame later.
    /// </summary>
    IEnumerator ShowPopupBrag(string msg)
    {
        Application.CaptureScreenshot("screenShot.png");
        yield return null;
        TopUIManager.instance.OpenPopupBrag(msg, "screenShot.png");
    }
}
