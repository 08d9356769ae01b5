/*
 * Shared base for notice popups. PopupBaseStart adds the popup to a static depth count, places it
 * in front of earlier popups, scales the window in with iTween, fades in the clipping backdrop and
 * plays an opening sound. PopupBaseDestroy fades the backdrop out and shrinks the window, then
 * removes the window through TopUIManager once the fade ends. The TweenColor on _clipping links
 * the two: its finish callback is set by name, first to ActionLoad and later to ActionDestroy.
 * PopupBaseStart must run before PopupBaseDestroy, which reuses the tween it cached.
 */
using System.Collections;

using UnityEngine;

public abstract class PopupBaseNotice : MonoBehaviour
{
    /// <summary>
    /// Number of popups opened through PopupBaseStart and not yet destroyed; every subclass shares
    /// it to stack their depths.
    /// </summary>
    public static int sDepthCount = 0;

    public UITexture _clipping = null;
    public GameObject _window = null; //win

    [System.NonSerialized]
    public bool _audioEvent = false;

	private TweenColor twColorClipping;

    /// <summary>
    /// Set on the first PopupBaseDestroy so later calls return early and sDepthCount is decremented
    /// only once per popup.
    /// </summary>
    private bool callPopupBaseDestroy = false;

    public void Awake()
    {
    } 

    public void PopupBaseStart( bool skipAutoPos = false ) //팝업이 떠있을 동안 팝업의 항목을 조정하더라도 팝업이 위치 고정될수 있도록 옵션 추가함
    {
        sDepthCount++;

        if (!skipAutoPos)
            transform.localPosition = new Vector3(0, 0, -10 + -100 * sDepthCount); // 팝업들 여러개일때 제일로드한 팝업이 제일 위쪽에 있도록함

        Hashtable param = new Hashtable();

        param.Add("time", 0.4f);
        param.Add("delay", 0.01f);
        param.Add("islocal", true);
        param.Add("easetype", iTween.EaseType.easeOutBack);

        iTween.ScaleTo(_window, param);

		// Requires a TweenColor on _clipping; the reference is kept because PopupBaseDestroy
		// reuses it for the fade-out.
		twColorClipping = _clipping.GetComponent<TweenColor>();
		twColorClipping.eventReceiver = this.gameObject;
		// Named callback sent to this game object when the fade-in finishes, so ActionLoad runs at
		// that point.
		twColorClipping.callWhenFinished = "ActionLoad";
		twColorClipping.ResetToBeginning();
		twColorClipping.Play(true);

        Invoke("AudioPlay", 0.05f);

        // Places the backdrop collider at z 10 while open; PopupBaseDestroy and AllButtonFreeze
        // move it to z -100.
        _clipping.GetComponent<BoxCollider>().center = new Vector3(0, 0, 10);
    }

    private void AudioPlay()
    {
        // Set _audioEvent before PopupBaseStart, since the sound is chosen when it plays 0.05 s
        // later.
        if (_audioEvent == true)
        {
            Global.AudioPlay(Global.instance._audioGetCherry);//체리 소리에 맞게 플레이
        }
        else
        {
            Global.AudioPlay(Global.instance._audioPopup);
        }

    }

    public void PopupBaseDestroy(bool in_AllPopDestroy = false)
    {
        if(this.callPopupBaseDestroy)
        {
            return;
        }

        sDepthCount--;

        this.callPopupBaseDestroy = true;

        // With in_AllPopDestroy the fade is skipped and TopUIManager hides every window at once;
        // the depth count is still reduced.
        if(in_AllPopDestroy == true)
        {
            TopUIManager.instance.HideAll();
        }
        else
        {
            // Fades from the current colour to clear over 0.2 s and then calls ActionDestroy; the
            // shrink below reuses that duration so both end together.
            this.twColorClipping.from = this.twColorClipping.to;
            this.twColorClipping.to = Color.clear;
            this.twColorClipping.duration = 0.2f;
            this.twColorClipping.ResetToBeginning();

            this.twColorClipping.callWhenFinished = "ActionDestroy";
            this.twColorClipping.Play(true);

            Hashtable param = new Hashtable();
            param.Add("time", this.twColorClipping.duration);
            param.Add("islocal", true);
            param.Add("easetype", iTween.EaseType.easeInBack);

            iTween.ScaleTo(_window, param);

            _clipping.GetComponent<BoxCollider>().center = new Vector3(0, 0, -100);
        }
    }

    //Button 작동 봉인
    public void AllButtonFreeze()
    {
        _clipping.GetComponent<BoxCollider>().center = new Vector3(0, 0, -100);
    }

    public void ActionDestroy()
    {
        TopUIManager.instance.DestoryWindow(gameObject, false);
    }
}
