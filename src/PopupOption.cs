using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PokopangProtocols;

#if UNITY_ANDROID && !UNITY_EDITOR
using AssemblyCSharp;
#endif


public class PopupOption : PopupBase
{
	public static PopupOption _instance = null;
	
	public UIButtonPoko _btnLogout;
	public UIButtonPoko _btnSwitchAccount;
	
	
	
	public UIButtonPoko _btnEffect;
	public UIButtonPoko _btnBgm;
	public UIButtonPoko _btnLineMessage;
	public UIButtonPoko _btnEffect2;
	public UIButtonPoko _btnBgm2;
	public UIButtonPoko _btnLineMessage2;
	public UIButtonPoko _btnEvent;
	public UIButtonPoko _btnCustomerCenter;
	
	public UIButtonPoko _btnCommunity;
	public UILabel _lblCustomerCenter;
	
	public GameObject _coupon;
	
	public UISprite _newCaffe;
	public UISprite _newEvent;
	
	public UILabel _textInfo;
	public UILabel _textInfoUserId;
	
	[System.NonSerialized]
	public bool _isVisible = false;
	public static string eventUrl = "http://community.example/board/512";
	public static string eventMessageUrl = "http://community.example/board/512";
	
	TweenRotation _tr = null;
	
	public UILabel _btnNoticeText;
	public UILabel _btnCreditText;
	public UILabel _btnTutorialText;
	public UILabel _btnPushText;
	public UILabel _btnCloverMessageText;
	public UILabel _btnCouponText;
	public UILabel _btnEventText;
	public UILabel _btnHelpText;
	public UILabel _btnLogoutText;
	
	public UILabel _title;
    public UILabel _serviceInfoLabel;
    public UIButtonPoko _btnUnregister;

	UnityEngine.Texture _ttRabbit;

	void Awake()
	{
		_instance = this;
		_isVisible = false;

        _btnUnregister.effectColor = false;

        if (DataManager.instance.loginType == LoginType.GUEST)
        {
            _btnLogout.gameObject.SetActive(false);
            _btnSwitchAccount.gameObject.SetActive(true);
        }
        else
        {
            _btnLogout.gameObject.SetActive(true);
            _btnSwitchAccount.gameObject.SetActive(false);
        }
	}
	
	void OnDestroy()
	{
		Resources.UnloadAsset(_ttRabbit);
	}
	
	void SetSoundFx()
	{
		if(Global.instance._soundEffect)
		{
			_btnEffect.gameObject.SetActive(true);
			_btnEffect2.gameObject.SetActive(false);
		}
		else
		{
			_btnEffect.gameObject.SetActive(false);
			_btnEffect2.gameObject.SetActive(true);
		}
	}
	
	void SetSoundBgm()
	{
		if(Global.instance._soundBgm)
		{
			_btnBgm.gameObject.SetActive(true);
			_btnBgm2.gameObject.SetActive(false);
		}
		else
		{
			_btnBgm.gameObject.SetActive(false);
			_btnBgm2.gameObject.SetActive(true);
		}
	}
	
	void SetLineMsg()
	{
		if(DataManager.instance.userProfile.scoreInfo.receiveClover)
		{
			_btnLineMessage.gameObject.SetActive(true);
			_btnLineMessage2.gameObject.SetActive(false);
		}
		else
		{
			_btnLineMessage.gameObject.SetActive(false);
			_btnLineMessage2.gameObject.SetActive(true);
		}
	}
	
