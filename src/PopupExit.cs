/*
 * Confirms leaving the app: OK calls Application.Quit, and close plays the opening animation in
 * reverse before destroying the popup. Start marks the popup shown, turns off NGUI camera
 * notifications and keeps the object across scene loads; OnDestroy restores the flag and
 * notifications.
 */
using UnityEngine;
using System.Collections;

public class PopupExit : MonoBehaviour 
{
	public static bool _show = false;

	public UITexture _clipping;
	public GameObject _window;
	
	TweenColor twColorClipping;

	public GameObject colliderDefault;
	public GameObject colliderMenu;

	public UILabel _exitDescriptionLabel;
	
	void Start()
	{
		// The popup survives scene loads; BtnClose removes it through ActionDestroy.
		DontDestroyOnLoad(gameObject);
		UICamera.mNotifying = false;
		_show = true;
		colliderMenu.layer = LayerMask.NameToLayer( "Menu");
		colliderDefault.layer = LayerMask.NameToLayer( "Default");
		transform.position = Vector3.back * 2f;
		_window.transform.localPosition = new Vector3(0f, - 900f, 0f);
		
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.4f);
		ht.Add("position",Vector3.zero);
		ht.Add("delay", 0.01f);
		ht.Add("islocal", true);
		ht.Add("easetype", iTween.EaseType.easeOutBack);
		iTween.MoveTo(_window, ht);
		
		twColorClipping = _clipping.GetComponent<TweenColor>();
		twColorClipping.eventReceiver = gameObject;
		twColorClipping.callWhenFinished = "ActionLoad";
		twColorClipping.duration = 0.4f;
		
		colliderMenu.layer = LayerMask.NameToLayer( "Menu");
		colliderDefault.layer = LayerMask.NameToLayer( "Default");
		transform.position = Vector3.back * 2f;

		_exitDescriptionLabel.text = LanguagePack.GetString( "PopupExitDescription" );

		Invoke("AudioPlay", 0.05f);
	}
	
	void OnDestroy()
	{
		UICamera.mNotifying = true;
		_show = false;
	}
	
	void AudioPlay()
	{
		if(Global.instance != null)
		{
			Global.AudioPlay(Global.instance._audioPopup);
		}
	}
	
	void BtnClose()
	{
		// Fades the clipping from its current target color to clear while the window sinks 900
		// units over the same 0.4 seconds; the finish callback is switched to ActionDestroy, so
		// the object goes when the fade ends.
		twColorClipping.from = twColorClipping.to;
		twColorClipping.to = Color.clear;
		twColorClipping.duration = 0.4f;
		twColorClipping.ResetToBeginning();
		twColorClipping.Play(true);
		twColorClipping.callWhenFinished = "ActionDestroy";
		
		Hashtable ht = new Hashtable();
		ht.Add("time", twColorClipping.duration);
		ht.Add("position",Vector3.down * 900f);
		ht.Add("islocal", true);
		ht.Add("easetype", iTween.EaseType.easeInBack);
		iTween.MoveTo(_window, ht);
	}
	
	public void ActionDestroy()
	{
		Destroy(gameObject);
	}

	void BtnLunch()
	{
	}

	void BtnOk()
	{
		Application.Quit();
	}
	void BtnMore()
	{
	}
}
