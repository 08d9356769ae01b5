/*
 * A friend row in the invite list that shows the friend's photo, hides itself when scrolled away
 * and handles the invite button. The button is disabled when the stored send time is non-zero and
 * less than 30 days old. A successful invite reply updates the player's currencies and saved
 * invite data. At counts of 10, 20, 30 and 40 it also shows a milestone reward popup. Afterwards
 * it re-checks this row's button and refreshes the parent invite popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class InviteItem : MonoBehaviour
{
	public UITexture _photo;
	public UILabel _nickName;
	
	public UILabel _textCherry;
	public UILabel _textFp;

	[System.NonSerialized]
	public string _url;
	[System.NonSerialized]
	public UserProfile _user;
	
	private Texture _photoTexture;
	
	[System.NonSerialized]
	public int _sendTimer;
	public UIButtonPoko _button;
	public UILabel _btnText;
	
	private float hideTimer = 0f;
	private PopupMessage _popup;

	void Awake()
	{
		_btnText.text = LanguagePack.GetString("InviteText");
	}
	
	/// <summary>
	/// The button state is set before any waiting. Each row then waits a random 1.0 to 1.2 seconds
	/// before downloading its photo, and a null result leaves the photo unchanged.
	/// </summary>
	IEnumerator Start()
	{
		RefleshButton();

		yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 1.2f));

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

	/// <summary>
	/// The row hides after more than 0.5 s beyond 2 world units above or below the origin, and it
	/// is registered only once in PopupInvite's hide set.
	/// </summary>
	void Update ()
	{
		if (transform.position.y > 2.0f)
		{
			hideTimer += Time.deltaTime;
			
			if (hideTimer > 0.5f)
			{
				if (PopupInvite.instance._itemHideSet.Add(gameObject))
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
				if (PopupInvite.instance._itemHideSet.Add(gameObject))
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
	/// Only the downloaded texture is destroyed here, because this row owns it.
	/// </summary>
	void OnDestroy()
	{
		if(_photoTexture != null)
			Destroy(_photoTexture);	
	}

	/// <summary>
	/// For a supported device the confirm popup stays open after Yes and calls PopupSendClover on
	/// this object. Otherwise only an unsupported-device notice is shown.
	/// </summary>
	void BtnInvite()
	{
		if (_user.supported_device == true)
		{
			_popup = TopUIManager.instance.OpenPopupMessage("알림", Global.instance.GetString(EString.eMessageBox_InviteSendSuccess), BoxType.eImageText_OK, "Cherry", false, "Prefab/PopupMessage");	
			_popup._autoYesDestroy = false;
			_popup.receiveObj = gameObject;
			_popup.functionYes = "PopupSendClover";
		}
		else
		{
			TopUIManager.instance.OpenPopupMessage("알림", Global.instance.GetString(EString.eMessageBox_NotSupportDevice), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage");	
		}
	}
	
	void PopupSendClover()
	{
		MyDebugLogger.LogError("PopupSendClover does nothing");
	}
	
	public void OnSendLinkMsg(int result)
	{
		MyDebugLogger.LogError("OnSendLinkMsg does nothing");
	}
	
	/// <summary>
	/// On success the server totals replace the local coin, gem and point counts, and this user's
	/// invite time and the invite count are saved.
	/// </summary>
	IEnumerator CommandDelegate_Invite(int in_result, string in_data)
	{
		_popup.ActionEnd();
		
		if (in_result == 1)
		{
			Protocol_Invite invite = PokopangJsonWrapper.Deserialize<Protocol_Invite>(in_data);
		
			Global._allCherryCount = invite.coin;
			Global._gemCount = invite.jewel;
			Global._FPoint = invite.fp;
			
			SaveManager.SetInt("Invite_n" + _user.sno, Global.GetTime());
			
			SaveManager.SetInt("Invite_List_n", invite.cnt);
			
			SaveManager.Save();
	
			if(invite.cnt == 10)
			{
				string content = Global.instance.GetString(EString.eInvitePresent_1);
				TopUIManager.instance.OpenPopupMessage("INFO", content, BoxType.eImageText_OK, "Happy2", false, "Prefab/PopupMessage");
				AudioClip clip = Resources.Load("Audio/fanfare_S") as AudioClip;
				Global.AudioPlay(clip);
			}
			else if(invite.cnt == 20 && invite.ano > 0)
			{
				int animalIndex = 0;
				for(int i = 0; i < Global.instance._animalLevelData.Length; ++i)
				{
					if((int)Global.instance._animalLevelData[i]._type == invite.ano)
					{
						animalIndex = i;
						++Global.instance._animalLevelData[i].upgrade;
						break;
					}
				}
				PopupAniSumm.CommitBestAnimal();
				string content = Global.instance.GetString(EString.eInvitePresent_2);
				content = content.Replace("[0]", invite.cnt.ToString());
				content = content.Replace("[1]", LanguagePack.GetString("AnimalName_" + Global.instance._animalLevelData[animalIndex].no));
				PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO", content, BoxType.eImageText_OK, ((BlockType)invite.ano).ToString(), false, "Prefab/PopupMessage");
				popup._imageDir = "Texture/Animal/";
				AudioClip clip = Resources.Load("Audio/fanfare_S") as AudioClip;
				Global.AudioPlay(clip);
			}
			else if(invite.cnt == 30)
			{
				string content = Global.instance.GetString(EString.eInvitePresent_3);
				TopUIManager.instance.OpenPopupMessage("INFO", content, BoxType.eImageText_OK, "Happy2", false, "Prefab/PopupMessage");
				AudioClip clip = Resources.Load("Audio/fanfare_S") as AudioClip;
				Global.AudioPlay(clip);
			}
			else if(invite.cnt == 40)
			{
				string content = Global.instance.GetString(EString.eInvitePresent_4);
				TopUIManager.instance.OpenPopupMessage("INFO", content, BoxType.eImageText_OK, "Happy2", false, "Prefab/PopupMessage");
				AudioClip clip = Resources.Load("Audio/fanfare_S") as AudioClip;
				Global.AudioPlay(clip);
			}
			
			// The send time is set to now, so RefleshButton disables the button for the full
			// delay.
			_sendTimer = Global.GetTime();
			RefleshButton();
			
			PopupInvite.instance.inviteCount = invite.cnt;
			PopupInvite.instance.Reflesh();
		}
		else
		{
			// On failure both saved invite-list keys are removed before the failure notice is
			// shown.
			SaveManager.DeleteKey("Invite_List_n");
			SaveManager.DeleteKey("Invite_List");
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_InviteSendFail), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage");
		}
		
		yield return null;
	}

	/// <summary>
	/// 30 × 24 × 60 × 60 = 2,592,000 seconds, which is 30 days.
	/// </summary>
	public static int GetInviteDelay()
	{
		return 30 * 24 * 60 * 60;
	}
   	
	/// <summary>
	/// A send time of 0 means no invite has been sent, so the button is left as it is. For example,
	/// a send time of T keeps the button disabled and greyed until the current time reaches T +
	/// 2,592,000. This method only disables the button and never enables it.
	/// </summary>
	private void RefleshButton()
	{
		if (_sendTimer == 0)
		{
			return;
		}
		
		if (_sendTimer + GetInviteDelay() > Global.GetTime())
		{
			_button.collider.enabled = false;
			
			_button.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}
}
