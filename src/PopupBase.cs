/*
 * Shared open and close animation for popups. PopupBaseStart scales the window in and fades the
 * clipping backdrop; when the fade ends it sends ActionLoad, so subclasses build their content
 * afterwards. PopupBaseDestroy reverses this and hands the object to TopUIManager through
 * ActionDestroy.
 */
using UnityEngine;
using System.Collections;



public abstract class PopupBase : MonoBehaviour
{

	public UITexture _clipping;
	public GameObject _window;
	
	[System.NonSerialized]
	public bool _audioEvent = false;

	private TweenColor twColorClipping;
	private bool callPopupBaseDestroy;
	
	/// <summary>
	/// Counts PopupBaseStart calls to stack depth: the third popup gets z = -10 - 300 = -310.
	/// </summary>
	public static int sDepthCount = 0;
	
	public void Awake()
	{
	}
	
	public void PopupBaseStart(bool skipAutoPos = false){
		// 팝업이 출력될 때 호출되는 함수

		// 새로 생성될때 마다 깊이 변경
		sDepthCount++;
		
		if( !skipAutoPos) transform.localPosition = new Vector3(0f,0f,-10f+ (-100f) * sDepthCount);

		_window.transform.localScale = new Vector3(0.7f,0.7f,0.7f);


		Hashtable ht = new Hashtable();
		ht.Add("time", 0.4f);
		ht.Add("scale", new Vector3(1f,1f,1f));
		ht.Add("delay",0.01f);
		ht.Add("islocal",true);
		ht.Add("easetype",iTween.EaseType.easeOutBack);
		iTween.ScaleTo(_window,ht);


		twColorClipping = this._clipping.GetComponent<TweenColor>();
		twColorClipping.eventReceiver = gameObject;
		twColorClipping.callWhenFinished = "ActionLoad";
		twColorClipping.ResetToBeginning();
		twColorClipping.Play(true);
		
		
		Invoke("AudioPlay",0.05f);


		_clipping.GetComponent<BoxCollider>().center = new Vector3(0f,0f,10);
	}





	void AudioPlay()
	{
		if (_audioEvent)
		{
			Global.AudioPlay(Global.instance._audioGetCherry);
		}
		else
		{
			Global.AudioPlay(Global.instance._audioPopup);
		}
	}



	public void PopupBaseDestroy(bool in_AllPopDestroy = false)
	{
		// Any close call after the first does nothing.
		if (callPopupBaseDestroy) return; 
		callPopupBaseDestroy = true;
		
		if (in_AllPopDestroy)
		{
			TopUIManager.instance.HideAll();

			return;
		}

		// Fades from the opening tween's end colour to clear in 0.2 s while the window shrinks
		// over the same time.
		twColorClipping.from = twColorClipping.to;
		twColorClipping.to = Color.clear;
		twColorClipping.duration = 0.2f;
		twColorClipping.ResetToBeginning();
		twColorClipping.callWhenFinished = "ActionDestroy";
		twColorClipping.Play(true);


		Hashtable ht = new Hashtable();
		ht.Add("time", twColorClipping.duration);
		ht.Add("scale", new Vector3(0.7f,0.7f,0.7f));
		ht.Add("islocal",true);
		ht.Add("easetype",iTween.EaseType.easeInBack);
		iTween.ScaleTo(_window,ht);


		_clipping.GetComponent<BoxCollider>().center = new Vector3(0f,0f,-100f);

	}

	public void AllButtonFreeze()
	{
		_clipping.GetComponent<BoxCollider>().center = new Vector3(0f,0f,-100f);
	}


	public void ActionDestroy()
	{	
		TopUIManager.instance.DestoryWindow(this.gameObject, false);
	}
}
