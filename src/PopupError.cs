/*
 * Shows a modal error message with its code; OK restarts the command manager and then runs an
 * optional callback. _show stays true while the popup exists. Start slides the window up from y
 * -900 with a back ease over 0.4 seconds and plays the popup sound shortly after.
 */
using UnityEngine;
using System.Collections;

public class PopupError : MonoBehaviour 
{
	public static bool _show = false;

	public System.Action OnClickOK;

	public UITexture _clipping;
	public GameObject _window;
	
	public UILabel _text;
	public UISprite _btnText;
	public UILabel _title;
	
	TweenColor twColorClipping;

	[System.NonSerialized] public string errMsg = string.Empty;
	[System.NonSerialized] public ErrorCode errCode = ErrorCode.UNDEFINED;

	public GameObject colliderDefault;
	public GameObject colliderMenu;
	void Awake()
	{
		_show = true;
	}
	
	void Start()
	{
		colliderMenu.layer = LayerMask.NameToLayer( "Menu");
		colliderDefault.layer = LayerMask.NameToLayer( "Default");
		transform.position = Vector3.back * 2f;
		// Message and numeric code are joined, so errMsg "Failed" with code 3 reads "Failed(Error
		// Code: 3)".
		_text.text = errMsg + "(Error Code: " + (int)errCode + ")";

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
		
		Invoke("AudioPlay", 0.05f);
		
		colliderMenu.layer = LayerMask.NameToLayer( "Menu");
		colliderDefault.layer = LayerMask.NameToLayer( "Default");
		transform.position = Vector3.back * 2f;
	}
	
	void OnDestroy()
	{
		_show = false;
	}
	
	void AudioPlay()
	{
		if(Global.instance != null)
		{
			Global.AudioPlay(Global.instance._audioPopup);
		}
	}
	
	void BtnOk()
	{
		// The flag and reboot run before OnClickOK, so the callback sees the restarted command
		// manager.
		ViewLoad.IsWaitingStartButton = true;
		
		CommandManager.ReBoot();
		
		if (OnClickOK != null) {
			OnClickOK();
		}
	}
}
