/*
 * Runs the ranking lobby screen. Start first reloads level and shop master data and fetches friend
 * info, then shows a chain of popups one at a time, each awaited by polling a flag. After that it
 * sets startWorkEnd, which unlocks the buttons. LoadItem splits the score list into an upper queue
 * and a lower queue, and Update turns them into ranking rows only as the grid scrolls. Rows whose
 * friend details are not yet known are batched and fetched after two seconds. Popups call back
 * into this object by method name, and those methods flip the flags the coroutines wait on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PokopangProtocols;

public class ViewRank : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static OpenPopupMission uses it to route the
    /// popup's OK button back to a live lobby.
    /// </summary>
    public static ViewRank _instance;

    public UIButtonPoko _btnStart;

    public UISprite[] _lifeClover;
    public UILabel _lblCloverInfo;
    public UILabel _lblClover1Time0;
    public UILabel _lblClover1Time1;
    public UILabel _lblClover1Time2;
    public UISprite _CloverInfinite;
    public UISprite _Clover1DayTime;

    public Transform _gridTransform;

    [NonSerialized]
    public int _grade;
    [NonSerialized]
    public double _score = 0;
    [NonSerialized]
    public long _memberNo;
    [NonSerialized]
    public bool _isVisible = false;

    public GameObject _fpPointRoot;
    public GameObject _rankItemPrefabEF;
    public GameObject _rankItemMyPrefabBS;
    public GameObject _rankItemPrefab;
    public GameObject _rankItemMyPrefab;
    public GameObject _inviteItemPrefab;

    public UIGrid _grid;
    public UIPanel _clippedViewPanel;
    public UILabel _fpPoint;

    public UILabel _titleDay;
    public UILabel _dayCount;

    /// <summary>
    /// Set by MakeItem to the row built for the local player's own score entry, found by comparing
    /// its sno with the player's profile.
    /// </summary>
    [NonSerialized]
    public ItemRank _myUpRankItem = null;
    [NonSerialized]
    public ItemRank _myDownRankItem = null;
    /// <summary>
    /// Pairs a created row with the score info it displays, so a later friend-info response can
    /// update the data and redraw the same row.
    /// </summary>
    private class RANK_DATA
    {
        public ItemRank item;
        public GameScoreInfo in_score;
    }
    /// <summary>
    /// Keyed by sno. MakeItem adds at most one entry per sno and never removes it, so a user is
    /// queued for a detail request only once per screen.
    /// </summary>
    private Dictionary<string, RANK_DATA> m_dicItem = new Dictionary<string, RANK_DATA>();

    /// <summary>
    /// Rows placed above index 0 (negative indices). Update takes them from the end of this list,
    /// so its last element sits nearest the top of the lower list.
    /// </summary>
    private List<GameScoreInfo> _scoreListUp = new List<GameScoreInfo>();
    /// <summary>
    /// Rows placed from index 0 downward. Update takes them from the front, so their order here is
    /// the order on screen.
    /// </summary>
    private List<GameScoreInfo> _scoreListDown = new List<GameScoreInfo>();
    /// <summary>
    /// While true, no invite row can be added. LoadItem sets it false and Update sets it true again
    /// after adding one invite row, so exactly one appears, below the last lower row.
    /// </summary>
    private bool _makeItemInvite = true;

    /// <summary>
    /// Stays true until the first ViewRank is destroyed, so the notice popups and last-week ranking
    /// in Start appear only on the first visit in a run.
    /// </summary>
    public static bool firstRank = true;

    public UILabel _textMessageCount;
    public GameObject _spriteMessageCount;
    /// <summary>
    /// Starts at -1 so the first Update after data load differs from any count written by
    /// GetMsgBoxListResponseResult, which is zero or more, and draws the badge.
    /// </summary>
    private int _sMessagCount = -1;
    
    public UISprite[] _btnBackground;
    public UILabel _title;

    public UISprite _fpAnimalEvent;
    public BoxCollider _collFpAnimalEvent;
    public GameObject _eventShop;

    public UISprite _newOption;

    public UIButtonPoko _btnLeague;
    public UIButtonPoko _btnInvite;
    public UIButtonPoko _btnInvite2;
    public UIButtonPoko _btnAttendance;
    public GameObject _btnWorldCup;

    private bool freeSummonShowPopup = false;
    /// <summary>
    /// Static bonus amount read by Start to show the level-up popup. Start resets it to 0 after the
    /// player confirms, so the popup is shown once per bonus.
    /// </summary>
    public static int levelUpBonus = 0;
    private bool levelUpBonusPopup = false;
    /// <summary>
    /// Static, so the FP animal event popup at the end of Start appears at most once per run,
    /// however often the lobby is reopened.
    /// </summary>
    private static bool showFpAnimalEvent = true;
    /// <summary>
    /// False from Awake until Start has finished its popup chain. Every guarded button handler
    /// returns early while it is false.
    /// </summary>
    public static bool startWorkEnd = false;

    /// <summary>
    /// Registers the singleton and resets the start-up flags. It hides the FP point group until
    /// Start turns it back on, shows the attendance button only when the login response carries an
    /// attendance reward, and fades in from black over 1.5 seconds.
    /// </summary>
    private void Awake()
    {
        MyDebugLogger.Log("ViewRank.Awake");
        _instance = this;
        _isVisible = true;
        startWorkEnd = false;
        _fpPointRoot.SetActive(false);
        PopupOption.tutorial_play = false;
        Global._isCreditStage = false;

        _btnLeague.gameObject.SetActive(false);
        _btnInvite.gameObject.SetActive(true);
        _btnInvite2.gameObject.SetActive(true);
        _btnAttendance.gameObject.SetActive(Global.loginResponse.attendReward != null);

        CameraFade.StartAlphaFade(Color.black, true, 1.5f);
    }
    /// <summary>
    /// Target of a popup callback by name; sets the static cPopupTheme flag.
    /// </summary>
    void PopupThemeEvent()
    {
        cPopupTheme = true;
    }
    /// <summary>
    /// Named as functionYes on both level popups in Start; Start polls levelUpBonusPopup until this
    /// runs.
    /// </summary>
    void PopupLevelUpBonus()
    {
        levelUpBonusPopup = true;
    }
    /// <summary>
    /// Clearing firstRank here makes later lobby visits skip the notice and last-week popups.
    /// </summary>
    void OnDestroy()
    {
        firstRank = false;
        _instance = null;
    }
    /// <summary>
    /// Static: only the first SendRequestFriendList call in a run appends friend snos; later calls
    /// send just the player's own sno.
    /// </summary>
    private static bool ms_bRequestFriendList = false;
    public void RefleshEventState()
    {
    }

    /// <summary>
    /// Steps run strictly in order: data reload, friend info, badges and event icons, reset
    /// countdown, row queues, notices, last-week ranking, level popups, attendance, tutorials,
    /// review, and finally startWorkEnd with the closing event popups.
    /// </summary>
    IEnumerator Start()
    {
        UCGameSdk.showFloatButton(100, 20, true);

        MyDebugLogger.Log("ViewRank.Start");
        // ランキングのために最新のデータを取り直す
        {
            // Reloads only the Level and ShopInfo tables, then waits frame by frame for the data
            // manager's completion flag, because the ranking needs the fresh data.
            yield return StartCoroutine(DataManager.instance.ReloadMasterData(new MasterDataType[] { MasterDataType.Level, MasterDataType.ShopInfo }));
            while (true)
            {
                if (DataManager.instance.dataManagerInfoLoadCompleted)
                    break;
                yield return null;
            }
        }

        {
            // bWaitResponse is cleared only by GetFriendInfoListResponseResult when the reply
            // parses; until then this loop keeps yielding and nothing below runs.
            SendRequestFriendList();
            while (bWaitResponse)
                yield return null;
        }

        RefreshMsgBoxListCount();
        // The new-option badge stays only when a global event or cafe counter is higher than the
        // value saved in PlayerPrefs; otherwise it is destroyed.
        int _newEvent = PlayerPrefs.GetInt("_newEvent_", 0);
        int _newCaffe = PlayerPrefs.GetInt("_newCaffe_", 0);
        if (Global._newEvent > _newEvent || Global._newCaffe > _newCaffe)
        {
        }
        else
        {
            if (_newOption)
            {
                DestroyImmediate(_newOption.gameObject);
                _newOption = null;
            }
        }

        // The event shop icon is kept only if at least one animal is open, marked new and not yet
        // upgraded.
        bool new_animal = false;
        foreach (var info in Global.instance._animalLevelData)
        {
            if (info.open && info.isNew && info.upgrade == 0)
            {
                new_animal = true;
                break;
            }
        }
        if (!new_animal)
        {
            DestroyImmediate(_eventShop);
        }

        _fpPointRoot.SetActive(true);
        // With no active bear event, the event sprite is removed and its collider disabled so it
        // can no longer be tapped; RefleshFPAnimal does the same later.
        if (Global.fpEventBear == 0)
        {
            _collFpAnimalEvent.enabled = false;
            Destroy(_fpAnimalEvent.gameObject);
            _fpAnimalEvent = null;
        }

        if (Global._ed > 0)
        {
            _btnWorldCup.gameObject.SetActive(true);
        }
        else
        {
            _btnWorldCup.gameObject.SetActive(false);
        }

        Global.instance.RefleshClover();
        _fpPoint.text = Global._FPoint.ToString();
        _btnStart.nextClickDelay = 1.0f;
        RefleshEventState();
        // serverTime is in seconds. Multiplying by 10,000,000 in long turns it into ticks (100 ns
        // each) added to the base date. The 9 hours are added after that.
        DateTime now = new DateTime(Global.dtDateTime.Ticks + Global.serverTime * 10000000L);

        now = now.AddHours(9);

        // Time left until the weekly rank reset, measured from the adjusted server time above.
        TimeSpan deltaTime = Global.GetRankResetTime() - now;

        // Only the largest nonzero unit is shown. For example 1 day 5 hours gives the day count
        // "1", 0 days 3 hours gives "3" hours, and anything under an hour shows minutes.
        int day = deltaTime.Days;
        int hour = deltaTime.Hours;
        int minite = deltaTime.Minutes;

        _dayCount.text = LanguagePack.GetString("DayCount");

        if (day > 0)
        {
            _titleDay.text = day.ToString() + LanguagePack.GetString("ViewRank_Day");
        }
        else if (hour > 0)
        {
            _titleDay.text = hour.ToString() + LanguagePack.GetString("ViewRank_Hour");
        }
        else
        {
            _titleDay.text = minite.ToString() + LanguagePack.GetString("ViewRank_Minute");
        }

        // Only fills the two row queues; the rows themselves are built in Update as the grid
        // scrolls.
        LoadItem();

        List<XML_NoticeItem> present_List = new List<XML_NoticeItem>();
        // 공지팝업
        if (firstRank)
        {
            if (DataManager.instance.notice != null)
            {
                foreach (var n in DataManager.instance.notice)
                {
                    // Notices with marketType 1 are skipped on Android and marketType 2 on iPhone.
                    if (n.marketType == 1 && Application.platform == RuntimePlatform.Android)
                        continue;
                    if (n.marketType == 2 && Application.platform == RuntimePlatform.IPhonePlayer)
                        continue;

                    string nameNotice = n.contentImage;
                    // A per-notice value saved under "notice_" plus the image name is compared
                    // with GetTime9. Only a lower value opens the popup, and the loop waits until
                    // that popup closes, so notices appear one at a time.
                    int viewDay = SaveManager.GetInt("notice_" + nameNotice, 0);
                    if (viewDay < Global.GetTime9())
                    {
                        var popup = TopUIManager.instance.OpenPopupNotice();
                        popup._notice = n;
                        while (true)
                        {
                            if (PopupNotice.instance == null)
                                break;
                            yield return null;
                        }
                    }
                }
            }
        }

        if (firstRank)
        {
            // Shown only on the first visit, and only if the player has a nonzero best score last
            // week.
            yield return StartCoroutine(ShowPopupLastWeekRanking());
        }

        {
            yield return null;
            yield return null;
        }

        // The level and bonus fill the [0] and [1] slots. The close button is destroyed so OK,
        // which calls PopupLevelUpBonus, is the only way out. A particle effect plays until then.
        if (levelUpBonus > 0)
        {
            string messge = Global.instance.GetString(EString.eMessageBox_LevelupCherry);
            messge = messge.Replace("[0]", Global._level.ToString());
            messge = messge.Replace("[1]", levelUpBonus.ToString());

            PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO", messge, BoxType.eImageText_OK, "Cherry");
            popup.receiveObj = this.gameObject;
            popup.functionYes = "PopupLevelUpBonus";
            Destroy(popup._btnClose.gameObject);

            AudioClip fanfare_S = Resources.Load("Audio/fanfare_S") as AudioClip;
            Global.AudioPlay(fanfare_S);

            GameObject particle = null;
            GameObject particlePrefab = Resources.Load("Prefab/Particle CherryOne") as GameObject;
            particle = null;
            particle = Instantiate(particlePrefab) as GameObject;
            particle.transform.position = new Vector3(0f, 2.5f, 2.3f);

            while (true)
            {
                if (levelUpBonusPopup == true)
                    break;
                yield return null;
            }

            if (particle != null)
            {
                Destroy(particle);
            }

            levelUpBonus = 0;
        }
        else if (Global._level % 10 == 8 && Global._userExp == 0)
        {
            string messge = Global.instance.GetString(EString.eMessageBox_MoreTwoLevelCherry);
            messge = messge.Replace("[0]", (((1 + Global._level / 10) * 10).ToString()));
            messge = messge.Replace("[1]", (2000 + (Global._level / 10) * 1000).ToString());
            PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO", messge, BoxType.eImageText_OK, "CherryGet");
            popup.receiveObj = this.gameObject;
            popup.functionYes = "PopupLevelUpBonus";
            Destroy(popup._btnClose.gameObject);

            while (true)
            {
                if (levelUpBonusPopup == true)
                    break;
                yield return null;
            }
        }

        // Opens the attendance popup if it has not been shown yet and waits until the global flag
        // reports it shown.
        if (!Global.instance.showAttendancePopup)
        {
            TopUIManager.instance.OpenPopupAttendanceEvent();
            while (!Global.instance.showAttendancePopup)
                yield return null;
        }

        int[] pCount = new int[9];
        if (present_List.Count > 0)
        {
            for (int i = 0; i < pCount.Length; i++)
            {
                if (pCount[i] > 0)
                {
                    PopupMessage popup = null;
                    receivePresent = false;
                    if (i == 0)
                    {
                        string text = Global.instance.GetString(EString.eEventPresent_Diamond);
                        text = text.Replace("[0]", pCount[i].ToString());
                        popup = TopUIManager.instance.OpenPopupMessage("EVENT", text, BoxType.eImageText_OK, "Gem");
                        Global._gemCount += pCount[i];
                    }
                    else if (i == 1)
                    {
                        string text = Global.instance.GetString(EString.eEventPresent_Cherry);
                        text = text.Replace("[0]", pCount[i].ToString());

                        popup = TopUIManager.instance.OpenPopupMessage("EVENT", text, BoxType.eImageText_OK, "Cherry");
                        Global._allCherryCount += pCount[i];
                    }
                    else if (i == 2)
                    {
                        string text = Global.instance.GetString(EString.eEventPresent_Clover);
                        text = text.Replace("[0]", pCount[i].ToString());

                        popup = TopUIManager.instance.OpenPopupMessage("EVENT", text, BoxType.eImageText_OK, "Clover");
                        Global.instance.CloverAdd(pCount[i]);
                    }
                    else
                    {
                        popup = TopUIManager.instance.OpenPopupMessage("EVENT", Global.instance.GetString(EString.eEventPresent_Item), BoxType.eImageText_OK, "TipItemShop");
                        Global.freeItem[i - 3] += pCount[i];
                    }

                    popup._audioEvent = true;
                    popup.receiveObj = this.gameObject;
                    popup.functionYes = "ReceivePresent";
                    Destroy(popup._btnClose.gameObject);

                    while (true)
                    {
                        if (receivePresent)
                            break;
                        yield return null;
                    }
                }
            }
        }

        if (PopupUpgradeShopN.freeSummon && freeSummonShowPopup)
        {
            receivePresent = false;
            PopupMessage popup = TopUIManager.instance.OpenPopupMessage("EVENT", Global.instance.GetString(EString.eEventPresent_Summon), BoxType.eImageText_OK, "Happy");

            popup._audioEvent = true;
            popup.receiveObj = this.gameObject;
            popup.functionYes = "ReceivePresent";
            popup.functionClose = "ReceivePresent";
            Destroy(popup._btnClose.gameObject);

            while (true)
            {
                if (receivePresent)
                    break;
                yield return null;
            }
        }

        // Any of the three tutorial flags opens the same tutorial menu.
        if (Global.instance._tutorialItemShop)
        {
            TopUIManager.instance.OpenPopupTutorialMenu();
        }
        else if (Global.instance._tutorialBlockUpgrade || Global.instance._tutorialAnimalBuy)
        {
            TopUIManager.instance.OpenPopupTutorialMenu();
        }

        // Asks for a review after a level-up once the level is 4 or more, the reward has not been
        // claimed and nothing is saved under the key. Yes goes through ReviewYes and its server
        // reply, close goes through ReviewNo; both end the wait by setting bPopupReview.
        if (Global.scene_levelUp && Global.bReviewEvent && Global._level >= 4 && Global._freview <= 0 && !SaveManager.HasKey("_showRev__") && !SaveManager.HasKey("_showRev__"))
        {
            DataManager.instance.bPopupReview1 = true;
            DataManager.instance.bPopupReview2 = true;
            {
                bPopupReview = false;
                PopupMessage popup = null;

                popup = TopUIManager.instance.OpenPopupMessage("REVIEW EVENT", Global.instance.GetString(EString.eMessageBox_MarketPoint), BoxType.eImageText_OK, "Cherry");
                popup.receiveObj = this.gameObject;
                popup.functionYes = "ReviewYes";
                popup.functionClose = "ReviewNo";

                while (true)
                {
                    if (bPopupReview == true)
                        break;
                    yield return null;
                }
            }
        }
        // Set before the last popups because their callbacks, such as FpAnimalEvent going to
        // BtnFpEvent, are ignored while startWorkEnd is false.
        startWorkEnd = true;

        if (PopupUpgradeShopN.freeSummon && freeSummonShowPopup)
        {
            TopUIManager.instance.OpenUpgradeShopWindow();
        }
        else if (Global._FPoint >= PopupFPAnimalEvent.GetFpAnimalPrice() && Global.fpEventBear > 0 && PopupBase.sDepthCount == 0 && showFpAnimalEvent && Global._level > 4)
        {
            PopupMessage popup = null;

            popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eEventSummer_Complete), BoxType.eImageText_OK, "block1000");
            popup.receiveObj = this.gameObject;
            popup.functionYes = "FpAnimalEvent";
            popup._imageDir = "Texture/Animal/";

            showFpAnimalEvent = false;

        }
    }

    /// <summary>
    /// Finds the player's own entry in last week's list by sno. It stops if there is none or the
    /// best score is 0; otherwise it opens the popup and waits for its end flag.
    /// </summary>
    private IEnumerator ShowPopupLastWeekRanking()
    {
        GameScoreInfo userGameScoreInfo = DataManager.instance.lastWeekScoreList.Find(gsi => gsi.userProfile.sno == DataManager.instance.userProfile.sno);
        if (userGameScoreInfo == null || userGameScoreInfo.bestScore == 0) yield break;

        if (0 < DataManager.instance.lastWeekScoreList.Count)
        {
            TopUIManager.instance.OpenPopupLastRanking();

            while (true)
            {
                if (PopupLastWeekRanking._end == true)
                    break;
                yield return null;
            }
        }
    }
    /// <summary>
    /// Seconds per day and per hour, used by the two helpers below.
    /// </summary>
    private int DAY = 86400;
    private int HOUR = 3600;
    /// <summary>
    /// Whole days in a count of seconds; for example 90000 gives 1.
    /// </summary>
    private int GetDay(int epochTime)
    {
        return epochTime / DAY;
    }
    /// <summary>
    /// Hour within the day; for example 90000 gives (90000 % 86400) / 3600 = 3600 / 3600 = 1.
    /// </summary>
    private int GetHour(int epochTime)
    {
        return (epochTime % DAY) / HOUR;
    }
    /// <summary>
    /// Public so other code can drop the event icon once the bear event ends. The null check makes
    /// repeated calls harmless.
    /// </summary>
    public void RefleshFPAnimal()
    {
        if (Global.fpEventBear == 0)
        {
            if (_fpAnimalEvent != null)
            {
                _collFpAnimalEvent.enabled = false;
                Destroy(_fpAnimalEvent.gameObject);
                _fpAnimalEvent = null;
            }
        }
    }
    void FpAnimalEvent()
    {
        BtnFpEvent();
    }

    private bool receivePresent = false;
    /// <summary>
    /// Popup callback by name that ends the waits on receivePresent in Start.
    /// </summary>
    void ReceivePresent()
    {
        receivePresent = true;
    }

    /// <summary>
    /// Sends an empty claim request; the reward, unblocking and store page are all handled in
    /// CommandDelegate_Review.
    /// </summary>
    void ReviewYes()
    {
        Dictionary<string, object> requst = new Dictionary<string, object>();
        CommandManager.instance.AddCommand("etc/recvReviewRwd.privilix", requst, CommandDelegate_Review);
    }
    public static bool bPopupReview = false;
    void ReviewNo()
    {
        bPopupReview = true;
    }
    /// <summary>
    /// On result 1 it marks the review done, which stops Start's review condition, takes the cherry
    /// balance from the server coin value and adds one clover. Whatever the result, it releases
    /// Start's wait and opens the store page for the platform; on Android the page depends on
    /// Global._isNstore.
    /// </summary>
    IEnumerator CommandDelegate_Review(int in_result, string in_data)
    {
        if (in_result == 1)
        {
            Global._freview = 1;
            RecvReviewRwdResponse recv = PokopangJsonWrapper.Deserialize<RecvReviewRwdResponse>(in_data);
            Global._allCherryCount = recv.balance.coin;
            Global.instance.CloverAdd(1);
        }

        bPopupReview = true;
        DataManager.instance.bPopupReview1 = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Global._isNstore)
            {
                Application.OpenURL("http://m.nstore.naver.com/appstore/web/detail.privilix?productNo=1455485");
            }
            else
            {
                Application.OpenURL("http://link.example/a8c");
            }
        }
        else
        {
            Application.OpenURL("https://itunes.apple.com/us/app/pokopang-for-kakao/id709185051?l=ko&ls=1&mt=8");
        }

        yield return null;
    }
    /// <summary>
    /// Static flag set by PopupThemeEvent or by a successful CommandDelegate_ThemeEvent reply.
    /// </summary>
    public static bool cPopupTheme = false;
    IEnumerator CommandDelegate_ThemeEvent(int in_result, string in_data)
    {
        if (in_result == 1)
        {
            cPopupTheme = true;
        }
        yield return null;
    }

    void BtnMissionInfo()
    {
        if (!startWorkEnd)
            return;

        OpenPopupMission();
    }

    /// <summary>
    /// Static so it can be opened without a lobby instance. When daily missions are off it only
    /// shows the unlock hint and returns.
    /// </summary>
    public static void OpenPopupMission()
    {
        if (!Global._dailyMissionOn)
        {
            GameObject popupMission = TopUIManager.instance.OpenPopupMessage("DAILY MISSION", LanguagePack.GetString("Mission_Level3"), BoxType.eImageText_OK, "TipMission").gameObject;
            PopupMessage popupMissionM = popupMission.GetComponent<PopupMessage>();
            return;
        }

        string text = string.Empty;
        PopupMessage popupMission_ = null;
        
        long currCnt = Global._dailyMissionCount;
        // The count is clamped to the target. Count 12 with target 10 gives "(10/10)", and N0 adds
        // group separators, so 1500 prints as "1,500" in a culture that uses commas.
        if (currCnt > Global._dailyMissionTarget) currCnt = Global._dailyMissionTarget;
        string missionCountString = "(" + string.Format("{0:N0}", currCnt) + "/" + string.Format("{0:N0}", Global._dailyMissionTarget) + ")";

        MissionType type = (MissionType)Global._dailyMissionType;
        // A clear flag of 2 or a negative type shows the generic info text. Types 1 and 2 are
        // checked as raw numbers before the enum cases below.
        if (Global._dailyMissionClearFlag == 2 || Global._dailyMissionType < 0)
        {
            text = LanguagePack.GetString("MissionPopup_Info");
            popupMission_ = TopUIManager.instance.OpenPopupMessage("DAILY MISSION", text, BoxType.eImageText_OK, "TipMission").GetComponent<PopupMessage>();
        }
        else if (Global._dailyMissionType == 1)
        {
            text = LanguagePack.GetString("MissionPopup_Score");
            text = text.Replace("[0]", string.Format("{0:N0}", Global._dailyMissionTarget));
            popupMission_ = TopUIManager.instance.OpenPopupMessage("DAILY MISSION", text, BoxType.eImageText_OK, "MissionScore").GetComponent<PopupMessage>();
        }
        else if (Global._dailyMissionType == 2)
        {
            text = LanguagePack.GetString("MissionPopup_BossAll");
            text = text.Replace("[0]", Global._dailyMissionTarget.ToString());
            popupMission_ = TopUIManager.instance.OpenPopupMessage("DAILY MISSION", text, BoxType.eImageText_OK, "MissionBoss").GetComponent<PopupMessage>();
        }
        else if (type == MissionType.eKILL_TARGETMONSTER)
        {
            text = LanguagePack.GetString("MissionPopup_BossTarget");
            int index = Global._dailyMissionExtraValue;
            // The monster name is looked up by offset from eBossName00. The image name is
            // the same index plus 1, padded to 3 digits, for example index 0 gives "001".
            text = text.Replace("[1]", Global.instance.GetString((EString)(EString.eBossName00 + index)));
            text = text.Replace("[0]", Global._dailyMissionTarget.ToString());

            popupMission_ = TopUIManager.instance.OpenPopupMessage("DAILY MISSION", text, BoxType.eImageText_OK, string.Format("{0:D3}", index + 1)).GetComponent<PopupMessage>();
            popupMission_._imageDir = "Texture/Boss/";

            // Clones the boss image under the same parent as a backdrop. The clone gets the
            // monster background texture at 158 by 158 and depth 2, placed one unit further along
            // z than the boss image.
            GameObject newObj = Instantiate(popupMission_._imgInfo.gameObject) as GameObject;
            newObj.transform.parent = popupMission_._imgInfo.transform.parent;
            UITexture newTexture = newObj.GetComponent<UITexture>();
            newTexture.material = null;
            newTexture.mainTexture = Resources.Load("Texture/Public/monsterBg") as Texture;
            newTexture.MakePixelPerfect();
            newTexture.width = 158;
            newTexture.height = 158;
            newTexture.depth = 2;
            newTexture.transform.localPosition = popupMission_._imgInfo.transform.localPosition + Vector3.forward;
        }
        else if (type == MissionType.eRAINBOW_BOMB)
        {
            text = LanguagePack.GetString("MissionPopup_RainbowBomb");
            text = text.Replace("[0]", missionCountString);
            popupMission_ = TopUIManager.instance.OpenPopupMessage("DAILY MISSION", text, BoxType.eImageText_OK, "TipMission").GetComponent<PopupMessage>();
        }
        else if (type == MissionType.eREMOVE_BLOCK)
        {
            text = LanguagePack.GetString("MissionPopup_RemoveBlock");
            text = text.Replace("[0]", missionCountString);
            popupMission_ = TopUIManager.instance.OpenPopupMessage("DAILY MISSION", text, BoxType.eImageText_OK, "MissionScore").GetComponent<PopupMessage>();
        }
        else if (type == MissionType.ePLAY_COUNT)
        {
            text = LanguagePack.GetString("MissionPopup_PlayCount");
            text = text.Replace("[0]", missionCountString);
            popupMission_ = TopUIManager.instance.OpenPopupMessage("DAILY MISSION", text, BoxType.eImageText_OK, "MissionBoss").GetComponent<PopupMessage>();
        }
        else if (type == MissionType.eSUPER_BOMB)
        {
            text = LanguagePack.GetString("MissionPopup_SuperBomb");
            text = text.Replace("[0]", missionCountString);
            popupMission_ = TopUIManager.instance.OpenPopupMessage("DAILY MISSION", text, BoxType.eImageText_OK, "MissionBoss").GetComponent<PopupMessage>();
        }
        else
        {
            Debug.LogError("Unknown daily Mission: " + type);
        }

        // Hiding the close button leaves OK as the only exit. OK is routed to PopupMissionReceive
        // only while a lobby instance exists.
        popupMission_._btnClose.gameObject.SetActive(false);
        if (_instance != null)
        {
            popupMission_.receiveObj = _instance.gameObject;
            popupMission_.functionYes = "PopupMissionReceive";
        }
    }
    void PopupMissionReceive()
    {
    }

    public static void PopupBonusStageCancle()
    {
    }
    /// <summary>
    /// Sets the bonus-stage flag before loading the Game scene and hiding the top UI.
    /// </summary>
    public static void PopupBonusStage()
    {
        Global._isBonusStage = true;
        Global.LoadingScene("Game");
        TopUIManager.instance.HideAll();
    }

    /// <summary>
    /// With a one-day pass, it shows the unlimited-clover sprites and the remaining-time labels
    /// instead of the count. Otherwise, below 5 clovers it shows the recharge timer and one sprite
    /// per clover, so 3 lights sprites 0 to 2. At 5 or more all five sprites are lit and the label
    /// shows the surplus, so 7 gives "+2".
    /// </summary>
    void CloverInfoApply(bool day1)
    {
        if (day1)
        {
            _lblCloverInfo.gameObject.SetActive(false);
            _Clover1DayTime.gameObject.SetActive(true);
            _CloverInfinite.gameObject.SetActive(true);
            Global.GetLeft1DayTime(_lblClover1Time0, _lblClover1Time1, _lblClover1Time2);
        }
        else
        {
            _lblCloverInfo.gameObject.SetActive(true);
            _Clover1DayTime.gameObject.SetActive(false);
            _CloverInfinite.gameObject.SetActive(false);

            if (Global.cloverCount < 5)
            {
                _lblCloverInfo.text = Global.instance.GetCloverTimeText();

                for (int i = 0; i < 5; i++)
                {
                    if (i < Global.cloverCount)
                    {
                        _lifeClover[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _lifeClover[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (Global.cloverCount == 5)
                {
                    _lblCloverInfo.text = "+0";
                }
                else
                {
                    _lblCloverInfo.text = "+" + (Global.cloverCount - 5).ToString();
                }


                for (int i = 0; i < 5; i++)
                {
                    _lifeClover[i].gameObject.SetActive(true);
                }
            }
        }
    }
    //---------------------------------------------------------------------
    // 버튼 액션
    //---------------------------------------------------------------------
    void BtnUpgrade()
    {
        if (!startWorkEnd)
            return;
        //병합 방지
        if (PopupBase.sDepthCount != 0)
            return;

        TopUIManager.instance.OpenUpgradeShopWindowN();
    }
    void BtnReady()
    {
        if (!startWorkEnd)
            return;
        //병합 방지
        if (PopupBase.sDepthCount != 0)
            return;
        // Clears the boss flag so the item shop opens for a normal stage; BtnBossBattle sets it
        // instead.
        Global._isBossStage = false;
        TopUIManager.instance.OpenItemShopWindow();
    }
    void BtnMax()
    {
        if (!startWorkEnd)
            return;
        // 병합 방지
        if (PopupBase.sDepthCount != 0)
            return;

        TopUIManager.instance.OpenCloverShopWindow();
    }
    /// <summary>
    /// With clovers left, a clover flies from the last lit clover sprite to the start button: 3
    /// clovers uses _lifeClover[2], and 5 or more uses _lifeClover[4]. With none, the empty-clover
    /// popup opens.
    /// </summary>
    void BtnStart()
    {
        if (!startWorkEnd)
            return;

        if (PopupBase.sDepthCount != 0)
            return;

        if (PopupItemShopN._instance != null)
            return; // 중복 방지;

        if (Global.cloverCount > 0)
        {
            GameObject obj = NGUITools.AddChild(TopUIManager.instance._panelTop.gameObject, TopUIManager.instance._objFlyItem.gameObject);
            FlyItem fi = obj.GetComponent<FlyItem>();
            fi._type = FlyItem.FlyItemType.eClover;

            if (Global.cloverCount < 5)
            {
                fi._startPos = _lifeClover[Global.cloverCount - 1].transform;
            }
            else
            {
                fi._startPos = _lifeClover[4].transform;
            }

            fi._targetPos = _btnStart.transform;
            FlyItem.UpdateCloverTime();
        }
        else
        {
            TopUIManager.instance.OpenCloverEmpty();
        }
    }

    /// <summary>
    /// Highest row index created so far. Only positive indices raise it, and the invite row is
    /// placed one slot below it.
    /// </summary>
    int minIndex = 0;

    /// <summary>
    /// Builds one row at in_index. A grade of -1 marks the extra best-score row made by LoadItem
    /// and uses the BS prefab, the player's own sno uses the "my" prefab, and anyone else uses the
    /// normal prefab.
    /// </summary>
    void MakeItem(GameScoreInfo in_score, int in_index)
    {
        GameObject obj = null;

        bool bMyScore = false;
        bool bItemInvite = false;
        if (in_score.userProfile == null)
        {
            MyDebugLogger.LogError("in_score.userProfile = " + in_score.userProfile.nickName);
        }
        if (in_score.grade == -1)
        {
            obj = NGUITools.AddChild(_grid.gameObject, _rankItemMyPrefabBS);
        }
        else if (in_score.userProfile.sno == DataManager.instance.userProfile.sno)
        {
            bMyScore = true;
            obj = NGUITools.AddChild(_grid.gameObject, _rankItemMyPrefab);
        }
        else
        {
            obj = NGUITools.AddChild(_grid.gameObject, _rankItemPrefab);
        }

        if (minIndex < in_index)
        {
            minIndex = in_index;
        }

        ItemRank item = obj.GetComponent<ItemRank>();
        if (in_score.grade == -1)
        {
            item.myRankBS = true;
        }
        if (bMyScore)
        {
            _myUpRankItem = item;
        }
        else if (in_score.userProfile.sno == DataManager.instance.userProfile.sno)
        {
            _myDownRankItem = item;
        }

        if (bItemInvite == false)
        {
            item.bestAnimal = in_score.lastAnimal;
        }
        if (in_score.receiveClover)
        {
            item._kakaoNo = in_score.userProfile.sno;
        }

        item._userMessage = in_score.comment;
        
        // 위치 계산.
        item.transform.localPosition = Vector3.down * 130.0f * in_index;
        item.isMyRank = bMyScore;
            // 랭킹 표시
        item._profile = in_score.userProfile;

        // With no positive best score the grade shows "-" and the medal is removed. The -1 row
        // shows "0". Grade 1 keeps the prefab's medal sprite, grades 2 and 3 switch it, and higher
        // grades show the number without a medal.
        if (in_score.bestScore <= 0)
        {
            if (item.textGrade != null)
            {
                item.textGrade.text = "-";
                Destroy(item.textureMedal.gameObject);
            }
        }
        else
        {
            if (in_score.grade == -1)
            {
                item.textGrade.text = "0";
                Destroy(item.textureMedal.gameObject);
            }
            else
            {
                if (in_score.grade == 1)
                {
                    item.textGrade.text = "1";
                }
                else if (in_score.grade == 2)
                {
                    item.textureMedal.spriteName = "2nd";
                    item.textGrade.text = "2";
                }
                else if (in_score.grade == 3)
                {
                    item.textureMedal.spriteName = "3rd";

                    item.textGrade.text = "3";
                }
                else
                {
                    item.textGrade.text = in_score.grade.ToString();
                    Destroy(item.textureMedal.gameObject);
                }
            }
        }

        // Users whose details are not fetched yet are queued once: stored in m_dicItem and
        // appended to m_strFriends joined by "|", so three rows give "a|b|c". m_tFriends marks
        // when the first of the batch arrived, and Update sends the batch two seconds later.
        if ("0" != in_score.userProfile.sno)
        {
            if (!in_score.userProfile.isRequestViewRankInfo)
            {
                if (!m_dicItem.ContainsKey(in_score.userProfile.sno))
                {
                    RANK_DATA rd = new RANK_DATA();
                    rd.in_score = in_score;
                    rd.item = item;
                    m_dicItem.Add(in_score.userProfile.sno, rd);

                    if (m_ctFriends == 0)
                    {
                        m_tFriends = Time.realtimeSinceStartup;
                        m_strFriends = in_score.userProfile.sno;
                    }
                    else
                    {
                        m_strFriends += ("|" + in_score.userProfile.sno);
                    }
                    ++m_ctFriends;
                }
            }
        }
    }

    /// <summary>
    /// Stores the profile for the reply handler and sets the shared bWaitResponse flag, which only
    /// a parsed reply clears.
    /// </summary>
    void SendRequest(UserProfile up)
    {
        g_UserProfile = up;
        string request = up.sno;

        bWaitResponse = true;
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["fsno"] = request;
        CommandManager.instance.AddCommand("play/getUserInfo.privilix", dic, GetUserInfoResponseResult);
    }
    UserProfile g_UserProfile = null;

    /// <summary>
    /// Parsing happens only when CheckJson returns false. Among the returned animals it keeps the
    /// one whose level data gives the largest GetAnimalPower(block, 0); ties keep the earlier one,
    /// and if none exceeds 0 the animal stays 0. The result becomes the stored profile's last
    /// animal.
    /// </summary>
    IEnumerator GetUserInfoResponseResult(int in_result, string in_data)
    {
        if (!CommandManager.CheckJson<GetUserInfoResponse>(in_data))
        {
            GetUserInfoResponse response = PokopangJsonWrapper.Deserialize<GetUserInfoResponse>(in_data);
            int animalListLength = response.data.Length;
            int power = 0;
            int ano = 0;
            for (int animalIndex = 0; animalIndex < animalListLength; ++animalIndex)
            {
                UserAniType userAniType = response.data[animalIndex];
                foreach (var block in Global.instance._animalLevelData)
                {
                    if ((int)block._type == userAniType.ano)
                    {
                        int dpower = (int)Global.GetAnimalPower(block, 0);
                        if (power < dpower)
                        {
                            ano = userAniType.ano;
                            power = dpower;
                        }
                    }
                }
            }
            g_UserProfile.scoreInfo.lastAnimal = (BlockType)ano;
            bWaitResponse = false;
        }
        yield return null;
    }

    /// <summary>
    /// Sends the "|"-joined sno batch collected by MakeItem.
    /// </summary>
    void SendRequestFriendRows(string sno)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("fsno", sno);

        CommandManager.instance.AddCommand("friends/getFriendInfoList.privilix", dic, GetFriendRowsResponseResult);
    }
    /// <summary>
    /// Each list entry is its own JSON string and is parsed separately; null entries are skipped.
    /// For every sno with a row, the score info gets the clover flag (1 means true), comment and
    /// last animal, and is marked fetched. The last-week copy is updated too, and the row is
    /// redrawn.
    /// </summary>
    IEnumerator GetFriendRowsResponseResult(int in_result, string in_data)
    {
        if (!CommandManager.CheckJson<GetFriendInfoListResponse>(in_data))
        {
            GetFriendInfoListResponse response = PokopangJsonWrapper.Deserialize<GetFriendInfoListResponse>(in_data);
            FriendInfoType_Modified[] friendInfo = new FriendInfoType_Modified[response.friendInfo.Length];
            for (int i = 0; i < response.friendInfo.Length; i++)
            {
                if (response.friendInfo[i] != null)
                {
                    friendInfo[i] = PokopangJsonWrapper.Deserialize<FriendInfoType_Modified>(response.friendInfo[i]);
                }
            }
            if (response.friendInfo != null)
            {
                foreach (FriendInfoType_Modified fi in friendInfo)
                {
                    if (fi == null)
                        continue;
                    if (m_dicItem.ContainsKey(fi.sno))
                    {
                        RANK_DATA rd = m_dicItem[fi.sno];
                        rd.in_score.receiveClover = (fi.isRcvClover == 1) ? true : false;
                        rd.in_score.comment = fi.comments;
                        rd.in_score.lastAnimal = (BlockType)fi.lastAno;

                        SetGameScoreInfoForLastWeek(fi);

                        rd.in_score.userProfile.isRequestViewRankInfo = true;
                        rd.item.SetItemInfo(rd.in_score);
                    }
                }
            }
        }
        yield return null;
    }


    /// <summary>
    /// Copies the comment and last animal into the matching last-week entry so the last-week popup
    /// shows the same details.
    /// </summary>
    void SetGameScoreInfoForLastWeek(FriendInfoType_Modified fi)
    {
        GameScoreInfo gameScoreInfo = DataManager.instance.lastWeekScoreList.Find(si => si.userProfile.sno == fi.sno);
        if (gameScoreInfo != null)
        {
            gameScoreInfo.comment = fi.comments;
            gameScoreInfo.lastAnimal = (BlockType)fi.lastAno;
        }
    }

    /// <summary>
    /// On the first call in a run, the request is the player's sno followed by up to 200
    /// non-virtual friend snos. The check maxCount++ &gt;= 200 lets counts 0 to 199 through, so own
    /// "A" with friends B and C gives "A|B|C".
    /// </summary>
    void SendRequestFriendList()
    {
        UserProfile up = DataManager.instance.userProfile;

        string request = up.sno;

        if (!ms_bRequestFriendList)
        {
            int maxCount = 0;
            foreach (UserProfile list in DataManager.instance.gameFriendList)
            {
                if (list.isVirtualFriend)
                    continue;
                if (maxCount++ >= 200)
                    break;
                request += "|";
                request += list.sno;
            }
            ms_bRequestFriendList = true;
        }
        bWaitResponse = true;
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("fsno", request);

        CommandManager.instance.AddCommand("friends/getFriendInfoList.privilix", dic, GetFriendInfoListResponseResult);
    }

    /// <summary>
    /// The player's own entry updates their score info and last-week copy. Other entries update
    /// every friend profile with the same sno, since the inner loop does not stop at the first
    /// match. bWaitResponse is cleared only on this parsed path.
    /// </summary>
    IEnumerator GetFriendInfoListResponseResult(int in_result, string in_data)
    {
        if (!CommandManager.CheckJson<GetFriendInfoListResponse>(in_data))
        {
            GetFriendInfoListResponse response = PokopangJsonWrapper.Deserialize<GetFriendInfoListResponse>(in_data);
            FriendInfoType_Modified[] friendInfo = new FriendInfoType_Modified[response.friendInfo.Length];
            for (int i = 0; i < response.friendInfo.Length; i++)
            {
                if (response.friendInfo[i] != null)
                {
                    friendInfo[i] = PokopangJsonWrapper.Deserialize<FriendInfoType_Modified>(response.friendInfo[i]);
                }
            }
            UserProfile me = DataManager.instance.userProfile;
            if (response.friendInfo != null)
            {
                foreach (FriendInfoType_Modified fi in friendInfo)
                {
                    if (fi != null)
                    {
                        if (me.sno == fi.sno)
                        {
                            me.scoreInfo.receiveClover = (fi.isRcvClover == 1) ? true : false;
                            me.scoreInfo.comment = fi.comments;
                            me.scoreInfo.lastAnimal = (BlockType)fi.lastAno;

                            SetGameScoreInfoForLastWeek(fi);

                            me.isRequestViewRankInfo = true;
                        }
                        else
                        {
                            foreach (UserProfile up in DataManager.instance.gameFriendList)
                            {
                                if (up.sno == fi.sno)
                                {
                                    up.scoreInfo.receiveClover = (fi.isRcvClover == 1) ? true : false;
                                    up.scoreInfo.comment = fi.comments;
                                    up.scoreInfo.lastAnimal = (BlockType)fi.lastAno;
                                    up.isRequestViewRankInfo = true;
                                }
                            }
                        }
                    }
                }
            }
            bWaitResponse = false;
        }
        yield return null;
    }

    /// <summary>
    /// Splits gameScoreList into the two row queues around the player's grade, then makes sure the
    /// lower queue starts with at least four rows.
    /// </summary>
    void LoadItem()
    {
        MyDebugLogger.Log("ViewRank.LoadItem");
        List<GameScoreInfo> infos = DataManager.instance.gameScoreList;
        int grade = DataManager.instance.userProfile.scoreInfo.grade;
        // With grade 0, the last list entry goes down and the rest go up. An extra -1 best-score
        // row may follow, and the player's own score info always goes last.
        if (grade == 0)
        {
            if (infos.Count > 0)
            {
                _scoreListDown.Add(infos[infos.Count - 1]);
            }

            for (int i = 0; i < infos.Count - 1; i++)
            {
                _scoreListUp.Add(infos[i]);
            }
            if (Global._myBestScore > 0 && Global._maxRecordCnt == 0)
            {
                GameScoreInfo gsi = new GameScoreInfo(-1, BlockType.none);
                gsi.grade = -1;
                gsi.userProfile = DataManager.instance.userProfile.scoreInfo.userProfile;
                _scoreListDown.Add(gsi);
            }
            _scoreListDown.Add(DataManager.instance.userProfile.scoreInfo);
        }
        else
        {
            // Entries with the player's grade go down, each preceded by a -1 best-score row when
            // the best score is positive and the record count is 0. Grades lower than grade - 1 go
            // up and all others go down; for player grade 5, grades 1 to 3 go up and 4 and above
            // go down.
            for (int i = 0; i < infos.Count; i++)
            {
                if (grade == infos[i].grade && Global._myBestScore > 0 && Global._maxRecordCnt == 0)
                {
                    GameScoreInfo gsi = new GameScoreInfo(-1, BlockType.none);
                    gsi.grade = -1;
                    gsi.userProfile = DataManager.instance.userProfile.scoreInfo.userProfile;
                    _scoreListDown.Add(gsi);
                }
                if (grade == infos[i].grade)
                {
                    _scoreListDown.Add(infos[i]);
                }
                else if (grade - 1 > infos[i].grade)
                {
                    _scoreListUp.Add(infos[i]);
                }
                else
                {
                    _scoreListDown.Add(infos[i]);
                }
            }
        }

        // Moves entries from the end of the upper queue to the front of the lower queue until it
        // has 4 or the upper queue is empty. With 1 down and 5 up, three entries move.
        if (_scoreListDown.Count < 4)
        {
            int lackOfDownList = 4 - _scoreListDown.Count;
            for (int i = 0; i < lackOfDownList && _scoreListUp.Count > 0 && _scoreListDown.Count < 4; i++)
            {
                GameScoreInfo gsi = _scoreListUp[_scoreListUp.Count - 1];
                _scoreListDown.Insert(0, gsi);
                _scoreListUp.Remove(gsi);
            }

        }
        _makeItemInvite = false;
    }

    private float m_tFriends = 0f;
    private int m_ctFriends = 0;
    private string m_strFriends = string.Empty;
    /// <summary>
    /// Sends the friend batch two seconds after its first entry, timed in real time. Everything
    /// after the data-load check is skipped until master data is loaded. It then keeps the badge,
    /// row queues, clover display and FP label in step with global state.
    /// </summary>
    void Update()
    {
        if (0 < m_ctFriends)
        {
            if (m_tFriends + 2.0f < Time.realtimeSinceStartup)
            {
                SendRequestFriendRows(m_strFriends);
                m_strFriends = string.Empty;
                m_ctFriends = 0;
            }
        }

        if (!DataManager.instance.dataManagerInfoLoadCompleted)
        {
            return;
        }

        if (_sMessagCount != Global._messagCount)
        {
            _sMessagCount = Global._messagCount;
            if (Global._messagCount > 0)
            {
                _textMessageCount.gameObject.SetActive(true);
                _spriteMessageCount.SetActive(true);
                _textMessageCount.text = Global._messagCount.ToString();
            }
            else
            {
                _textMessageCount.gameObject.SetActive(false);
                _spriteMessageCount.SetActive(false);
            }
        }

        //랭크 아이템을 아주 조금만 만든다
        if (_scoreListDown.Count > 0)
        {
            // Keeps lower rows five slots beyond the visible grid offset. At y 0 that makes
            // indices 0 to 4, and scrolling to y 260 adds indices 5 and 6.
            int cnt = Mathf.CeilToInt(_gridTransform.localPosition.y / 130f) + 5;
            if (cnt > _showItemCountDown)
            {
                for (int i = 0; i < cnt - _showItemCountDown; i++)
                {
                    if (_scoreListDown.Count > 0)
                    {
                        MakeItem(_scoreListDown[0], _showItemCountDown + i);
                        _scoreListDown.RemoveAt(0);
                    }
                }
                _showItemCountDown = cnt;
            }
        }

        if (_scoreListUp.Count > 0)
        {
            // Upper rows grow as the grid moves down. At y 0 one row exists at index -1; at y
            // -200, floor(-1.54) is -2, so three rows, taken from the end of _scoreListUp.
            int cnt = -Mathf.FloorToInt(_gridTransform.localPosition.y / 130f) + 1;

            if (cnt > _showItemCountUp)
            {
                for (int i = 0; i < cnt - _showItemCountUp; i++)
                {
                    if (_scoreListUp.Count > 0)
                    {
                        MakeItem(_scoreListUp[_scoreListUp.Count - 1], -_showItemCountUp - i - 1);
                        _scoreListUp.RemoveAt(_scoreListUp.Count - 1);
                    }
                }
                _showItemCountUp = cnt;
            }
        }

        if (_scoreListDown.Count <= 0 && !_makeItemInvite)
        {
            _makeItemInvite = true;
            GameObject obj = NGUITools.AddChild(_grid.gameObject, _inviteItemPrefab);
            obj.transform.localPosition = Vector3.down * 130.0f * (minIndex + 1);
        }

        // A running one-day pass redraws every frame. Otherwise, below 5 clovers the recharge text
        // is refreshed only when the left time changes, and any change in the clover count also
        // redraws.
        if (0 < Global.LeftTime(Global._clover1day))
        {
            CloverInfoApply(true);
        }
        else
        {
            if (Global.cloverCount < 5)
            {
                int leftTime = Global.LeftTime(Global._cloverTimer);
                if (_cloverChargeLeftTime_ != leftTime)
                {
                    Global.instance.RefleshClover();
                    _cloverChargeLeftTime_ = leftTime;
                    CloverInfoApply(false);
                }
            }
            if (_cloverCount_ != Global.cloverCount)
            {
                _cloverCount_ = Global.cloverCount;
                CloverInfoApply(false);
            }
        }

        if (_fpPoint_ != Global._FPoint)
        {
            _fpPoint_ = Global._FPoint;
            _fpPoint.text = Global._FPoint.ToString();
        }

        // Redraws every ItemRank in the grid once after RefleshCloverButtonState asks for it.
        if (bRefleshCloverButtonState)
        {
            bRefleshCloverButtonState = false;

            for (int i = _grid.transform.childCount - 1; i >= 0; i--)
            {
                ItemRank item = _grid.transform.GetChild(i).GetComponent<ItemRank>();
                if (item != null)
                {
                    item.Reflesh();
                }
            }
        }

        // Hidden rows are reactivated once their world y is within plus or minus 1.9. They are
        // gathered first because a HashSet cannot be modified while it is being enumerated.
        List<GameObject> killList = new List<GameObject>();
        foreach (GameObject go in _itemHideSet)
        {
            if (go.transform.position.y <= 1.9f && go.transform.position.y >= -1.9f)
            {
                killList.Add(go);
            }
        }
        foreach (GameObject kill in killList)
        {
            _itemHideSet.Remove(kill);
            kill.SetActive(true);
        }
    }

    private bool bRefleshCloverButtonState = false;
    /// <summary>
    /// Only sets a flag; the grid is redrawn on the next Update.
    /// </summary>
    public void RefleshCloverButtonState()
    {
        bRefleshCloverButtonState = true;
    }

    /// <summary>
    /// Count of row slots already created in each direction, compared with the scroll-based targets
    /// in Update.
    /// </summary>
    private int _showItemCountDown = 0;
    private int _showItemCountUp = 0;

    //통신 수신 플래그
    private static bool bWaitResponse = false;

    /// <summary>
    /// Public set of row objects to keep inactive until they scroll near the screen centre; Update
    /// activates them and removes them from the set.
    /// </summary>
    public HashSet<GameObject> _itemHideSet = new HashSet<GameObject>();

    /// <summary>
    /// All start at -1 so the first Update after loading redraws the clover display and the FP
    /// label.
    /// </summary>
    private int _cloverChargeLeftTime_ = -1;
    private int _cloverCount_ = -1;
    private int _fpPoint_ = -1;

    void BtnLeague()
    {
        if (!startWorkEnd)
            return;
        //병합 방지
        if (PopupBase.sDepthCount != 0)
            return;
        TopUIManager.instance.OpenPopupKakaoLeagueAlert();
    }
    void BtnInvite()
    {
        if (!startWorkEnd)
            return;
        //병합 방지
        if (PopupBase.sDepthCount != 0)
            return;

        // Opens the invite overlay through the library call.
        KTPlay.Show();
    }

    /// <summary>
    /// Unlike the other buttons, it has no start-up or popup-depth guard.
    /// </summary>
    void BtnFriendReward()
    {
        TopUIManager.instance.OpenFriendRewardWindow();
    }
    void BtnAttendance()
    {
        if (!startWorkEnd)
            return;
        //병합 방지
        if (PopupBase.sDepthCount != 0)
            return;
        TopUIManager.instance.OpenPopupAttendanceEvent();
    }

    void BtnGift()
    {
        if (!startWorkEnd)
            return;
        //병합 방지
        if (PopupBase.sDepthCount != 0)
            return;
        TopUIManager.instance.OpenGiftWindow();
    }

    void BtnFpEvent()
    {
        if (!startWorkEnd)
            return;
        // Opens the summon event only while the bear event is active and the system language is
        // Korean.
        if (Global.fpEventBear > 0 && Global.systemLanguage == SystemLanguage.Korean)
        {
            TopUIManager.instance.OpenPopupSummorEvent();
        }
    }

    /// <summary>
    /// Under level 20 it only shows a notice. Otherwise it sets the boss flag, and the item shop
    /// opens only when IsBossStage agrees.
    /// </summary>
    void BtnBossBattle()
    {

        //병합방지
        if (PopupItemShopN._instance != null)
            return;
        if (Global._level < 20)
        {
            TopUIManager.instance.OpenPopupMessage
                ("INFO", Global.instance.GetString(EString.eMessageBox_Level20), BoxType.eImageText_OK, "Key");
        }
        else
        {
            Global._isBossStage = true;//Boss Battle Button
            if (Global.IsBossStage())
                TopUIManager.instance.OpenItemShopWindow();
        }
    }

    void BtnWorldCup()
    {
        // Does nothing while a world cup window already exists, so a double tap cannot open two.
        if (PopupWorldCup._instance != null)
            return;

        TopUIManager.instance.OpenWorldCupWindow();
    }

    /// <summary>
    /// Asks the server for the message box; the reply sets the global count that Update shows as
    /// the badge.
    /// </summary>
    void RefreshMsgBoxListCount()
    {
        Dictionary<string, object> request = new Dictionary<string, object>();
        CommandManager.instance.AddCommand("message/getMsgBoxList.privilix", request, GetMsgBoxListResponseResult);
    }

    /// <summary>
    /// Parsing happens only when CheckJson returns false. A null data list counts as 0 messages,
    /// which hides the badge.
    /// </summary>
    IEnumerator GetMsgBoxListResponseResult(int result, string responseString)
    {
        if (!CommandManager.CheckJson<Protocol_MessageList>(responseString))
        {
            Protocol_MessageList response = PokopangJsonWrapper.Deserialize<Protocol_MessageList>(responseString);
            Global._messagCount = (response.data != null) ? response.data.Count : 0;

        }
        yield return null;

    }
}