	void Start()
	{
		if(PopupCloverShop.instance != null)
			PopupCloverShop.instance.BtnClose();
		
		if(PopupCherryShop.instance != null)
			PopupCherryShop.instance.BtnClose();
		
		if(PopupJewelryShop.instance != null)
			PopupJewelryShop.instance.BtnClose();
		
		if (Global._newEvent <= PlayerPrefs.GetInt("_newEvent_", 0)) {
			DestroyImmediate(_newEvent.gameObject);
			_newEvent = null;
		}
		
		if (Global._newCaffe <= PlayerPrefs.GetInt("_newCaffe_", 0)) {
			DestroyImmediate(_newCaffe.gameObject);
			_newCaffe = null;
		}
		
		_textInfoUserId.text = "SNO: " + DataManager.instance.userProfile.sno;
		_textInfo.text = "VER: " + Global.appVersion.Trim() + "(BUILD" + Resources.Load<TextAsset>("revision").text.Trim() + ")"; 
		
		tutorial_play = false;
		
		_title.text = LanguagePack.GetString("OptionTitle");
		_btnPushText.text = LanguagePack.GetString("PushNotificationOption");
		_btnCloverMessageText.text = LanguagePack.GetString("CloverMessageOption");
		_btnEventText.text = LanguagePack.GetString("EventOption");
		_btnNoticeText.text = LanguagePack.GetString("NoticeOption");
		_btnHelpText.text = LanguagePack.GetString("HelpOption");
		_btnCreditText.text = LanguagePack.GetString("CreditOption");
		_btnTutorialText.text = LanguagePack.GetString("TutorialOption");
		_btnCouponText.text = LanguagePack.GetString("CouponOption");
		_btnLogoutText.text = LanguagePack.GetString("LogoutOption");
        _serviceInfoLabel.text = LanguagePack.GetString("SERVICE_INFO_LABEL");

        if (Global.osInfo == 1)
        {
            _btnEvent.gameObject.SetActive(false);
            _btnCustomerCenter.gameObject.SetActive(false);
            _btnCommunity.gameObject.SetActive(false);
            _lblCustomerCenter.gameObject.SetActive(true);
        }
        else
        {
            _lblCustomerCenter.gameObject.SetActive(false);
        }
		
		
		SetLineMsg();
		SetSoundBgm();
		SetSoundFx();
		
		if(Global._eventCoupon == false)
			_coupon.SetActive(false);
		
		PopupBaseStart(true);
		
	}
	
	public void Show()
	{
		_isVisible = true;
	}
	
	public void Hide()
	{
		_isVisible = false;
	}


	
	void BtnClose()
	{
        PopupBaseDestroy(false);
	}
	
	public void AnimationFinish()
	{
		base.gameObject.SetActive(false);
		M_UIManager._instance._isRankViewRotation = false;
	}
	
	void BtnEffect()
	{
		Global.instance._soundEffect = !Global.instance._soundEffect;
		
		if(Global.instance._soundEffect)
			SaveManager.SetInt("optionEff", 1);
		else
			SaveManager.SetInt("optionEff", 0);
		
		Global.AudioPlayButton();
		
		SetSoundFx();
	}
	
	void BtnBgm()
	{
		Global.instance._soundBgm = !Global.instance._soundBgm;
		
		if(Global.instance._soundBgm)
			SaveManager.SetInt("optionBgm", 1);
		else
			SaveManager.SetInt("optionBgm", 0);
		
		SetSoundBgm();
		
		if(Global.instance._soundBgm)
		{
			if(M_UIManager._instance != null)
				M_UIManager._instance.audio.Play();
		}
		else
		{
			if(M_UIManager._instance != null)
				M_UIManager._instance.audio.Stop();
		}
	}
	
	void OnClickReceiveCloverButton()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("kind", 1);
		bool clovers = !DataManager.instance.userProfile.scoreInfo.receiveClover;
		param.Add("value", clovers ? 1 : 0);
		
