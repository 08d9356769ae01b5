/*
 * Drives one row of a ranking list. Start fills in the score, name, comment, animal icon and photo
 * over several staggered waits, in one of three modes: a best-score event row, the player's own
 * row with an editable comment, or another user's row. For other users, Reflesh sets up the clover
 * button from a cooldown end time saved per user. Update counts that cooldown down on a label,
 * calls Reflesh again once it passes, and hides the row after it has been off screen for half a
 * second. Sending a clover runs BtnClover, then a confirmation popup, then PopupSendClover, then a
 * server command, and SendCloverResultResponse handles the reply. OnSubmit sends the own-row
 * comment, which SetConfigResponseResult then keeps or reverts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using PokopangProtocols;

public class ItemRank : MonoBehaviour
{
    public UILabel textGrade;
    public UILabel textScore;
    public UITexture textureAnimal;
    public UISprite textureMedal;
    public UILabel textMessage;
    public UILabel _tm;

    [NonSerialized]
    public bool        isMyRank;
    [NonSerialized]
    public bool        myRankBS;
    [NonSerialized]
    public bool        rankEF;
    [NonSerialized] 
    public BlockType   bestAnimal;
        
    public UITexture   _photo;
    public UILabel     _name;

    [NonSerialized]
    public string _userMessage;
    private Texture    _photoTexture;
    [NonSerialized]
    public string _kakaoNo = "0";
    public GameObject  btnClover;    
    public UILabel     textTime;
    public GameObject  _commentIcon;
    public UIInput     inputText;
    [NonSerialized]
    public int         _timer;
    [NonSerialized]
    public UserProfile _profile;
    public UIButtonPoko _btnClover;


    bool _showText;
    /// <summary>
    /// Seconds the countdown label stays visible after BtnTimer shows it; Update lowers it every
    /// frame.
    /// </summary>
    float textTimeTimer = -1f;
    [NonSerialized]
    public int _eventFriendsIdx;
    

    /// <summary>
    /// A coroutine that builds the row step by step. The random waits mean rows created together do
    /// their steps on different frames.
    /// </summary>
    IEnumerator Start()
    {
        int bestScore = _profile.scoreInfo.bestScore;
        // The "#,#" format turns 0 into an empty string, so zero gets "NO SCORE" instead; 12345
        // shows as "12,345" with the culture's group separator.
        if (bestScore > 0)
            textScore.text = bestScore.ToString("#,#");
        else
            textScore.text = "NO SCORE";
        if(myRankBS)
        {
            string title = Global.instance.GetString(EString.eMyBestScoreEvent_Name);
            _name.text = title;
            
            string comment = Global.instance.GetString(EString.eMyBestScoreEvent_Comment);
            // Replaces the "[0]" placeholder in the localized comment with the current best score.
            comment = comment.Replace("[0]",Global._myBestScore.ToString());
            _tm.text =comment;
            
            if(_profile.scoreInfo != null)
            {
                // Shows the larger of the stored record and the default and saves it as the
                // previous best. For example, a record of 5000 against a default of 3000 shows
                // "5,000" and stores 5000.
                if(_profile.scoreInfo.recordScore > Global._myBestScoreDefault)
                {
                    textScore.text = _profile.scoreInfo.recordScore.ToString("#,#");
                    Global._beforeBestScore = System.Convert.ToInt32(_profile.scoreInfo.recordScore);
                }
                else
                {
                    textScore.text = Global._myBestScoreDefault.ToString("#,#");
                    Global._beforeBestScore = Global._myBestScoreDefault;
                }
            }
            else
            {
                textScore.text = Global._myBestScoreDefault.ToString("#,#");
                Global._beforeBestScore = Global._myBestScoreDefault;
            }
            
            IEnumerator e = DataManager.WWW_LoadImage(_profile._photoURL);
            while (e.MoveNext()) yield return e.Current;
            if (e.Current != null)
            {
                _photoTexture = e.Current as Texture;
                _photo.material = null;
                _photo.mainTexture = (Texture2D)_photoTexture;
                _photo.color = Color.white;
            }
            yield break;
            
        }
        else if(!isMyRank)
        {
            if(rankEF)
            {
                // Destroy on a component such as a UILabel removes only that component. btnClover
                // is a GameObject, so it goes entirely.
                Destroy(btnClover);
                Destroy(textGrade);
                Destroy(textTime);
                Destroy(textureMedal);
            }
            else
            {
                // Virtual friends and the player's own profile lose the clover button; every other
                // user gets the button state from Reflesh.
                if(_profile.isVirtualFriend)
                    Destroy(btnClover);
                textTime.gameObject.SetActive(false);
                if(_profile.sno == DataManager.instance.userProfile.sno)
                {
                    Destroy(btnClover);
                }
                else
                {
                    Reflesh();                            
                }
			}
        }
        else
        {
            // Own row: the comment input takes at most 13 characters and shows a localized prompt
            // while empty.
            inputText.characterLimit = 13;
            inputText.defaultText = Global.instance.GetString(EString.eRanking_Comment);
            inputText.value = string.Empty;
        }
        
        // When ranking comments are turned off, the comment widgets are removed, and the own row
        // moves its name and score into the freed space.
        if(!Global._rankComment && !myRankBS)
        {
            Destroy(_commentIcon);
            if(isMyRank && inputText != null)
                Destroy(inputText.gameObject);
            if(isMyRank)
            {
                _name.cachedTransform.localPosition = new Vector3(-80f,33.5f,-5f);
                textScore.cachedTransform.localPosition = new Vector3(-80f,0.0f,0.0f);
            }
            Destroy(textMessage.gameObject);
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f,0.3f));

        // An empty or null nickname keeps whatever text the label already had.
        if(_profile.nickName != null && _profile.nickName.Length > 0)
        {
            _name.text = _profile.nickName;
            yield return null;
            yield return null;
        }
        if(Global._rankComment && !myRankBS)
        {
            if(isMyRank && _userMessage != null && _userMessage.Length > 0)
            {
                inputText.value = _userMessage;
            }
            if(_userMessage != null && _userMessage.Length > 0)
            {
                textMessage.text = _userMessage;
                yield return null;
                yield return null;
            }
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f,0.5f));


        AnimalIconReflesh();
        
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f,0.3f));   
        // The photo is loaded the same way as in the best-score branch, after the icon has been
        // set.
        IEnumerator e2 = DataManager.WWW_LoadImage(_profile._photoURL);
        while (e2.MoveNext()) yield return e2.Current;
        if (e2.Current != null)
        {
            _photoTexture = e2.Current as Texture;
            _photo.material = null;
            _photo.mainTexture = (Texture2D)_photoTexture;
            _photo.color = Color.white;
        }

        SetMyText(_profile.scoreInfo.comment);

    }
    /// <summary>
    /// Shows the comment stored on the profile. On the own row an empty comment is replaced by the
    /// same prompt the input uses.
    /// </summary>
    void SetMyText(string str)
    {
        textMessage.text = _profile.scoreInfo.comment;
        
        if(isMyRank && textMessage.text.Equals(string.Empty)) textMessage.text = Global.instance.GetString(EString.eRanking_Comment);
    }

    public void AnimalIconReflesh()
    {
        // Bounds are exclusive: 101 through 303 load "AnimalIcon/" plus the enum name from
        // Resources, while 100 or 304 leave the current icon as it is.
        if((int)bestAnimal > 100 && (int)bestAnimal < 304 )
        {
            textureAnimal.material = null;
            textureAnimal.mainTexture = Resources.Load("AnimalIcon/"+bestAnimal.ToString()) as Texture;
            textureAnimal.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Sets the clover button for another user's row. It returns early for the own row, rankEF rows
    /// and the player's own profile.
    /// </summary>
    public void Reflesh()
    {
        if(isMyRank)
            return;
        if(rankEF)
            return;
        if(_profile.sno == DataManager.instance.userProfile.sno)
            return;

        // Reads the saved cooldown end, or 0 if none was saved.
        _timer = SaveManager.GetInt("Clover_"+_profile.sno,0);
        UISprite sprite = null;
        
        if(btnClover)
        {
            // The button's sprite is the first child of its first child.
            sprite = btnClover.transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
            // These three sno values keep the button exactly as the prefab set it up.
            if(_profile.sno == "0" ||  _profile.sno == "1" ||  _profile.sno == "2")
                return;
            // When sending is not allowed, the button is greyed out and its collider disabled, so
            // it takes no taps.
            if(!DataManager.instance.CanSend_CloverMessage(_profile))
            {
                sprite.spriteName = "btnCloverOff";
                sprite.width = 73;
                sprite.height = 64;
                _btnClover.collider.enabled = false;
                return;
            }
            else if(_timer == 0)
            {
                btnClover.GetComponent<UIButtonPoko>().functionName = "BtnClover";
                sprite.spriteName = "btnClover";
                sprite.width = 72;
                sprite.height = 84;
                textTime.gameObject.SetActive(false);
            }
            else if(Global.LeftTime(_timer) <= 0)
            {
                btnClover.GetComponent<UIButtonPoko>().functionName = "BtnClover";
                sprite.spriteName = "btnClover";
                sprite.width = 72;
                sprite.height = 84;
                SaveManager.DeleteKey("Clover_"+_profile.sno);
                textTime.gameObject.SetActive(false);
            }
            else
            {
                // The cooldown is still running. Taps show the countdown instead, and needReflesh
                // lets Update call Reflesh again once the time runs out.
                needReflesh = true;
                btnClover.GetComponent<UIButtonPoko>().functionName = "BtnTimer";
                textTime.color = Color.white;
                sprite.spriteName = "btnSended";
                sprite.width = 73;
                sprite.height = 64;
            }     
        }
    }

    /// <summary>
    /// Ignored until ViewRank.startWorkEnd is set; virtual friends open no profile popup.
    /// </summary>
    void BtnProfile()
    {
        if(!ViewRank.startWorkEnd) 
            return;
        if(_profile.isVirtualFriend)
            return;
        
        GameObject go = TopUIManager.instance.OpenPopupProfile();
        PopupProfile profile = go.GetComponent<PopupProfile>();
        profile._profile = _profile;
        Global.AudioPlayButton();
    }
    /// <summary>
    /// Toggles the countdown label. A shown label stays for 5.5 seconds, and Update fades it over
    /// the last half second.
    /// </summary>
    void BtnTimer()
    {
        if(!ViewRank.startWorkEnd) 
            return;
        
        _showText = !_showText;
        if(_showText)
        {
            textTimeTimer = 5.5f;
            textTime.color = Color.white;
            textTime.gameObject.SetActive(true);
            textTime.text = GetTime();
        }
        else
        {
            textTime.gameObject.SetActive(false);
        }
    }
    void BtnClover()
    {
        if(!ViewRank.startWorkEnd) 
            return;
        // Opens a confirmation popup. _autoYesDestroy set to false keeps it open until a response
        // handler calls ActionEnd, and pressing yes calls PopupSendClover on this object by name.
        _popup = TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eMessageBox_CloverSendSuccess_vFP), BoxType.eImageText_OK, "Clover", false, "Prefab/PopupMessage",true);
        _popup._autoYesDestroy = false;
        _popup.receiveObj = this.gameObject;
        _popup.functionYes = "PopupSendClover";
    }
    
    private PopupMessage _popup;
    /// <summary>
    /// Sending is checked again at confirm time, and bWaitSendClover drops extra taps while a
    /// request is in flight.
    /// </summary>
    void PopupSendClover()
    {
        if(DataManager.instance.CanSend_CloverMessage(_profile))
        {
            if(!bWaitSendClover)
            {
                bWaitSendClover = true;
                Dictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("fsno", string.Empty+_profile.sno);
                List<int> _exceptionListFriend = Global.MakeExceptionList(NetworkException.MsgTargetUserNotFound,NetworkException.MsgRecvDeny,NetworkException.MsgSendCoolTime);
                // The three listed exception codes go to the command manager with the request;
                // their replies come back to SendCloverResultResponse.
                CommandManager.instance.AddCommand("friends/sendClover.nhn", parameter, new CommandDelegate(SendCloverResultResponse), true, _exceptionListFriend);            
            }          
        }
        else
        {
            TopUIManager.instance.OpenPopupMessage("알림",Global.instance.GetString(EString.eMessageBox_MessageBlock), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage",true);
        }      
    }
    private bool bWaitSendClover = false;
    /// <summary>
    /// Every reply closes the popup and clears the in-flight flag.
    /// </summary>
    IEnumerator SendCloverResultResponse(int in_result, string in_data)
    {
        _popup.ActionEnd();
        bWaitSendClover = false;
        // On success, the server's fp and clover balances are applied, the button switches to
        // countdown mode, and the cooldown is saved as now plus 18000 seconds, which is 5 hours.
        if (in_result == 1)
        {
            SendCloverResponse response = PokopangJsonWrapper.Deserialize<SendCloverResponse>(in_data);
            Global._FPoint = response.balance.fp;
            Global.instance.CloverSet(response.balance.clover);
            
            UISprite sprite = btnClover.transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
            sprite.spriteName = "btnSended";
            sprite.width = 73;
            sprite.height = 64;
            btnClover.GetComponent<UIButtonPoko>().functionName = "BtnTimer";
            
            _timer = Global.GetTime() + 60 * 60 * 5;
            SaveManager.SetInt("Clover_"+_profile.sno,_timer);
        }
        else if(in_result == 0)
        {
            ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
            // Error codes 33, 34 and 35 show the server's message; other codes and other result
            // values show nothing more.
            if (errMsg.code == 35)
            {
                TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message, BoxType.eImageText_OK, "ERROR", false, "Prefab/PopupMessage",true);
                MyDebugLogger.Log ("GameManager::" + new StackFrame (0, true).GetMethod ().Name + " - errMsg.code : " + errMsg.code + " - errMsg.message : " + errMsg.message);
            }
            else if(errMsg.code == 34 || errMsg.code == 33)
            {
                TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message, BoxType.eImageText_OK, "ERROR", false, "Prefab/PopupMessage",true);
            }
        }

        yield return null;
    }
    
    /// <summary>
    /// Handles a reply shaped as Protocol_CloverSend. A sent value of 0 starts a one-hour cooldown
    /// and shows the countdown. Any other value is used as the send time, one hour is added to it,
    /// and Reflesh redraws the button.
    /// </summary>
    IEnumerator CommandDelegate_Sendclover(int in_result, string in_data) 
    {
        _popup.ActionEnd();
        if(in_result == 1)
        {
            Protocol_CloverSend data = PokopangJsonWrapper.Deserialize<Protocol_CloverSend>(in_data);
            if(data.sent == 0)
            {
                UISprite sprite = btnClover.transform.GetChild(0).GetChild(0).GetComponent<UISprite>();
                sprite.spriteName = "btnSended";
                sprite.width = 73;
                sprite.height = 64;
                btnClover.GetComponent<UIButtonPoko>().functionName = "BtnTimer";
                _timer = Global.GetTime() + (60 * 60);
                SaveManager.SetInt("Clover_"+_profile.sno,_timer);
                BtnTimer();
            }
            else
            {
                _timer = data.sent + (60 * 60);
                SaveManager.SetInt("Clover_"+_profile.sno,_timer);

                Reflesh();
                TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_CloverSendFail), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage",true);
            }
            
            Global._FPoint = data.fp;
            Global.instance.CloverSet(data.clover);
        }

        yield return null;
    }

    /// <summary>
    /// Destroys the downloaded photo texture with the row. The true argument also allows destroying
    /// asset objects.
    /// </summary>
    void OnDestroy()
    {
        if(_photoTexture != null) 
            DestroyImmediate(_photoTexture, true);
    }

    private bool needReflesh = false;
    /// <summary>
    /// The last whole second shown, so the countdown text is rebuilt at most once per second.
    /// </summary>
    int sTime = 0;
    float hideTimer = 0.0f;
    public delegate void onCompleteDele(string result); 

    void Update()
    {
        if(!rankEF)
        {
            if(isMyRank == false && _profile.sno != DataManager.instance.userProfile.sno)
            {        
                // Tests the label component's enabled flag, not whether its GameObject is active.
                if(textTime.enabled && _timer != 0)
                {  
                    int t = (int)Time.time;
                    if(t != sTime)
                    {
                        sTime = t;
                        textTime.text = GetTime();
                    }
                }

                if(textTime.enabled)
                {
                    textTimeTimer -= Time.deltaTime;
                    if(textTimeTimer <= 0)
                    {
                        _showText = false;
                        textTime.gameObject.SetActive(false);
                    }
                    else if(textTimeTimer <= 0.5f)
                    {
                        // Fades over the last half second: with 0.25 s left, alpha is 0.5.
                        textTime.color = new Color(1.0f,1.0f,1.0f,textTimeTimer * 2);
                    }
                }
                // Uses strictly less than 0, while Reflesh re-arms at 0 or less, so the call that
                // follows always finds the cooldown over.
                if(needReflesh && Global.LeftTime(_timer) < 0)
                {
                    Reflesh();
                }
            }		
        }

        // A row more than 2 world units above or below the origin for over 0.5 s is deactivated,
        // and only when Add reports it was newly added to ViewRank's hide set. Coming back inside
        // the band resets the timer.
        if(transform.position.y > 2.0f)
        {
            hideTimer += Time.deltaTime;
            if(hideTimer > 0.5f && ViewRank._instance._itemHideSet.Add(this.gameObject))
                gameObject.SetActive(false);
        }
        else if(transform.position.y < -2.0f)
        {
            hideTimer += Time.deltaTime;
            if(hideTimer > 0.5f && ViewRank._instance._itemHideSet.Add(this.gameObject))
                gameObject.SetActive(false);       		
        }
        else
            hideTimer = 0.0f;
    }
    
	/// <summary>
	/// Own row only. The text is validated and clipped, then sent only when it differs from both
	/// the saved comment and the placeholder prompt.
	/// </summary>
	public void OnSubmit()
	{
        if(isMyRank)
        {
           StringValidator s = new StringValidator();
           string inputCommentText = textMessage.text;
           if (inputCommentText != null && s.IsValid(inputCommentText))
           {
                inputCommentText = QuanelioPluginManager.instance.ClipString(inputCommentText, 0);
                if (!string.Equals(inputCommentText, DataManager.instance.userProfile.scoreInfo.comment) && 
                    !string.Equals(inputCommentText, inputText.defaultText))
                {
                    inputText.value = inputCommentText;
                    textMessage.text = inputCommentText;
                    
                    // Keeps the second copy of the player's row that ViewRank holds showing the
                    // same text.
                    if(ViewRank._instance._myDownRankItem != null)
                    {
                        ViewRank._instance._myDownRankItem.textMessage.text = inputCommentText;
                    }

                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    // The labels already show the new text, but _userMessage keeps the old one
                    // until the server confirms, so SetConfigResponseResult can revert to it.
                    parameters["kind"] = 2;
                    parameters["value"] = inputCommentText;
                    List<int> _exceptionList = Global.MakeExceptionList(NetworkException.Prohibit);
                    CommandManager.instance.AddCommand("etc/setConfig.nhn", parameters, new CommandDelegate(SetConfigResponseResult), true, _exceptionList);            
                }
                
            }
            else
            {
                UnityEngine.Debug.Log("ItemRank::"+ new StackFrame (0, true).GetMethod ().Name + " - " + s.GetErrorMessage());
                TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("InvalidCharacterDetected"), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage",true);
            }
        }
	}
	/// <summary>
	/// Formats the remaining cooldown as hours:minutes:seconds with hours unpadded, e.g. 3725
	/// seconds gives "1:02:05".
	/// </summary>
	string GetTime()
	{
		int sec = Global.LeftTime(_timer);
		string time = string.Format("{0}", sec / 3600);
		int temp2 = sec % 3600;
		time += ":" + string.Format("{0:D2}", temp2 / 60);
		time += ":" + string.Format("{0:D2}", temp2 % 60);
		return time;
	}

    IEnumerator SetConfigResponseResult(int result, string responseString)
    {
        // Success keeps the edited text both in the user profile and in _userMessage.
        if (result == 1)
        {
            DataManager.instance.userProfile.scoreInfo.comment = textMessage.text;
            this._userMessage = textMessage.text;
        }
        else if (result == 0)
        {
            ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(responseString);
            //if error occurred then revert to original text
            if (errMsg.code == 9)
            {
                textMessage.text = this._userMessage;
                inputText.value = this._userMessage;
                TopUIManager.instance.OpenPopupMessage("INFO",errMsg.message, BoxType.eImageText_OK, "ERROR", false, "Prefab/PopupMessage",true);
            }
        }

        yield return null;
    }
    
    /// <summary>
    /// Fills an existing row from a new score record: it sets the comment and animal, then redraws
    /// the icon and the clover button.
    /// </summary>
    public void SetItemInfo(GameScoreInfo gi)
    {
        this._userMessage = gi.comment;
        this.SetMyText(gi.comment);
        this.bestAnimal = gi.lastAnimal;
        
        this.AnimalIconReflesh();
        this.Reflesh();
    }
}
