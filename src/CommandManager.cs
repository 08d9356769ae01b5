/*
 * Queues server requests and sends them one at a time as HTTP POSTs. Each body is JSON that is
 * UTF-8 encoded, gzipped and AES-128 counter-mode encrypted, and each response is unwrapped in
 * reverse. AddCommand appends to commandList. The Start coroutine takes the head command, adds
 * common parameters and sends it, then passes the result to OnResponseReceived and waits until
 * executeNextRequest is set. RemoveCurrentCommand sets that flag after callbacks or a handled
 * error, while a retry popup's Yes sets it without dequeuing, so the same command is sent again.
 * Awake must run first because it installs the key and counter shared by every
 * Aes128CounterModeWrapper.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Newtonsoft.Json;


//   요청과 응답을 담당한다.
public class Command
{
	/// <summary>
	/// When true, AddCommand shows the loading indicator as soon as the command is queued.
	/// </summary>
	public bool				loadUI = false;
	public string			request;
	/// <summary>
	/// AddMandatoryParameters writes its fields into this same dictionary, except for verifySession
	/// requests.
	/// </summary>
	public Dictionary<string, object>	data;
	/// <summary>
	/// Started as a coroutine with result 1 on HTTP 200, or result 0 when the server returns one of
	/// expectedExceptions.
	/// </summary>
	public CommandDelegate	callback;
	public Action<int, string> instantCallback;
	/// <summary>
	/// Server error codes that go to the callbacks instead of the retry popup. A null list means
	/// none.
	/// </summary>
	public List<int>          expectedExceptions;
}

/// <summary>
/// Shape of the JSON error body read when the status is not 200. Its code chooses which handling
/// path is taken.
/// </summary>
public class ResponseErrorMsg
{
	public int code;
	public string message = string.Empty;
	public string stackTrace = string.Empty;
	public string locator = string.Empty;
}

public class CommandManager : MonoBehaviour
{
	public static CommandManager instance;
	public static  bool _networkErrorRetry = true;
	
#region PRIVATE_VALUEABLE
	/// <summary>
	/// FIFO queue. Index 0 is the command in flight, and it stays in the list until
	/// RemoveCurrentCommand, which is why the response handling reads commandList[0].
	/// </summary>
	private List<Command>				    commandList = new List<Command>();
	/// <summary>
	/// Codes handled by a fixed popup regardless of the command. They are checked before the
	/// command's own expected codes.
	/// </summary>
	private Dictionary<int, System.Action<int, string>> defaultExceptionMap = new Dictionary<int, System.Action<int, string>>();

	private byte[] Passwordbytes;
	/// <summary>
	/// Gate that the Start loop waits on after each response. It is set by RemoveCurrentCommand or
	/// by the retry popup's Yes.
	/// </summary>
	private bool executeNextRequest = false;
#endregion

#region MOnoBehaviour

	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad( this );
		
		
		// Each decrypted resource must hold at least 32 hex characters. The first 32 become 16
		// bytes through HexStringToByteArray, giving the AES-128 key and the initial counter
		// block.
		string firstkey = EncryptTool.Decrypt(((TextAsset)Resources.Load("a1", typeof(TextAsset))).text as string);
		string secondkey = EncryptTool.Decrypt(((TextAsset)Resources.Load("a2", typeof(TextAsset))).text as string);		

		firstkey = firstkey.Substring(0, 32);
		secondkey = secondkey.Substring(0, 32);

		Aes128CounterModeWrapper.SetKey(firstkey);
		Aes128CounterModeWrapper.SetCounter(secondkey);

		Passwordbytes = System.Text.Encoding.ASCII.GetBytes(firstkey);

		for (int i = 0; i < Passwordbytes.Length; i++)
		{
			Passwordbytes[i] ^= 0x26;
		}

		// Server codes 8 and 6 are routed to the update and maintenance popups.
		defaultExceptionMap.Add(8, ShowUpdatePopup);
		defaultExceptionMap.Add(6, ShowMaintainancePopup);
	}
	
	IEnumerator Start()
	{
		while (true) {
			if(commandList.Count > 0){
				Command co = commandList[0];
				// While a loaded profile has a null sno, the head command is never sent. The loop
				// shows the error popup and retries every frame, and OpenPopupError suppresses the
				// duplicate popups.
				if(DataManager.instance.userProfile != null
                   && DataManager.instance.userProfile.sno == null)
				{
					OpenPopupError(ErrorCode.PLATFORM_ID_NULL);
					yield return null;
					continue;
				}

				StartCoroutine(Global.ComputeTimeout("gs", false));
				StartCoroutine(Global.ComputeTimeout("gs", true));

				Dictionary<string, object> requestParams = co.data;
				// verifySession requests are sent with the caller's data only.
				if(!co.request.Contains("verifySession.privilix"))
				{
					requestParams = AddMandatoryParameters(co.data);
				}
				byte[] requestParamsBodyBytes = MakeMessage(requestParams);

				string requestUrl = Global.gameServerAddress + co.request;

				MyHTTP.MyHTTPRequest request = new MyHTTP.MyHTTPRequest("POST", requestUrl);

				request.SetHeader("Content-Type", "application/json");
				// Only getMaster asks for XML. The request body is still the encrypted JSON in
				// every case.
				if ("play/getMaster.privilix".Equals(co.request))
				{
					request.SetHeader("Accept", "application/xml");
				}
				else
				{
					request.SetHeader("Accept", "application/json");
				}
				request.SetHeader("User-Agent", SystemInfo.deviceModel);
				if(Global.loginResponse != null)
				{
					request.SetHeader("sessionid", Global.loginResponse.userinfo.sessionid);
				}
				request.bytes = requestParamsBodyBytes;
				
				// The log uses a copy, so masking authKey leaves the real parameters untouched.
				Dictionary<string, object> logParams = requestParams == null ? null : new Dictionary<string, object>(requestParams);
				if (logParams != null && logParams.ContainsKey("authKey"))
				{
					logParams["authKey"] = "***";
				}
				MyDebugLogger.Log("[Request] " + co.request + " : " + Newtonsoft.Json.JsonConvert.SerializeObject(logParams));
				
				request.Send();
				
				while (!request.isDone)
				{
					StartCoroutine(Global.ComputeTimeout("wait http", false));
					yield return null;
				}
				StartCoroutine(Global.ComputeTimeout("wait http", true));
				
				// Only status 200 counts as success. With no response, status becomes -1 and the
				// data is null, which OnResponseReceived treats as a network error.
				bool success = request.response != null && request.response.status == 200 ? true : false;
				int status = request.response != null ? request.response.status : -1;
				byte[] responseData = request.response != null ? request.response.bytes : null;
				string responseText = request.response != null ? request.response.Text : null;
				
				// Cleared before handling, so the loop stays parked until the response path or a
				// popup choice releases it.
				executeNextRequest = false;
				OnResponseReceived(requestUrl, success, status, responseData, responseText);
				while (!executeNextRequest)
				{
					yield return null;
				}
			}
			yield return null;

		}
	}

#endregion

	/// <summary>
	/// A null body opens the retry popup. Otherwise the body is decrypted; a 200 runs the callbacks
	/// with 1 and dequeues. An error body with a mapped code shows that popup and dequeues without
	/// callbacks, an expected code runs the callbacks with 0 and dequeues, and any other code opens
	/// the retry popup with the command still queued. Unparsable bodies and exceptions also end at
	/// the retry popup. Loading is hidden on every path.
	/// </summary>
	private void OnResponseReceived(string requestUrl, bool success, int statusCode, byte[] responseData, string responseText)
	{
		if (responseData == null || responseText == null)
		{
			OpenPopupNetworkErrorRetry("网络错误(Network Error)");
		}
		else
		{
			try
			{
				string responseBody = RetrieveMessage(responseData);
				if (string.IsNullOrEmpty(responseBody))
				{
					throw new Exception("responseBody is null or empty");
				}
				MyDebugLogger.Log("[Response]" + (DataManager.instance.userProfile == null ? string.Empty : DataManager.instance.userProfile.sno) + ", " + commandList[0].request + " " + responseBody);
				MyDebugLogger.Log("response.StatusCode = " + statusCode);
				
				if(success)
				{
					UICamera.UnlockInput();
					ExecuteCommandCallbacks(commandList[0], 1, responseBody);
					RemoveCurrentCommand();
				}
				else
				{
					if (IsJsonParsable<ResponseErrorMsg>(responseBody))
					{
						ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(responseBody);
						MyDebugLogger.LogWarning("errMsg.code = " + errMsg.code);
						if(!string.IsNullOrEmpty(errMsg.message))
						{
							MyDebugLogger.LogWarning("errMsg.message = " + errMsg.message);
							MyDebugLogger.LogError("Network error from " + requestUrl + " : " + statusCode + " " + errMsg.message + "(" + errMsg.code + "), " + Global.GetTime()%360);
						}
						else
						{
							MyDebugLogger.LogError("Network error from " + requestUrl + " : " + statusCode + " Message Not Found(" + errMsg.code + "), " + Global.GetTime()%360);
							errMsg.message = string.Empty;
						}


						if (defaultExceptionMap.ContainsKey(errMsg.code))
						{
	                        MyDebugLogger.Log("defaultExceptionMap = " + errMsg.code);
							
							defaultExceptionMap[errMsg.code](errMsg.code, errMsg.message);
							UICamera.UnlockInput();
							RemoveCurrentCommand();
						}
						else if (IsExpectedException(errMsg.code))
						{
							MyDebugLogger.Log("IsExpectedException = " + errMsg.code);
							UICamera.UnlockInput();
							ExecuteCommandCallbacks(commandList[0], 0, responseBody);
							RemoveCurrentCommand();
						}
						else
						{
							// The command stays at the head of the queue: Yes resends it and Close
							// reboots.
							OpenPopupNetworkErrorRetry(LanguagePack.GetString("CommandManager_ErrorOccured") + " : " + errMsg.message + "(" + errMsg.code + ") at " + System.DateTime.Now.ToString("yyyyMMdd-HH:mm"));
						}
					}
					else
					{
						throw new Exception("response is abnormal");
					}
				}
			}
			catch (Exception e) {
				MyDebugLogger.LogError(e);
				OpenPopupNetworkErrorRetry(LanguagePack.GetString("CommandManager_ErrorOccured") + " : httpCode(" + statusCode + ")");
			}
		}
		DataManager.instance.HideLoading();
	}


	/// <summary>
	/// The coroutine callback is started first and runs up to its first yield before
	/// instantCallback is called synchronously.
	/// </summary>
	private void ExecuteCommandCallbacks(Command c, int result, string response)
	{
		if (c.callback != null)
		{
			StartCoroutine(c.callback(result, response));
		}

		if(c.instantCallback != null)
		{
			c.instantCallback(result, response);
		}
	}
	/// <summary>
	/// Tolerates an empty list and always releases the Start loop.
	/// </summary>
	private void RemoveCurrentCommand()
	{
		if (commandList.Count > 0)
		{
			commandList.RemoveAt(0);
		}

		executeNextRequest = true;
	}

    /// <summary>
    /// Loads the "Load" scene and destroys the UI roots and the DataManager and CommandManager
    /// objects so that the scene can build them again. It also clears timeouts, the popup depth and
    /// the static UI references.
    /// </summary>
    public static void ReBoot()
    {
		MyDebugLogger.Log("ReBoot");
		Global.timeoutDic.Clear();

        Application.LoadLevel("Load");

        if (M_UIManager._instance != null)
        {
            UnityEngine.Object.DestroyImmediate(M_UIManager._instance._root.gameObject);
            M_UIManager._instance = null;
        }
        if (TopUIManager.instance != null)
        {
            UnityEngine.Object.DestroyImmediate(TopUIManager.instance._menuUIRoot.gameObject);
        }
        TopUIManager.instance = null;
        UnityEngine.Object.DestroyImmediate(DataManager.instance);
        UnityEngine.Object.DestroyImmediate(CommandManager.instance);
        Global.instance.refleshClovering = false;
        PopupBase.sDepthCount = 0;
		
		if(PlatformManager.Instance != null)
		{
			PlatformManager.Instance.Reboot();
		}
    }

	/// <summary>
	/// An explicit message wins. Otherwise NETWORK_ERROR shows the NetworkError text and every
	/// other code shows UnknownError. Input locks are reset even when an error popup is already
	/// showing and no new one is made.
	/// </summary>
	public void OpenPopupError(ErrorCode errCode = ErrorCode.UNDEFINED, string message = null)
	{
		UICamera.ResetLockInput();
		
		// 팝업 중복 출력 방지
		if(PopupError._show)
			return;
		
		string msg = null;
		if(message != null)
		{
			msg = message;
		}
		else
		{
			if(errCode == ErrorCode.NETWORK_ERROR)
			{
				msg = LanguagePack.GetString("NetworkError");
			}else{
				msg = LanguagePack.GetString("UnknownError");
			}
		}
		// 네트워크 에러 팝업 생성.
		GameObject goUiRoot = Resources.Load("Prefab/UIRootError") as GameObject;
		GameObject objEffect = Instantiate(goUiRoot) as GameObject;
		objEffect.GetComponent<PopupError>().errMsg = msg;
		objEffect.GetComponent<PopupError>().errCode = errCode;
	}

	/// <summary>
	/// Runs a full deserialize and discards the result. Any exception is logged and gives false.
	/// </summary>
	public static bool IsJsonParsable<T>(string  in_text)
    {
        try
        {
           PokopangJsonWrapper.Deserialize<T>(in_text);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
        return true;
    }

	 /// <summary>
	 /// Returns the opposite of IsJsonParsable: true on failure, after saving the text under
	 /// "_errorM_" in PlayerPrefs and showing a CHECK_JSON popup through the static instance.
	 /// </summary>
	 public static bool CheckJson<T>(string  in_text)
    {
        try
        {
           PokopangJsonWrapper.Deserialize<T>(in_text);
        }
        catch (Exception e)
        {
			PlayerPrefs.SetString("_errorM_",in_text);
			PlayerPrefs.Save();
			instance.OpenPopupError(ErrorCode.CHECK_JSON);
            Debug.LogException(e);
            return true;
        }
        return false;
    }

	// 재시작 팝업 
	public void OpenPopupNetworkErrorRetry(string message)
	{
		// Without TopUIManager, this falls back to the plain error popup, which is not wired to
		// the retry handlers below.
		UICamera.UnlockInput();
		
		if(TopUIManager.instance == null)
		{
			OpenPopupError(ErrorCode.NETWORK_ERROR, message);
		}
		else
		{
			// The popup calls back by method name on this gameObject, which is how the two private
			// handlers below are reached.
			PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO", message, BoxType.eImageText_OK, "Error", false, "Prefab/PopupNetworkRetryMessage");
			popup.receiveObj = gameObject;
			popup.functionYes = "NetworkErrorRetryYes"; 
			popup.functionClose = "NetworkErrorRetryClose";
		}
	}
	/// <summary>
	/// Releases the loop without dequeuing, so the head command is sent again.
	/// </summary>
	private void NetworkErrorRetryYes()
	{
		executeNextRequest = true;
	}
	
	private void NetworkErrorRetryClose()
	{	
		ViewLoad.IsWaitingStartButton = true;
		ReBoot();
	}	

	/// <summary>
	/// Reverses MakeMessage in three steps: counter-mode decrypt, gunzip, then UTF-8 decode. Every
	/// call starts from the same stored counter value.
	/// </summary>
	string RetrieveMessage(byte[] InputText)
	{
		Aes128CounterModeWrapper wrapper = new Aes128CounterModeWrapper();

		byte[] decrypted = wrapper.Decrypt(InputText);
		byte[] unzip = GZipDeflateWrapper.UnZip(decrypted);

		string result = System.Text.Encoding.UTF8.GetString(unzip);

		return result;
	}

	/// <summary>
	/// A null dictionary serializes as the JSON text null and is still compressed and encrypted.
	/// </summary>
	byte[] MakeMessage(Dictionary<string, object> InputText) 
	{
		string temp = Newtonsoft.Json.JsonConvert.SerializeObject(InputText);
		byte[] zip = GZipDeflateWrapper.Zip(System.Text.Encoding.UTF8.GetBytes(temp));

		Aes128CounterModeWrapper wrapper = new Aes128CounterModeWrapper();
		byte[] encrypted = wrapper.Encrypt(zip);

		return encrypted;
	}


	/// <summary>
	/// Input stays locked until a response path unlocks it. This method only enqueues; sending
	/// happens in the Start loop on a later frame, with in_command appended to the server address.
	/// </summary>
	public void AddCommand(string in_command, Dictionary<string, object> in_data, CommandDelegate in_callback, bool in_showLoadUI = true, List<int> expectedExceptionCodes = null, Action<int, string> instantCallback = null)
	{
		UICamera.LockInput();
		
		Command c = new Command();
		c.loadUI = in_showLoadUI;
		c.callback = in_callback;
		c.instantCallback = instantCallback;
		c.data = in_data;
		c.request = in_command;
		c.expectedExceptions = expectedExceptionCodes;

		commandList.Add(c);

		if (c.loadUI)
		{
			DataManager.instance.ShowLoading(1);
		}
	}

	/// <summary>
	/// Mutates and returns the caller's dictionary, overwriting any keys with these names.
	/// </summary>
	private Dictionary<string, object> AddMandatoryParameters(Dictionary<string, object> reqeustParams)
	{
		reqeustParams["appVer"] = Global.appVersion;
		reqeustParams["marketType"] = (int)Global.marketType;
		reqeustParams["ts"] = Global.GetTime().ToString();
		reqeustParams["authKey"] = DataManager.instance == null ? string.Empty : DataManager.instance.authKey;
		reqeustParams["sno"] = DataManager.instance.userProfile == null ? string.Empty : DataManager.instance.userProfile.sno;
		reqeustParams["userId"] = DataManager.instance.userProfile == null ? string.Empty : DataManager.instance.userProfile.userId;

		return reqeustParams;
	}

	private bool IsExpectedException(int code)
	{
		return commandList[0].expectedExceptions != null
			&& commandList[0].expectedExceptions.Contains(code);
	}

	/// <summary>
	/// Reads two hex digits at a time as a character code. For example, "4142" becomes 0x41 then
	/// 0x42, giving "AB". An odd length makes the last Substring throw.
	/// </summary>
	public string ConvertHexToString(String HexValue)
    {
        string StrValue = "";
        while (HexValue.Length > 0)
        {
            StrValue += System.Convert.ToChar(System.Convert.ToUInt32(HexValue.Substring(0, 2), 16)).ToString();

            HexValue = HexValue.Substring(2, HexValue.Length - 2);
        }

        return StrValue;
    }

	/// <summary>
	/// The message is split on '|', with the text before the first '|' displayed and the text after
	/// it kept as the address opened when OK is pressed. A message without '|' throws on msgs[1].
	/// </summary>
	public void ShowUpdatePopup(int code, string msg)
	{
		char[] charSeparators = new char[] { '|' };
		string[] msgs = msg.Split(charSeparators);
		GameObject goUiRoot = Resources.Load("Prefab/UIRootError") as GameObject;
		GameObject objEffect = Instantiate(goUiRoot) as GameObject;
		objEffect.GetComponent<PopupError>().errMsg = msgs[0];
		objEffect.GetComponent<PopupError>().errCode = ErrorCode.NETWORK_ERROR;
		objEffect.GetComponent<PopupError>().OnClickOK = ShowUpdateWebpage;
		_updateWebpage = msgs[1];
	}

	string _updateWebpage = string.Empty;
	public void ShowUpdateWebpage()
	{
		Application.OpenURL(_updateWebpage);
	}

	/// <summary>
	/// Shows the message with no OK handler attached.
	/// </summary>
	public void ShowMaintainancePopup(int code, string msg)
	{
		GameObject goUiRoot = Resources.Load("Prefab/UIRootError") as GameObject;
		GameObject objEffect = Instantiate(goUiRoot) as GameObject;
		objEffect.GetComponent<PopupError>().errMsg = msg;
		objEffect.GetComponent<PopupError>().errCode = ErrorCode.NETWORK_ERROR;
	}
}

/// <summary>
/// The key and counter are static, so every instance uses the values Awake installed. Each call
/// builds a fresh transform from a clone of the counter, so every message starts at the same
/// counter value and the stored array is never changed by the transform.
/// </summary>
public class Aes128CounterModeWrapper
{
	public Aes128CounterModeWrapper()
	{
	}

	static byte[] _key = null;
	public static void SetKey(string key)
	{
		_key = StringConverter.HexStringToByteArray(key);
	}

	static byte[] _counter;
	public static void SetCounter(string counter)
	{
		_counter = StringConverter.HexStringToByteArray(counter);
	}
	/// <summary>
	/// Logs and returns null when SetKey has not run yet.
	/// </summary>
	static byte[] GetKey()
	{
		if (_key == null)
		{
			MyDebugLogger.LogError("Aes128CounterModeWrapper::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - key not yet setted");
			return null;
		}

		return _key;
	}

	static byte[] GetCounter()
	{
		if (_counter == null)
		{
			MyDebugLogger.LogError("Aes128CounterModeWrapper::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - counter not yet setted");
			return null;
		}

		// The returned clone keeps the transform's counter increments away from the stored value.
		return (byte[])_counter.Clone();
	}

	public byte[] Encrypt(byte[] originalBytes)
	{
		Aes128CounterMode aes128CounterMode = new Aes128CounterMode(GetCounter());
		// The IV argument is null because the counter is supplied through the constructor.
		var encryptor = aes128CounterMode.CreateEncryptor(GetKey(), null);

		byte[] encrypted = encryptor.TransformFinalBlock(originalBytes, 0, originalBytes.Length);

		return encrypted;
	}

	public byte[] Decrypt(byte[] encryptedBytes)
	{
		Aes128CounterMode aes128CounterMode = new Aes128CounterMode(GetCounter());
		var decryptor = aes128CounterMode.CreateDecryptor(GetKey(), null);
        
		// Counter mode XORs the data with a keystream, so decryption mirrors Encrypt and the
		// output length equals the input length.
		byte[] decrypted = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
		
		return decrypted;
	}
}