		CommandManager.instance.AddCommand("etc/setConfig.privilix", param, SetConfigResponseResult, true, null, null);
	}
	
	
	IEnumerator SetConfigResponseResult(int result, string responseString)
	{
		Debug.Log(GetType().ToString() + "::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - SendClover SetConfig Success");
		
		DataManager.instance.userProfile.scoreInfo.receiveClover = !DataManager.instance.userProfile.scoreInfo.receiveClover;
		SetLineMsg();
		
		yield return null;
	}
	
	PopupMessage _popupBtnLineMessage = null;
	
	void BtnLineMessage()
	{
		if(DataManager.instance.userProfile.scoreInfo.receiveClover)
		{
			PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_OptionMessageOnOff), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true); 
			_popupBtnLineMessage = popup;
			popup.receiveObj = this.gameObject;
			popup.functionYes = "OnLineMessage";
			popup.functionClose = "OnLineMessageClose";
			popup._okToYes = true;
			
			Vector3 vec = popup._btnYes.transform.localPosition;
			vec.x = 130.0f;
			popup._btnYes.transform.localPosition = vec;
			
			GameObject obj = GameObject.Instantiate(popup._btnYes.gameObject) as GameObject;
			obj.transform.parent = popup._btnYes.transform.parent;
			vec.x = -130.0f;
			obj.transform.localPosition = vec;
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<UIButtonPoko>().target = this.gameObject;
			obj.GetComponent<UIButtonPoko>().functionName = "OnLineMessageClose";
			
			obj.GetComponent<UIButtonPoko>().gameObject.SetActive(true);
			
			UISprite sprite = GetChildUISprite(obj);
			
			popup._buttonYes.text = LanguagePack.GetString("Yes");
			
			sprite.spriteName = "no_e";
		}
		else
		{	
			OnClickReceiveCloverButton();
			DataManager.instance.ShowLoading(1.0f);
		}
		SetLineMsg();
	}
	
	void OnLineMessageClose()
	{
		_popupBtnLineMessage.PopupBaseDestroy(false);
		SetLineMsg();
	}
	
	void OnLineMessage()
	{
		_popupBtnLineMessage.PopupBaseDestroy(false);
		
		OnClickReceiveCloverButton();
		DataManager.instance.ShowLoading(1.0f);
		SetLineMsg();
	}
	
	void BtnPush()
	{
	}
	
	
	
	public static bool tutorial_play = false;
	void BtnTutorial()
	{
		Global._isBossStage = false;
		ResetItem();
		tutorial_play = true;
		
		Global.LoadingScene("Game");
		TopUIManager.instance.HideAll();

	}

	void BtnCustomerCenter()
	{
        

	}
	
	void BtnEvent()
	{
		PlayerPrefs.SetInt("_newEvent_", Global._newEvent);
		
		if (_newEvent != null) {
			DestroyImmediate(_newEvent.gameObject);
			_newEvent = null;
		}
		
		if (ViewRank._instance._newOption != null)
		{
			if (Global._newCaffe <= PlayerPrefs.GetInt("_newCaffe_", 0)) {
				DestroyImmediate(ViewRank._instance._newOption.gameObject);
				ViewRank._instance._newOption = null;
			}
		}
		
		{
			string url = eventUrl;
			url = url.Replace("[0]", DataManager.instance.userProfile.sno.ToString());
			
			Application.OpenURL(url);
		}
	}
	
	void BtnNotice()
	{	
		PlayerPrefs.SetInt("_newCaffe_", Global._newCaffe);
		
		if (_newCaffe != null) {
			DestroyImmediate(_newCaffe.gameObject);
			_newCaffe = null;
		}
		
		if (ViewRank._instance._newOption != null)
		{
			if (Global._newEvent <= PlayerPrefs.GetInt("_newEvent_", 0)) {
				DestroyImmediate(ViewRank._instance._newOption.gameObject);
				ViewRank._instance._newOption = null;
			}
		}
	}

	void BtnCredit()
	{
		Global._isBossStage = false;
		ResetItem();
		Global._isCreditStage = true;
		
		Global.LoadingScene("Game");
		TopUIManager.instance.HideAll();
	}
	
	void BtnCoupon()
	{		
		if (Global._eventCoupon) {
			TopUIManager.instance.OpenPopupCoupon();
		} else {
			TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eCouponMessage_NoEvent),BoxType.eAllText_OK,string.Empty,false,"Prefab/PopupMessage",true); 
		}
	}
	
	void ResetItem()
	{
		PopupItemShopN._selectFriend = null;
		
		Global.PowerUpItemReset();
	}
	
	void BtnLogout()
	{
		PlatformManager.Instance.Logout();
	}
	
	void BtnSwitchAccount()
	{
		StartCoroutine(SwitchAccount());
	}

    private IEnumerator SwitchAccount()
    {
        yield return null;

        var decide = false;
        var switchAccount = false;

        System.Action onClickYes = () =>
        {
            switchAccount = true;
            decide = true;
        };

        System.Action onClickNo = () =>
        {
            switchAccount = false;
            decide = true;
        };

        StartCoroutine(DataManager.instance.ShowPopupQuestion(
            LanguagePack.GetString("SWITCH_ACCOUNT_AT_OPTION"),
            onClickYes,
            onClickNo));

        while (!decide)
        {
            yield return null;
        }

        if (switchAccount == true)
        {
            DataManager.instance.ShowLoading(1.0f);
            StartCoroutine(PlatformManager.Instance.LoginPlatform());

            while (true)
            {
                if (PlatformManager.Instance.IsPlatformLoginCompleted())
                {
                    break;
                }
                yield return null;
            }

            var dic = new Dictionary<string, object>();
            dic.Add("cid", DataManager.instance.GetGuestId());
            dic.Add("cidNew", PlatformManager.Instance.GetPlatformAccount());

            dic.Add("marketType", 5);

            CommandManager.instance.AddCommand("auth/changeNormalUser.privilix", dic, null, false, null, (_result, _responseBody) =>
            {
                if(_result == 1)
                {
                    var resData = PokopangJsonWrapper.Deserialize<ChangeNormalUserResponse>(_responseBody);
                    if(resData.code == 1)
                    {
                        var popup = TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("SWITCH_ACCOUNT_SUCCESS"), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
                        popup.receiveObj = this.gameObject;
                        popup.functionYes = "OnSwitchCompleted";
                    }
                    else
                    {
                        var market = LanguagePack.GetString(MarketType.UC.ToString());
                        var failString = LanguagePack.GetString(resData.message);
                        failString = failString.Replace("[0]", market);

                        TopUIManager.instance.OpenPopupMessage("ERROR", failString, BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
                    }
                }
            });
        }
    }

    void OnSwitchCompleted()
    {
        PlayerPrefs.SetInt("AUTO_LOGIN", 0);
        PlayerPrefs.Save();

        CommandManager.ReBoot();
    }
	
	UISprite GetChildUISprite(GameObject in_obj)
	{
		for(int i=0; i<in_obj.transform.childCount; i++)
		{
			if(in_obj.transform.GetChild(i).name == "Sprite (yes_e)")
			{
				return in_obj.transform.GetChild(i).GetComponent<UISprite>();
			}
		}
		
		for(int i=0; i<in_obj.transform.childCount; i++)
		{
			UISprite sprite = GetChildUISprite(in_obj.transform.GetChild(i).gameObject);
			if(sprite!=null)
				return sprite;
		}
		
		return null;
	}

    void BtnUnregister()
    {
        TopUIManager.instance.OpenPopupUnregister();
    }

    void PopupUnregisterYes()
    {
        
    }
	
	void Reboot()
	{
		SaveManager.DeleteAll();
		
		ViewLoad.IsWaitingStartButton = true;
		
		CommandManager.ReBoot();
	}
	
	IEnumerator CommandDelegate_Reset(int in_result, string in_data)
	{
		if(in_result == 1)
		{
			Invoke("Reboot", 0.1f);
		}
		yield return null;
	}
	
	void OpenDebugMenu()
	{
	}
	
}
