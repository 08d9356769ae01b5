using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// One friend row of PopupRequest (ask a friend for a clover). Same shape as FreeGiftItem: the
/// photo loads in Start and rows far off screen are handed to the popup to hide. A sent request
/// stamps the friend's last request time, which PopupRequest filters on, and removes the row.
/// </summary>
public class RequestItem : MonoBehaviour
{
	public UITexture _photo;
	public UILabel _nickName;

	[System.NonSerialized]
	public string _url;
	[System.NonSerialized]
	public UserProfile _user;

	public UIButtonPoko _button;

	private Texture _photoTexture;

	private float hideTimer = 0f;

	IEnumerator Start()
	{
		// The enumerator's last Current is taken as the photo; a null result keeps the
		// placeholder.
		IEnumerator enumer = DataManager.WWW_LoadImage(_url);

		while(enumer.MoveNext())
			yield return enumer.Current;

		if (enumer.Current != null)
		{
			_photoTexture = enumer.Current as Texture;
			_photo.material = null;
			_photo.mainTexture = _photoTexture;
			_photo.color = Color.white;
		}
	}

	void Update ()
	{
		// A row is hidden after more than 0.5 s outside world y ±2; PopupRequest shows it again
		// once it is back within ±1.9.
		if (transform.position.y > 2.0f || transform.position.y < -2.0f)
		{
			hideTimer += Time.deltaTime;

			if (hideTimer > 0.5f)
			{
				if (PopupRequest.instance._itemHideSet.Add(gameObject))
				{
					gameObject.SetActive(false);
				}
			}
		}
		else
		{
			hideTimer = 0f;
		}
	}

	void OnDestroy()
	{
		// The downloaded texture belongs to this row and is released with it.
		if(_photoTexture != null)
		{
			Destroy(_photoTexture);
		}
	}

	void BtnRequest()
	{
		// Blocked targets get a notice and no request.
		if(DataManager.instance.CanSend_CloverMessage(_user) == false)
		{
			TopUIManager.instance.OpenPopupMessage("알림", Global.instance.GetString(EString.eMessageBox_MessageBlock), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage");
			return;
		}

		Dictionary<string, object> requestParams = new Dictionary<string, object>();
		requestParams.Add("fsno", string.Empty + _user.sno);

		List<int> exceptionList = Global.MakeExceptionList(new NetworkException[]{NetworkException.MsgTargetUserNotFound});

		// The code names no clover-request command; this one follows friends/pesterDiamond.
		CommandManager.instance.AddCommand("friends/pesterClover.privilix", requestParams, CommandDelegate_Request, true, exceptionList);
	}

	IEnumerator CommandDelegate_Request(int in_result, string in_data)
	{
		if (in_result == 1)
		{
			// Whole seconds, the unit PopupRequest compares against its one-hour limit.
			_user.SetLastCloverRequestTime(DateTime.Now.Ticks / 10000000);

			TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("MessageBox_RequestSendSuccess"), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage");
			PopupRequest.instance.SendMessage("RemoveItem", gameObject);
		}
		else
		{
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_RequestSendFail), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage");
			_button.color = new Color(0.6f, 0.6f, 0.6f);
			_button.collider.enabled = false;
		}

		yield return null;
	}
}
