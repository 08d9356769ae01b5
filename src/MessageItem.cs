/*
 * Shows one entry of the gift and message list that PopupGift keeps, and handles accepting it.
 * Start sets the entry's photo. BtnAccept reads the reward type and message type from _data and
 * then does one of two things: it queues a server command on CommandManager, or it opens a
 * confirmation popup whose buttons call back into this object by method name. The popup is kept in
 * _popup so that the Popup* handlers and the CommandDelegate_* coroutines can close it with
 * ActionEnd. On success the delegates update Global balances, decrement Global._messagCount and
 * call PopupGift.instance.RemoveItem(this). _data must be set before Start runs or the button is
 * pressed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Pokopang;


public class MessageItem : MonoBehaviour
{
	public UITexture		_imgPhoto;
	
	public UILabel			_nickName;
	
	public UISprite			_btnSprite;
	public UILabel			_btnNameText;
	
	/// <summary>
	/// Sender profile. In Start, a user message with a null profile keeps whatever photo the
	/// texture already had. It is also passed to CanSend_CloverMessage in PopupSendYes.
	/// </summary>
	[NonSerialized]public UserProfile	_user;
	/// <summary>
	/// BtnAccept compares this with 3600. A clover gift with a value at most 3600 gets the
	/// send-back popup; a higher value is claimed from the server directly.
	/// </summary>
	[NonSerialized]public int			_time;
	
	/// <summary>
	/// Holds only the downloaded photo, so that OnDestroy can free it. The bundled fallback texture
	/// is never stored here.
	/// </summary>
	Texture 			_photoTexture;
	
	/// <summary>
	/// The message behind this entry. Its id is sent as jewelBoxId, giftId or cloverId; fsno
	/// addresses the friend when a clover is sent back; value fills the "[0]" placeholders;
	/// reward.type, reward.msgType and reward.extra drive every branch.
	/// </summary>
	[NonSerialized]public Protocol_Message _data;

	public UISprite		_btnState;
	
	/// <summary>
	/// True for gem gifts (GIFT_DIAMOND, GIFT_DIAMOND_FP), diamond requests and clover gifts
	/// (GIFT_CLOVER, GIFT_CLOVER_FP). Start uses it to decide whether a friend's photo is shown.
	/// </summary>
	bool IsFromUser(MessageItemType itemType, DetailMessageType messageType)
	{
		return (itemType.Equals(MessageItemType.Gem) && (messageType.Equals(DetailMessageType.GIFT_DIAMOND) || messageType.Equals(DetailMessageType.GIFT_DIAMOND_FP)) || messageType.Equals(DetailMessageType.REQ_DIAMOND))
			|| (itemType.Equals(MessageItemType.Clover) && (messageType.Equals(DetailMessageType.GIFT_CLOVER) || messageType.Equals(DetailMessageType.GIFT_CLOVER_FP)));
	}

	/// <summary>
	/// A clover request is a friend asking for a clover. BtnAccept, PopupSendYes and PopupSendNo
	/// route it to the accept or reject request commands instead of to recvClover.
	/// </summary>
	bool IsCloverRequest(MessageItemType itemType, DetailMessageType messageType)
	{
		return (itemType.Equals(MessageItemType.Clover) && messageType.Equals(DetailMessageType.REQ_CLOVER));
	}
	
	IEnumerator Start()
	{
		// Both codes arrive as plain ints and are cast to the enums; a code with no matching
		// member simply matches none of the checks below.
		MessageItemType itemType = (MessageItemType)_data.reward.type;
		DetailMessageType messageType = (DetailMessageType)_data.reward.msgType;
		
		bool fromUser = true;
		if (IsFromUser(itemType, messageType) || IsCloverRequest(itemType, messageType))
		{
			fromUser = true;
		}
		else
		{
			fromUser = false;
		}
			
		if (fromUser == true)
		{
			if (_user != null)
			{
				// The loader is stepped by hand, and each of its Current values is yielded, so
				// Unity waits on them. After the loop, Current holds the final result, which is
				// null when nothing was loaded.
				IEnumerator e = DataManager.WWW_LoadImage(_user._photoURL);
				
				while(e.MoveNext()) yield return e.Current;
				
				if(e.Current!=null)
				{
					_photoTexture = e.Current as Texture;
					
					// Clearing the material makes the UITexture draw mainTexture. The white tint
					// shows the photo with its own colours.
					_imgPhoto.material   = null;
					_imgPhoto.mainTexture= (Texture2D)_photoTexture;
					_imgPhoto.color      = Color.white;
				}
			}
		}
		else
		{
			_imgPhoto.material = null;
			// System messages and gifts not sent by a user get the bundled rabbit picture. It is
			// not kept in _photoTexture, so OnDestroy leaves it alone.
			_imgPhoto.mainTexture= (Texture2D)Resources.Load("Texture/rabbitPhoto");
			_imgPhoto.color      = Color.white;
		}
	}
	
	/// <summary>
	/// Destroys the downloaded photo with the entry so that each created item does not leave a
	/// texture behind.
	/// </summary>
	void OnDestroy()
	{
		if(_photoTexture!=null)
		{
			Destroy(_photoTexture);
		}
	}

	/// <summary>
	/// Seconds this entry has stayed in a row outside the band from -2 to 2 in world y. It is reset
	/// to zero whenever the entry comes back inside.
	/// </summary>
	private float hideTimer;

	/// <summary>
	/// Confirmation popup opened by BtnAccept. The Popup* handlers and the delegates close it with
	/// ActionEnd.
	/// </summary>
	PopupMessage _popup;

	/// <summary>
	/// Hides entries that scrolled out of view. An entry must stay above y 2 or below y -2 for more
	/// than 0.5 seconds (at 60 fps, about 31 frames) before it is deactivated.
	/// </summary>
	void Update ()
	{
		if (transform.position.y > 2f)
		{
			hideTimer += Time.deltaTime;
			if (hideTimer > 0.5f)
			{
				// The entry is deactivated only when Add reports it as new to PopupGift's hide
				// set, so PopupGift can find it again.
				if (PopupGift.instance._itemHideSet.Add(gameObject))
				{
					gameObject.SetActive(false);
				}
			}
		}
		else if (transform.position.y < -2f)
		{
			hideTimer += Time.deltaTime;
			if (hideTimer > 0.5f)
			{
				if (PopupGift.instance._itemHideSet.Add(gameObject))
				{
					gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// A short pass outside the band does not hide the entry, because the count starts over
			// here.
			hideTimer = 0;
		}
	}

	#region CommandDelegate
	/// <summary>
	/// Result for recvJewel. On 1 it shows the gem amount, stores the new gem balance and removes
	/// the entry.
	/// </summary>
	IEnumerator CommandDelegate_GiftGem(int in_result, string in_data)
	{
		if (in_result == 1)
		{
			string message = Global.instance.GetString(EString.eMessageGiftGet_Gem);
			message = message.Replace("[0]", _data.value.ToString());
			
			TopUIManager.instance.OpenPopupMessage("INFO",message,BoxType.eImageText_OK,"Happy2",false);
			
			PokopangProtocols.RecvJewelResponse data = PokopangJsonWrapper.Deserialize<PokopangProtocols.RecvJewelResponse>(in_data);
			
			Global._gemCount = data.balance.jewel;
			Global._messagCount--;
			PopupGift.instance.RemoveItem(this);
		}
		else if ( in_result == 0 )
		{
			ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
			
			// Code 34 also removes the entry and shows the server's text; any other error code
			// leaves the entry in the list.
			if ( errMsg.code == 34 )
			{
				Global._messagCount--;
				PopupGift.instance.RemoveItem(this);
				TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message,BoxType.eImageText_OK,"ERROR",false);
			}
		}
		// The single yield only makes these handlers coroutines, which AddCommand accepts as
		// callbacks.
		yield return null;
	}
	
	/// <summary>
	/// Cafe gifts show nothing on success; the entry is just counted down and removed.
	/// </summary>
	IEnumerator CommandDelegate_Cafe(int in_result, string in_data)
	{
		if (in_result == 1)
		{
			Global._messagCount--;
			PopupGift.instance.RemoveItem(this);			
		}
		else if ( in_result == 0)
		{
			ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
			
			if ( errMsg.code == 34 )
			{
				Global._messagCount--;
				PopupGift.instance.RemoveItem(this);
				TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message,BoxType.eImageText_OK,"ERROR",false);
			}
		}
		yield return null;
	}
	
	IEnumerator CommandDelegate_AnimalGift(int in_result, string in_data)
	{
		if (in_result == 1)
		{
			// The response is stored in PopupAniSumm before the summon window is opened. There is
			// no error branch, so a failure leaves the entry in place.
			PopupAniSumm._messageReceive = PokopangJsonWrapper.Deserialize<Protocol_GetAnimal>(in_data);
			
			TopUIManager.instance.OpenAniSummWindow();
			
			Global._messagCount--;
			PopupGift.instance.RemoveItem(this);			
		}
		yield return null;
	}
	
	/// <summary>
	/// Shared result for recvGift. It sets all balances from the response, picks a message by
	/// reward type, then counts down and removes the entry.
	/// </summary>
	IEnumerator CommandDelegate_Gift(int in_result, string in_data)
	{
		if (in_result == 1)
		{
			PokopangProtocols.RecvGiftResponse data = PokopangJsonWrapper.Deserialize<PokopangProtocols.RecvGiftResponse>(in_data);

			Global.SetBalance(data.balance);

			bool	showPopup = true;
			string	message = string.Empty;
			
			MessageItemType	itemType = (MessageItemType)_data.reward.type;
			DetailMessageType messageType = (DetailMessageType)_data.reward.msgType;
			
			if ( itemType.Equals(MessageItemType.Animal))
			{
				// Raises upgrade on the first animal whose _type equals reward.extra. If none
				// matches, only the message is shown.
				for (int i = 0; i < Global.instance._animalLevelData.Length; ++i)
				{
					if ((int)Global.instance._animalLevelData[i]._type == _data.reward.extra)
					{
						Global.instance._animalLevelData[i].upgrade++;
						break;
					}
				}
				
				// The name key is built from the code; for example, extra 5 looks up
				// "AnimalName_5". The name replaces "[0]" before value would.
				string animalName = LanguagePack.GetString("AnimalName_"+_data.reward.extra);
				message = LanguagePack.GetString("PopupGiftGotAnimal");
				message = message.Replace("[0]", animalName);
			}
			else if ( itemType.Equals(MessageItemType.Gem) && messageType.Equals(DetailMessageType.GIFT_DIAMOND_FP))
			{
				message = Global.instance.GetString(EString.eMessageGiftGet_FP);
			}
			else if ( itemType.Equals(MessageItemType.Gem) && messageType.Equals(DetailMessageType.REQ_DIAMOND))
			{
				// Gem requests were confirmed through the popup from BtnAccept. That popup is
				// closed here, and no second message is shown.
				showPopup = false;
				_popup.ActionEnd();
			}
			else if (itemType.Equals(MessageItemType.Gem) )
			{
				message = Global.instance.GetString(EString.eMessageGiftGet_Gem);
			}
			else if (itemType.Equals(MessageItemType.Cherry))
			{
				message = Global.instance.GetString(EString.eMessageGiftGet_Cherry);
			}
			else if (itemType.Equals(MessageItemType.FP))
			{
				message = Global.instance.GetString(EString.eMessageGiftGet_FP);
			}
			else if (itemType.Equals(MessageItemType.Clover))
			{
				message = Global.instance.GetString(EString.eMessageGiftGet_Clover);
			}
			else if (itemType.Equals(MessageItemType.Item))
			{
				message = Global.instance.GetString(EString.eMessageGiftGet_Item);
			}
			else if ( itemType.Equals(MessageItemType.BronzeAnimalTicket) || itemType.Equals(MessageItemType.SilverAnimalTicket) || itemType.Equals(MessageItemType.GoldAnimalTicket) || itemType.Equals(MessageItemType.PlatinumAnimalTicket) )
			{
				showPopup = false;
				_popup.ActionEnd();
			} 
			else if ( itemType.Equals(MessageItemType.GiftOfHavi))
			{
				message = LanguagePack.GetString("MessageItem_GiftOfHavi");
			}
			
			// value replaces "[0]"; for example, a value of 20 turns "[0]" into "20".
			if (showPopup == true)
			{
				message = message.Replace("[0]", _data.value.ToString());
				TopUIManager.instance.OpenPopupMessage("INFO",message,BoxType.eImageText_OK,"Happy2",false,"Prefab/PopupMessage",false);
			}
			
			Global._messagCount--;
			PopupGift.instance.RemoveItem(this);
		}
		else if (in_result == 0)
		{
			ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
			
			if ( errMsg.code == 34 )
			{
				MessageItemType	itemType = (MessageItemType)_data.reward.type;
				DetailMessageType messageType = (DetailMessageType)_data.reward.msgType;
								
				// On code 34, the same two kinds that opened a popup have it closed before the
				// entry is removed and the error is shown.
				if ( itemType.Equals(MessageItemType.Gem) && messageType.Equals(DetailMessageType.REQ_DIAMOND))
				{
					_popup.ActionEnd();
				}
				else if ( itemType.Equals(MessageItemType.BronzeAnimalTicket) || itemType.Equals(MessageItemType.SilverAnimalTicket) || itemType.Equals(MessageItemType.GoldAnimalTicket) || itemType.Equals(MessageItemType.PlatinumAnimalTicket) )
				{
					_popup.ActionEnd();
				} 
				
				Global._messagCount--;
				PopupGift.instance.RemoveItem(this);
				
				TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message,BoxType.eImageText_OK,"ERROR",false);
			}
		}
		yield return null;
	}

	#endregion // CommandDelegate
	/// <summary>
	/// Called by the entry's button. Branch order matters: the specific gem cases come first, then
	/// cafe, then animal tickets, then the general cases.
	/// </summary>
	void BtnAccept()
	{
		MessageItemType	itemType = (MessageItemType)_data.reward.type;
		DetailMessageType messageType = (DetailMessageType)_data.reward.msgType;
		
		// Gem gifts are claimed through recvJewel using the message id as jewelBoxId.
		// MsgTargetUserNotFound is passed to AddCommand through MakeExceptionList.
		if ( itemType.Equals(MessageItemType.Gem) && messageType.Equals(DetailMessageType.GIFT_DIAMOND) )
		{			
			Dictionary<string, object>	dic = new Dictionary<string, object>();
			
			dic.Add("jewelBoxId",_data.id.ToString());
			
			List<int>			exception = Global.MakeExceptionList(new NetworkException []{
				NetworkException.MsgTargetUserNotFound,
			});
			
			CommandManager.instance.AddCommand("message/recvJewel.privilix",dic,CommandDelegate_GiftGem,true,exception);
		}
		else if ( itemType.Equals(MessageItemType.Gem) && messageType.Equals(DetailMessageType.REQ_DIAMOND))
		{
			// A gem request opens an image popup with the requester's nickname, or "unknown" when
			// there is no profile.
			name = _user != null ? _user.nickName : "unknown";

			string message = Global.instance.GetString(EString.eGemRequestMessagePopup);
			message = message.Replace("[0]", name);
			
			_popup = TopUIManager.instance.OpenPopupMessage("INFO",message,BoxType.eImageText_OK,"RabbitDia",false);
			
			// Automatic destruction is turned off, so only ActionEnd in a callback closes the
			// popup.
			_popup._autoYesDestroy = false;
			_popup._autoNoDestroy  = false;
			
			// The popup calls these methods by name on this GameObject, so renaming
			// PopupGemGiftSendYes or PopupSendNoNew breaks the link.
			_popup.receiveObj      = gameObject;
			_popup.functionYes     = "PopupGemGiftSendYes";
			_popup.functionClose   = "PopupSendNoNew";
			
			_popup._okToYes 	   = true;
			
			// The yes button moves to x 130. A clone of it goes to x -130 and is wired to
			// PopupGemGiftSendNo, giving two side-by-side buttons.
			Vector3 pos = _popup._btnYes.transform.localPosition;
			pos.x = 130f;
			_popup._btnYes.transform.localPosition = pos;
			
			GameObject obj = (GameObject)GameObject.Instantiate(_popup._btnYes.gameObject);
			obj.transform.parent = _popup._btnYes.transform.parent;
			
			pos.x = -130f;
			obj.transform.localPosition = pos;
			
			obj.transform.localScale = Vector3.one;
			
			obj.GetComponent<UIButtonPoko>().target = gameObject;
			obj.GetComponent<UIButtonPoko>().functionName = "PopupGemGiftSendNo";
			obj.GetComponent<UIButtonPoko>().gameObject.SetActive(true);
			
			// The clone's label is found by searching its children for "Label (yes_e)".
			UILabel buttonText = GetChildUILabel(obj);
			
			_popup.buttonSptiteName = "giftTxt_j";
			buttonText.text  		= LanguagePack.GetString("Ignore");
			
		}
		else if ( itemType.Equals(MessageItemType.Cafe) )
		{
			// Cafe gifts use recvGift with their own result handler.
			Dictionary<string, object>	dic = new Dictionary<string, object>();
			
			dic.Add("giftId",_data.id.ToString());
			
			List<int>			exception = Global.MakeExceptionList(new NetworkException []{
				NetworkException.MsgTargetUserNotFound,
			});
			
			CommandManager.instance.AddCommand("message/recvGift.privilix",dic,CommandDelegate_Cafe,true,exception);
		}
		else if ( itemType.Equals(MessageItemType.BronzeAnimalTicket) || itemType.Equals(MessageItemType.SilverAnimalTicket) || itemType.Equals(MessageItemType.GoldAnimalTicket) || itemType.Equals(MessageItemType.PlatinumAnimalTicket) )
		{
			// Animal tickets are redeemed through recvAniByCoupon. No exception list is passed.
			Dictionary<string, object>	dic = new Dictionary<string, object>();
			
			dic.Add("giftId",_data.id.ToString());
			
			CommandManager.instance.AddCommand("message/recvAniByCoupon.privilix",dic,CommandDelegate_AnimalGift);
		}
		else
		{
			// Clover request: asks whether to grant the friend's request.
			if (IsCloverRequest(itemType, messageType) == true)
			{
				_popup = TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eMessageBox_GiftRequestSend),BoxType.eAllText_OK,string.Empty,false);
			}
			else if (itemType.Equals(MessageItemType.Clover) && (_time <= 3600) && IsFromUser(itemType, messageType) == true)
			{
				// A clover gift with _time at most 3600 offers to send a clover back. For example,
				// _time 1200 lands here, while _time 4000 falls to the next branch and is claimed
				// directly.
				_popup = TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eMessageBox_GiftCloverFPSend),BoxType.eAllText_OK,string.Empty,false);
			}
			else if (itemType.Equals(MessageItemType.Gem) || itemType.Equals(MessageItemType.Cherry) || itemType.Equals(MessageItemType.FP) || itemType.Equals(MessageItemType.Clover) || itemType.Equals(MessageItemType.GiftOfHavi) || itemType.Equals(MessageItemType.Item) || itemType.Equals(MessageItemType.Animal))
			{
				// Plain gifts of the listed types are claimed at once through recvGift.
				Dictionary<string, object>	dic = new Dictionary<string, object>();
				
				dic.Add("giftId",_data.id.ToString());
				
				List<int>			exception = Global.MakeExceptionList(new NetworkException []{
					NetworkException.MsgTargetUserNotFound,
				});
				
				CommandManager.instance.AddCommand("message/recvGift.privilix",dic,CommandDelegate_Gift,true, exception);
				// The return skips the popup setup below, which only the popup branches need.
				return;
			}
			else
			{
				// Any other clover case uses the plain send-back prompt.
				_popup = TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eMessageBox_GiftCloverSend),BoxType.eAllText_OK,string.Empty,false);
			}
			
			// Shared setup for the three popup branches: the same name-based callbacks and the
			// same two-button layout as the gem request.
			_popup._autoYesDestroy = false;
			_popup._autoNoDestroy  = false;
			
			_popup.receiveObj      = this.gameObject;
			_popup.functionYes     = "PopupSendYes";
			_popup.functionClose   = "PopupSendNoNew";
			
			_popup._okToYes 	   = true;
			
			Vector3 pos = _popup._btnYes.transform.localPosition;
			pos.x = 130f;
			_popup._btnYes.transform.localPosition = pos;
			
			GameObject obj = (GameObject)GameObject.Instantiate(_popup._btnYes.gameObject);
			obj.transform.parent = _popup._btnYes.transform.parent;
			
			pos.x = -130f;
			obj.transform.localPosition = pos;
			obj.transform.localScale = Vector3.one;
			
			obj.GetComponent<UIButtonPoko>().target = gameObject;
			obj.GetComponent<UIButtonPoko>().functionName = "PopupSendNo";
			obj.GetComponent<UIButtonPoko>().gameObject.SetActive(true);
			
			UILabel buttonText = GetChildUILabel(obj);
			// Yes and No replace the default texts on the original and cloned buttons.
			_popup._buttonYes.text  = LanguagePack.GetString("Yes");
			buttonText.text  		= LanguagePack.GetString("No");
		}
	}

	/// <summary>
	/// Searches the direct children for "Sprite (yes_e)" first, then each child's subtree in order.
	/// It returns the first match, or null.
	/// </summary>
	UISprite GetChildUISprite(GameObject in_obj)
	{
		for (int i = 0; i < in_obj.transform.childCount; ++i)
		{
			if (in_obj.transform.GetChild(i).name == "Sprite (yes_e)")
			{
				return in_obj.transform.GetChild(i).GetComponent<UISprite>();
			}
		}
		for (int i = 0; i < in_obj.transform.childCount; ++i)
		{
			UISprite sprite = GetChildUISprite(in_obj.transform.GetChild(i).gameObject);
			if (sprite != null)
			{
				return sprite;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Same search as GetChildUISprite, for the UILabel named "Label (yes_e)".
	/// </summary>
	UILabel GetChildUILabel(GameObject in_obj)
	{
		for (int i = 0; i < in_obj.transform.childCount; ++i)
		{
			if (in_obj.transform.GetChild(i).name == "Label (yes_e)")
			{
				return in_obj.transform.GetChild(i).GetComponent<UILabel>();
			}
		}
		for (int i = 0; i < in_obj.transform.childCount; ++i)
		{
			UILabel label = GetChildUILabel(in_obj.transform.GetChild(i).gameObject);
			if (label != null)
			{
				return label;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Both gem request buttons claim the gift through recvGift. Yes also opens the jewelry window.
	/// </summary>
	void PopupGemGiftSendYes()
	{
		Dictionary<string, object>	dic = new Dictionary<string, object>();
		
		dic.Add("giftId","" + _data.id.ToString());
		
		List<int>			exception = Global.MakeExceptionList(new NetworkException []{
			NetworkException.MsgTargetUserNotFound,
		});
		
		CommandManager.instance.AddCommand("message/recvGift.privilix",dic,CommandDelegate_Gift,true,exception);
		
		TopUIManager.instance.OpenJewelryWindow();
	}

	void PopupGemGiftSendNo()
	{
		Dictionary<string, object>	dic = new Dictionary<string, object>();
		
		dic.Add("giftId","" + _data.id.ToString());
		
		List<int>			exception = Global.MakeExceptionList(new NetworkException []{
			NetworkException.MsgTargetUserNotFound,
		});
		
		CommandManager.instance.AddCommand("message/recvGift.privilix",dic,CommandDelegate_Gift,true,exception);
	}

	/// <summary>
	/// Result for sendClover. On success it stores FP and clover balances and a send cooldown. It
	/// never removes the entry; the paired recvClover call does that.
	/// </summary>
	IEnumerator SendCloverResultResponse(int in_result, string in_data)
	{
		if (in_result == 1)
		{
			PokopangProtocols.SendCloverResponse response = PokopangJsonWrapper.Deserialize<PokopangProtocols.SendCloverResponse>(in_data);
			
			Global._FPoint = response.balance.fp;
			Global.instance.CloverSet(response.balance.clover);
			
			// The cooldown is GetTime() plus 60 * 300 = 18000. For example, a time of 1000 stores
			// 19000 under "Clover_" plus fsno.
			int sendCloverCoolTime = Global.GetTime() + 60 * 300;
			SaveManager.SetInt("Clover_" + _data.fsno.ToString(), sendCloverCoolTime);
		}
		else if ( in_result == 0 )
		{
			ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
			
			// Code 35 is shown and logged; codes 34 and 33 are only shown.
			if ( errMsg.code == 35 )
			{
				TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message, BoxType.eImageText_OK,"ERROR",false);
				
				MyDebugLogger.Log("MessageItem::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - errMsg.code : " + errMsg.code + " - errMsg.message : " + errMsg.message);
			}
			
			else if ( errMsg.code == 34 || errMsg.code == 33 )
			{
				TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message, BoxType.eImageText_OK,"ERROR",false);
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Yes handler for the clover popups. Whether a clover may go to _user decides between
	/// answering the friend and only collecting the message.
	/// </summary>
	void PopupSendYes()
	{
		MessageItemType	itemType = (MessageItemType)_data.reward.type;
		DetailMessageType messageType = (DetailMessageType)_data.reward.msgType;
		
		if ( DataManager.instance.CanSend_CloverMessage(_user) )
		{
			if ( IsCloverRequest(itemType, messageType) == true)
			{
				//  소망의 나무 요청 승인 / 거절시
				Dictionary<string, object>	dic = new Dictionary<string, object>();
				
				dic.Add("cloverId","" + _data.id.ToString());
				
				CommandManager.instance.AddCommand("friends/acptCloverReq.privilix",dic,CommandDelegate_RequestBack);
			}
			else
			{
				//  클로버 보내기
				Dictionary<string, object> dic = new Dictionary<string, object>();
				// Sends a clover to the friend first, then queues recvClover to collect the
				// received one. Only the second call's handler closes the popup and removes the
				// entry.
				dic.Add("fsno", _data.fsno.ToString());
		
				List<int> exception = Global.MakeExceptionList(new NetworkException[]{NetworkException.MsgTargetUserNotFound,
																					  NetworkException.MsgRecvDeny,
																					  NetworkException.MsgSendCoolTime});

				CommandManager.instance.AddCommand("friends/sendClover.privilix", dic, SendCloverResultResponse, true, exception);
				
				//  클로버 받기
				Dictionary<string, object>	dic2 = new Dictionary<string, object>();
				
				dic2.Add("cloverId","" + _data.id.ToString());
				
				List<int>	exception2 = Global.MakeExceptionList(new NetworkException []{
					NetworkException.MsgTargetUserNotFound,
					});
				
				CommandManager.instance.AddCommand("message/recvClover.privilix",dic2,CommandDelegate_JustGet,false,exception2);
			}
		}
		else
		{
			if ( IsCloverRequest(itemType, messageType) == true)
			{
				//  소망의 나무 요청 승인 / 거절시
				Dictionary<string, object>	dic = new Dictionary<string, object>();
				
				dic.Add("cloverId","" + _data.id.ToString());
				
				// Sending is not allowed: a request is rejected and the block notice is shown. A
				// gift is only collected.
				CommandManager.instance.AddCommand("friends/rjctCloverReq.privilix",dic,CommandDelegate_RequestNoBack,false);
				
				TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eMessageBox_MessageBlock),BoxType.eAllText_OK,string.Empty,false);
			}
			else
			{
				Dictionary<string, object>	dic = new Dictionary<string, object>();
				
				dic.Add("cloverId","" + _data.id.ToString());
				
				List<int>	exception = Global.MakeExceptionList(new NetworkException []{
					NetworkException.MsgTargetUserNotFound,
					});
				
				CommandManager.instance.AddCommand("message/recvClover.privilix",dic,CommandDelegate_JustGet,false,exception);
			}
		}
	}
	
	/// <summary>
	/// The close button only closes the popup; the entry stays in the list.
	/// </summary>
	void PopupSendNoNew()
	{
		_popup.ActionEnd();
	}
	
	/// <summary>
	/// No handler: a request is rejected, and a gift is collected without sending one back.
	/// </summary>
	void PopupSendNo()
	{
		MessageItemType	itemType = (MessageItemType)_data.reward.type;
		DetailMessageType messageType = (DetailMessageType)_data.reward.msgType;
		
		if ( IsCloverRequest(itemType, messageType) == true)
		{
			//  소망의 나무 요청 승인 / 거절시
			Dictionary<string, object>	dic = new Dictionary<string, object>();
			
			dic.Add("cloverId","" + _data.id.ToString());
			
			CommandManager.instance.AddCommand("friends/rjctCloverReq.privilix",dic,CommandDelegate_RequestNoBack,false);
		}
		else
		{
			Dictionary<string, object>	dic = new Dictionary<string, object>();
			
			dic.Add("cloverId","" + _data.id.ToString());
			
			List<int>	exception = Global.MakeExceptionList(new NetworkException []{
				NetworkException.MsgTargetUserNotFound,
				});
			
			CommandManager.instance.AddCommand("message/recvClover.privilix",dic,CommandDelegate_JustGet,false,exception);
		}
	}
	
	IEnumerator CommandDelegate_RequestBack(int in_result, string in_data)
	{
		// The popup is closed before the result is checked, so it closes even on failure.
		_popup.ActionEnd();
		
		if (in_result == 1)
		{
			Protocol_Clover data = PokopangJsonWrapper.Deserialize<Protocol_Clover>(in_data);
			
			Global._FPoint = data.balance.fp;
			Global.instance.CloverSet(data.balance.clover);
			
			Global._messagCount--;
			PopupGift.instance.RemoveItem(this);			
		}
		else if ( in_result == 0 )
		{
			ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
			
			if ( errMsg.code == 34 )
			{	
				Global._messagCount--;
				PopupGift.instance.RemoveItem(this);
				
				TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message,BoxType.eImageText_OK,"ERROR",false);
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Result for rejecting a request. Only success removes the entry.
	/// </summary>
	IEnumerator CommandDelegate_RequestNoBack(int in_result, string in_data)
	{
		_popup.ActionEnd();
		
		if (in_result == 1)
		{
			Global._messagCount--;
			PopupGift.instance.RemoveItem(this);			
		}
		yield return null;
	}
	
	/// <summary>
	/// Result for recvClover. It updates the FP and clover balances, then counts down and removes
	/// the entry.
	/// </summary>
	IEnumerator CommandDelegate_JustGet(int in_result, string in_data)
	{
		_popup.ActionEnd();
		
		if (in_result == 1)
		{			
			Protocol_Clover data = PokopangJsonWrapper.Deserialize<Protocol_Clover>(in_data);
			
			Global._FPoint = data.balance.fp;
			Global.instance.CloverSet(data.balance.clover);
			Global._messagCount--;
			PopupGift.instance.RemoveItem(this);			
		}
		else if ( in_result == 0 )
		{
			ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
			
			if ( errMsg.code == 34 )
			{	
				Global._messagCount--;
				PopupGift.instance.RemoveItem(this);
				
				TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message,BoxType.eImageText_OK,"ERROR",false);
			}
		}
		
		yield return null;
	}

	public void OnSendMsg(int result)
	{
		
	}

	/// <summary>
	/// Like CommandDelegate_JustGet, but it also refreshes the clover button in ViewRank. Errors
	/// are not handled.
	/// </summary>
	IEnumerator CommandDelegate_CloverGetSend(int in_result, string in_data)
	{
		_popup.ActionEnd();
		
		if (in_result == 1)
		{
			Protocol_Clover data = PokopangJsonWrapper.Deserialize<Protocol_Clover>(in_data);
			
			Global._FPoint = data.balance.fp;
			Global.instance.CloverSet(data.balance.clover);
			
			ViewRank._instance.RefleshCloverButtonState();
			
			Global._messagCount--;
			PopupGift.instance.RemoveItem(this);			
		}
		
		yield return null;
	}
}
