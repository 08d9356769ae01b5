/*
 * Collects a nickname in a popup, checks it locally with NicknameValidator, then asks the server
 * through CommandManager whether the name is free. The server reply arrives in
 * CommandDelegate_Nickname. Result 0 hands the text to OnCompleted and destroys the popup. Results
 * 1 and 2 hide the loading indicator and show an error, leaving the popup open for another try.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using UnityEngine;

public class PopupNickname : MonoBehaviour
{
	
	public Action<string> OnCompleted = null;
	public UILabel _textInfo = null;
	public UILabel _title = null;
	public UILabel _nicknameText = null;
	
	NicknameValidator validator;
	
    void Awake()
    {
		this._title.text = LanguagePack.GetString("NicknameTitle");
		this._textInfo.text = "请生成波兔村保卫战昵称\n最多可生成20字";
    }
	
	// Use this for initialization
	void Start () 
	{
		validator = new NicknameValidator();
		transform.localPosition = new Vector3(0f, 0f, -200f);
	}
	
	public void OnSubmit()
	{
		MyDebugLogger.Log("PopupNickname::" + new StackFrame(0, true).GetMethod().Name + " - _nicknameText.text : " + _nicknameText.text);
		
		// The local check runs first, so names the validator rejects never reach the server.
		bool isValidName = validator.IsValid(_nicknameText.text);
		if (isValidName)
		{
			MyDebugLogger.Log("PopupNickname::" + new StackFrame(0, true).GetMethod().Name + " - Valid Nickname");
			Dictionary<string,object> param = new Dictionary<string,object>();
            param.Add("nickName", _nicknameText.text);
            // The reply is delivered to CommandDelegate_Nickname, and the popup stays open until
            // then.
            CommandManager.instance.AddCommand("auth/checkUserName.privilix", param, CommandDelegate_Nickname, true, null, null);
		}
		else 
		{
			ShowPopupSimpleMessage("无法使用特殊文字(/\\-_)\n请输入其他昵称");
			MyDebugLogger.Log("PopupNickname::" + new StackFrame(0, true).GetMethod().Name + " - Not Valid Nickname");			
		}		
	}
	
	IEnumerator CommandDelegate_Nickname(int in_result, string in_data)
    { 
        // Any in_result other than 1 skips parsing, so nothing is shown and the popup stays as it
        // is.
        if (in_result == 1)
        {
			var data = PokopangJsonWrapper.Deserialize<PokopangProtocols.CheckUserNameResponse>(in_data);
			switch(data.result)
			{
			// The label text is passed to OnCompleted before Destroy. Result values other than 0,
			// 1 or 2 match no case and do nothing.
			case 0:
				MyDebugLogger.Log("PopupNickname::" + new StackFrame(0, true).GetMethod().Name + " - SUCCESS!");
				if(OnCompleted != null)
				{
					OnCompleted(_nicknameText.text);
				}
				Destroy(this.gameObject);
				break;
			case 1:
				DataManager.instance.HideLoading();
				MyDebugLogger.Log("PopupNickname::" + new StackFrame(0, true).GetMethod().Name + " - DUPLICATE!");
				ShowPopupSimpleMessage("已使用的昵称\n请输入其他昵称");
				break;
			case 2:
				DataManager.instance.HideLoading();
				MyDebugLogger.Log("PopupNickname::" + new StackFrame(0, true).GetMethod().Name + " - PROHIBITED!");
				ShowPopupSimpleMessage("禁止使用的昵称\n请输入其他昵称");
				break;
			}
        }

        yield return null;
    }
	
	void ShowPopupSimpleMessage(string errMsg)
	{
		// Error messages are shown under this fixed scene path.
		var anchor = GameObject.Find("/LoadUIRoot/Camera/Anchor");
		PopupSimpleMessage.Show(LanguagePack.GetString("Nickname"), errMsg, anchor);
	}	
}
