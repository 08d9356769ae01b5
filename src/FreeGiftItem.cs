/*
 * A friend row in the free-gift list that downloads the friend's photo and hides itself once
 * scrolled out of view. Its button asks the user to confirm a gift request through a popup, and
 * the confirmation sends the request to the server. A successful reply stores a one-day cooldown
 * for that friend and greys out the button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FreeGiftItem : MonoBehaviour
{
	public UITexture _photo;
	public UILabel _nickName;
	
	[System.NonSerialized]
	public string _url;
	[System.NonSerialized]
	public UserProfile _user;
	
	public UIButtonPoko _button;
	
	private Texture _photoTexture;
	public UILabelShadowOutline _btnBackground;
	
	private float hideTimer = 0f;
	private PopupMessage _popup;

	void Awake()
	{
	}
	
	/// <summary>
	/// The loader is stepped by hand and each value it yields is passed on. Its last Current is
	/// then treated as the texture, and a null value leaves the photo unchanged.
	/// </summary>
	IEnumerator Start()
	{
		IEnumerator enumer = DataManager.WWW_LoadImage(_url);

		while(enumer.MoveNext())
			yield return enumer.Current;
		
		if (enumer.Current != null)
		{
			_photoTexture = enumer.Current as Texture;
			// Clearing the material lets the downloaded texture take effect, and white colour
			// shows it untinted.
			_photo.material = null;
			_photo.mainTexture = _photoTexture;
			_photo.color = Color.white;
		}
	}
	
	/// <summary>
	/// The row hides after staying more than 2 world units above or below the origin for over half
	/// a second. The timer resets whenever the row comes back into range. Because the set's Add
	/// returns false for an entry it already holds, SetActive(false) runs only on the first
	/// registration.
	/// </summary>
	void Update ()
	{
		if (transform.position.y > 2.0f)
		{
			hideTimer += Time.deltaTime;
			
			if (hideTimer > 0.5f)
			{
				if (PopupFreeDia.instance._itemHideSet.Add(gameObject))
				{
					gameObject.SetActive(false);
				}
			}
		}
		else if (transform.position.y < -2.0f)
		{
			hideTimer += Time.deltaTime;
			
			if (hideTimer > 0.5f)
			{
				if (PopupFreeDia.instance._itemHideSet.Add(gameObject))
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
	
	/// <summary>
	/// The downloaded texture belongs to this row, so it is destroyed along with the row.
	/// </summary>
	void OnDestroy()
	{
		if(_photoTexture != null)
		{
			Destroy(_photoTexture);	
		}
	}
	
	/// <summary>
	/// The gift is refused with a notice when sending to this user is not allowed. Otherwise "[0]"
	/// in the message is replaced by the nickname, or by "unknown" when there is no user.
	/// </summary>
	void BtnSendGift()
	{
		string nickName = "unknown";
		
		if (_user != null)
			nickName = _user.nickName;

		if(DataManager.instance.CanSend_CloverMessage(_user) == false)
		{
			TopUIManager.instance.OpenPopupMessage("알림", Global.instance.GetString(EString.eMessageBox_MessageBlock), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage");	
			return;	
		}
			
		string message = Global.instance.GetString(EString.eGemRequest);
			
		message = message.Replace("[0]", nickName);
		
		_popup = TopUIManager.instance.OpenPopupMessage("INFO", message, BoxType.eImageText_OK, "RabbitDia", false, "Prefab/PopupMessage");
		// The popup stays open after Yes and calls PopupRequestClover on this object, and
		// CommandDelegate_Request closes it with ActionEnd.
		_popup._autoYesDestroy = false;
		_popup.receiveObj = gameObject;
		_popup.functionYes = "PopupRequestClover";
	}

	void PopupRequestClover()
	{
		Dictionary<string, object> requestParams = new Dictionary<string, object>();
		requestParams.Add("fsno", string.Empty + _user.sno);
			
		// Target-user-not-found is listed as an exception here, and CommandDelegate_Request
		// handles it with its own message.
		List<int> exceptionList = Global.MakeExceptionList(new NetworkException[]{NetworkException.MsgTargetUserNotFound});

		CommandManager.instance.AddCommand("friends/pesterDiamond.privilix", requestParams, CommandDelegate_Request, true, exceptionList);	
	}
	
	IEnumerator CommandDelegate_Request(int in_result, string in_data)
	{
		_popup.ActionEnd();
		
		if (in_result == 1)
		{
			// The key holds the time of the request plus 86400 seconds, which is one day.
			PlayerPrefs.SetInt("RequestGem_" + _user.sno, Global.GetTime() + 86400);
			_button.color = new Color(0.6f, 0.6f, 0.6f);
			_button.collider.enabled = false;
		}
		else if(in_result == 0)
		{
			ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
			
			if (errMsg.code == (int)NetworkException.MsgTargetUserNotFound)
			{
				TopUIManager.instance.OpenPopupMessage("INFO", errMsg.message, BoxType.eImageText_OK, "ERROR", false, "Prefab/PopupMessage");
			}			
		}

		yield return null;
	}
}
