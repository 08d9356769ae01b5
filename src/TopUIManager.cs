/*
 * Keeps one NGUI menu root alive across scenes and opens popup windows as children of its anchors.
 * Almost every Open method follows the same path: Show activates the root, ShowTopUI or HideTopUI
 * sets the top panel, a prefab is loaded from Resources, and NGUITools.AddChild places it under
 * _anchor. Some of the opened windows are recorded in _windowBefore, and HideAll and DestoryWindow
 * destroy recorded windows while decrementing the shared PopupBase.sDepthCount. The message
 * helpers build on OpenPopupMessage, filling the popup's fields and naming a method of a receiver
 * object by string. Awake must claim the static instance before the helpers that call through it
 * are used.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopUIManager : MonoBehaviour
{
    public UIRoot _menuUIRoot;
    public UIAnchor _anchor;
    public UIAnchor _anchorBottom;
    public UIPanel _panelTop;
    public FlyItem _objFlyItem;
    GameObject rePopupPause;
    /// <summary>
    /// Windows opened by the methods that call Add here. Only these are destroyed by HideAll, and
    /// only these count toward the empty check that lets DestoryWindow switch the root off. Windows
    /// opened without Add are left to manage themselves.
    /// </summary>
    private List<GameObject> _windowBefore = new List<GameObject>();
    public GameObject objPopupAniSumm;
    public GameObject objPopupAniSumm10;
    public GameObject objPopupGiftOfHobby;
    
    /// <summary>
    /// Set by the first Awake to run. Later copies destroy their own UI root instead of replacing
    /// this reference, so every caller of TopUIManager.instance reaches the first manager.
    /// </summary>
    new public static TopUIManager instance = null;
    

    void Awake()
    {
        // A second manager arriving with a newly loaded scene removes its own root at once, so
        // only one menu hierarchy exists. DestroyImmediate removes it in this frame, before its
        // children can run Start.
        if (instance != null)
        {
            DestroyImmediate(_menuUIRoot.gameObject);
            return;
        }

        _menuUIRoot.transform.position = Vector3.zero;

        instance = this;

        // The component is passed, and Unity keeps its GameObject across scene loads, so the
        // popups parented under this root survive scene changes.
        DontDestroyOnLoad(_menuUIRoot);
    }

    void Start()
    {
        // In the Game scene, outside the tutorial, the menu starts hidden and any recorded windows
        // are destroyed.
        if (Application.loadedLevelName == "Game"
            && !LevelManager._tutorial)
        {
            HideAll();
        }

        // The pause prefab is loaded once here and reused by OpenPausePopup, which depends on
        // Start having already run.
        rePopupPause = Resources.Load("Prefab/PopupPause") as GameObject;
    }

    void OnLevelWasLoaded(int level)
    {
        // Entering the scene named Load destroys this component's GameObject. Awake leaves the
        // static instance field unchanged.
        if (Application.loadedLevelName == "Load")
        {
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Destroys every recorded window, lowers the shared depth counter once per window, then
    /// deactivates the root. For example, with three recorded windows and sDepthCount at 5, the
    /// counter ends at 2. Unlike DestoryWindow, this method does not clamp the counter at zero.
    /// </summary>
    public void HideAll()
    {
        foreach (GameObject win in _windowBefore)
        {
            PopupBase.sDepthCount--;
            Destroy(win);
        }
        // The list is cleared after the loop rather than inside it, because removing items while a
        // foreach walks the list would throw.
        _windowBefore.Clear();
        if (_menuUIRoot.gameObject.activeSelf)
            _menuUIRoot.gameObject.SetActive(false);
    }

    public void Show()
    {
        if (_menuUIRoot.gameObject.activeSelf == false)
            _menuUIRoot.gameObject.SetActive(true);
    }

    /// <summary>
    /// Showing the top panel also sets the TopUI option button flag back to true. Methods that want
    /// that button off must call DisableOptionButton after this call, not before it.
    /// </summary>
    public void ShowTopUI()
    {
        EnableOptionButton();
        _panelTop.gameObject.SetActive(true);
    }

    public void HideTopUI()
    {
        _panelTop.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each option-button helper does nothing while no TopUI instance exists, so the flag is set
    /// only once TopUI is alive.
    /// </summary>
    private void DisableOptionButton()
    {
        if (TopUI.instance != null)
        {
            TopUI.instance.isOptionButtonEnabled = false;
        }
    }

    private void EnableOptionButton()
    {
        if (TopUI.instance != null)
        {
            TopUI.instance.isOptionButtonEnabled = true;
        }
    }

    /// <summary>
    /// The root always ends up active, and the top panel ends up active exactly when bSkipTopMenu
    /// is false. For example, with the root inactive and bSkipTopMenu true, the root is activated
    /// and the panel is then switched off. The else branch only matters when the root was already
    /// active, and the final if/else sets the panel again in every case.
    /// </summary>
    public void ShowAll2(bool bSkipTopMenu)
    {
        if (_menuUIRoot.gameObject.activeSelf == false)
        {
            _menuUIRoot.gameObject.SetActive(true);
        }
        else if (_panelTop.gameObject.activeSelf == false && !bSkipTopMenu)
            _panelTop.gameObject.SetActive(true);

        if (bSkipTopMenu)
            _panelTop.gameObject.SetActive(false);
        else
            _panelTop.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each call lowers sDepthCount by one, even when in_window is not in _windowBefore, in which
    /// case Remove just returns false. The counter is clamped so it never goes below zero: from 0
    /// it drops to -1 and is reset to 0.
    /// </summary>
    public void DestoryWindow(GameObject in_window, bool in_AutoRootDisable = false)
    {
        PopupBase.sDepthCount--;

        if (PopupBase.sDepthCount < 0)
        {
            PopupBase.sDepthCount = 0;
        }

        _windowBefore.Remove(in_window);
        Destroy(in_window);

        // The root is switched off only when the caller asks for it, no recorded windows remain,
        // and the root is still active. Windows that were never recorded do not keep it on.
        if (_windowBefore.Count == 0
            && in_AutoRootDisable
            && _menuUIRoot.gameObject.activeSelf == true)
        {
            _menuUIRoot.gameObject.SetActive(false);
        }
    }

    #region Buttons
    /// <summary>
    /// Both shop buttons go through the static instance and open a shop only when no popup of that
    /// kind is open, so a second press does not stack another copy. OpenGemEmpty names
    /// BtnJewelryShop as its yes-function.
    /// </summary>
    private void BtnJewelryShop()
    {
        if (PopupJewelryShop.instance == null)
        {
            instance.OpenJewelryWindow();
        }
    }

    private void BtnCherryShop()
    {
        if (PopupCherryShop.instance == null)
        {
            instance.OpenCherryShopWindow();
        }
    }
    #endregion

    #region shop

    private void SetTopUIForeground()
    {
        // These values are 9 and 950, against the 5 and 500 restored by ResetTopUIDepthToDefault,
        // so the top panel is drawn in front of popups that use the default values.
        _panelTop.depth = 9;
        _panelTop.sortingOrder = 950;
    }

    public void ResetTopUIDepthToDefault()
    {
        _panelTop.depth = 5;
        _panelTop.sortingOrder = 500;
    }

    public void OpenJewelryWindow()
    {
        Show();
        ShowTopUI();

        // The shop popups are not added to _windowBefore. HideAll and DestoryWindow's empty check
        // therefore ignore them, and they must close themselves.
        GameObject prefab = Resources.Load("Prefab/PopupJewelryShop") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    /// <summary>
    /// 체리 샵 창을 연다.
    /// </summary>
    public void OpenCherryShopWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupCherryShop") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    /// <summary>
    /// 클로버 샵 창을 연다.
    /// </summary>
    public void OpenCloverShopWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupCloverShop") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenResultWindow()
    {
        Show();
        ShowTopUI();
        // ShowTopUI has already activated the panel, so this repeats that state.
        _panelTop.gameObject.SetActive(true);

        GameObject prefab = Resources.Load("Prefab/PopupResult") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        // Result, option, coupon and unregister popups are recorded, so HideAll destroys them with
        // the rest of the menu.
        _windowBefore.Add(go);
    }


    public void OpenOptionWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupOption") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public void OpenPopupCoupon()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupCoupon") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public void OpenPopupUnrigister()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupUnrigister") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }
    public void OpenPopupUnregister()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupUnregister") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public void OpenUpgradeShopWindowN()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupUpgradeShopN") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenUpgradeShopWindow()
    {
        Show();
        ShowTopUI();

        // This loads the same PopupUpgradeShopN prefab as OpenUpgradeShopWindowN, so the two
        // methods open identical windows.
        GameObject prefab = Resources.Load("Prefab/PopupUpgradeShopN") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenItemSpinWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupItemSpin") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenSpinWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupLuckySpin") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenCherrySpinWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupCherrySpin") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenItemShopWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupItemShopN") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);

        // This check runs after ShowTopUI, so the panel is already active at this point.
        if (_panelTop.gameObject.activeSelf == false)
            _panelTop.gameObject.SetActive(true);
    }
    #endregion

    public void OpenGiftWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupGift") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenFriendRewardWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupFriendReward") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenInviteWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupInvite") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenStoryBookWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupStoryBook") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenMonsterDetailWindow(int in_index, UITexture in_animalImage)
    {
        Show();
        ShowTopUI();

        // A direct cast is used here instead of 'as', so a loaded asset that is not a GameObject
        // throws an InvalidCastException rather than yielding null.
        GameObject prefab = (GameObject)Resources.Load("Prefab/PopupMonsterDetail");
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        // The fields are set after AddChild returns. The popup's Awake has already run by then,
        // but its Start has not, so Start sees these values.
        PopupMonsterDetail popup = go.GetComponent<PopupMonsterDetail>();
        popup._index = in_index;
        // Clearing the material first lets the texture supplied by the caller take effect, and the
        // image is then sized to 200 by 200.
        popup._texture.material = null;
        popup._texture.mainTexture = in_animalImage.mainTexture;
        popup._texture.SetDimensions(200, 200);
    }

    /// <summary>
    /// The component is returned so the caller can configure the new popup. The window itself is
    /// not recorded.
    /// </summary>
    public PopupMonsterNew OpenMonsterNewWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupMonsterNew") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        PopupMonsterNew popup = go.GetComponent<PopupMonsterNew>();
        return popup;
    }

    public GameObject OpenBestWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = (GameObject)Resources.Load("Prefab/PopupNewBestRecord");
        GameObject popup = NGUITools.AddChild(_anchor.gameObject, prefab);
        return popup;
    }

    public void OpenLastRankingWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = (GameObject)Resources.Load("Prefab/PopupLastRan");
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
    }

	public void OpenNoticeWindow()
	{
		Show();
		ShowTopUI ();

		GameObject prefab = (GameObject)Resources.Load( "Prefab/PopupNotice" );
		NGUITools.AddChild( _anchor.gameObject, prefab );
	}

	public void OpenGemGiftWindow()
	{
		Show();
		ShowTopUI ();

        GameObject prefab = Resources.Load("Prefab/PopupGemGift") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
	}

	public void OpenFreeDiaWindow()
	{
		Show();
		ShowTopUI ();

		GameObject prefab = Resources.Load ("Prefab/PopupFreeDia") as GameObject;
		NGUITools.AddChild (_anchor.gameObject, prefab);
	}

	public void OpenRequestWindow()
	{
		Show();
		ShowTopUI ();

		GameObject prefab = Resources.Load ("Prefab/PopupRequest") as GameObject;
		NGUITools.AddChild (_anchor.gameObject, prefab);
	}

    public void OpenAnimalListWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupAnimalList") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenAnimalSynSelectWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupAnimalSynSelect") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public void OpenSynthesisChangeAnimalWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupAnimalListMiniS") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public void OpenBlockUpgradeWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupBlockUpgradeShop") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        PopupBlockUpgradeShop popup = go.GetComponent<PopupBlockUpgradeShop>();
        // The buy option is set to Gem before the window is recorded. As with the other fields set
        // after AddChild, this happens after Awake and before Start.
        popup.SetUpgrade5BuyOption(PopupBlockUpgradeShop.Upgrade5BuyOptionType.Gem);
        _windowBefore.Add(go);
    }

    public void OpenSynthesisWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupSynthesis") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public void OpenAniSummWindow()
    {
        Show();
        ShowTopUI();

        // These summon windows and the hobby gift window instantiate prefabs assigned in the
        // inspector instead of loading them by path, so an unassigned field gives AddChild a null
        // prefab.
        GameObject go = NGUITools.AddChild(_anchor.gameObject, objPopupAniSumm);
        _windowBefore.Add(go);
    }
    public void OpenAniSumm10Window()
    {
        Show();
        ShowTopUI();

        GameObject go = NGUITools.AddChild(_anchor.gameObject, objPopupAniSumm10);
        _windowBefore.Add(go);
    }

    public void OpenAnimalListSelectWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupAnimalListMini") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public void OpenAnimalDetailWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupAnimalDetail") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public void OpenGiftOfHaviWindow()
    {
        Show();
        ShowTopUI();
        GameObject go = NGUITools.AddChild(_anchor.gameObject, objPopupGiftOfHobby);
        _windowBefore.Add(go);
    }
    
    /// <summary>
    /// The pause popup hides the top panel instead of showing it, and uses the prefab cached in
    /// Start.
    /// </summary>
    public void OpenPausePopup()
    {
        Show();
        HideTopUI();
        GameObject go = NGUITools.AddChild(_anchor.gameObject, rePopupPause);
        _windowBefore.Add(go);
    }

    public GameObject OpenPopupEquip()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupEquip") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);

        return go;
    }

    public PopupTip OpenPopupTip()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupTip") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        PopupTip popup = go.GetComponent<PopupTip>();

        return popup;
    }

    public void OpenLoginLine()
    {
        // The yes-handler is looked up by the string RequestMappingToAccount on the DataManager
        // object, not on this manager.
        PopupMessage popup = instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eLineLogin), BoxType.eImageText_OK, "Happy");
        popup.receiveObj = DataManager.instance.gameObject;
        popup.functionYes = "RequestMappingToAccount";
    }

    public void OpenKeyEmpty()
    {
        // The receiver is set, but no yes-function is named, so the popup is only given a
        // receiver.
        PopupMessage popup = instance.OpenPopupMessage("SHOP", Global.instance.GetString(EString.eMessageBox_BossBattleKeyEmpty), BoxType.eImageText_OK, "Key");
        popup._leftAlignment = true;
        popup.receiveObj = this.gameObject;
    }

    public void OpenCloverEmpty()
    {
        // Every [0] in the localized text is replaced with cloverReloadDelta divided by 60. For
        // example, a delta of 600 gives 10. If the field is an integer, a delta of 650 also gives
        // 10, since integer division drops the remainder.
        string message = LanguagePack.GetString("MessageBox_EmptyClover");
        message = message.Replace("[0]", (Global.cloverReloadDelta / 60).ToString());
        PopupMessage popup = instance.OpenPopupMessage("SHOP", message, BoxType.eImageText_OK, "Clover");
        popup._leftAlignment = true;
        popup.receiveObj = this.gameObject;
        // OpenCloverShopWindow is a public method of this class, named here only as a string.
        // Renaming the method means updating this string as well.
        popup.functionYes = "OpenCloverShopWindow";
    }

    /// <summary>
    /// 체리가 부족할때 출력한다.
    /// </summary>
    public void OpenCherryEmpty()
    {
        // The yes-function OpenCherryShopWindow is again a method of this class referenced by
        // name, so the popup links to the cherry shop by string.
        PopupMessage popup = instance.OpenPopupMessage("SHOP", LanguagePack.GetString("EmptyCherry"), BoxType.eImageText_OK, "Cherry");
        popup.receiveObj = this.gameObject;
        popup.functionYes = "OpenCherryShopWindow";
    }

    public void OpenSpinItemEmpty()
    {
        PopupMessage popup = instance.OpenPopupMessage("SHOP", Global.instance.GetString(EString.eMessageBox_SpinItemEmpty), BoxType.eImageText_OK, "SpinItem");
        popup.receiveObj = this.gameObject;
    }

    public void OpenGemEmpty()
    {
        PopupMessage popup = instance.OpenPopupMessage("SHOP", LanguagePack.GetString("EmptyGem"), BoxType.eImageText_OK, "Gem");
        popup.receiveObj = this.gameObject;
        popup.functionYes = "BtnJewelryShop";
    }

    public void SendCloverMsg(string in_friendID, string in_templateID, string in_localUserNickName, string in_imageName = null, EString in_error_message = EString.eMessageBox_SendCloverNoMessage)
    {
    }

    public void OnSendLinkMsg(int result)
    {
        if (result < 0)
        {
        }
    }

    /// <summary>
    /// Only negative results open a popup. A result of -31 and a result of -32 each select their
    /// own message key, any other negative value falls back to the block message, and zero or above
    /// shows nothing. All three use a fixed Korean title literal.
    /// </summary>
    public void OpenSendMessageError(int result, bool in_skipTopMenu = false)
    {
        if (result < 0)
        {
            if (result == -31)
            {
                // The popup reference is assigned but never read. The call matters only for the
                // window it opens, which OpenPopupMessage records.
                PopupMessage popup = instance.OpenPopupMessage("알림", Global.instance.GetString(EString.eMessageBox_InvitedFriend), BoxType.eAllText_OK, string.Empty, in_skipTopMenu);
            }
            else if (result == -32)
            {
                PopupMessage popup = instance.OpenPopupMessage("알림", Global.instance.GetString(EString.eMessageBox_InviteCountMax), BoxType.eAllText_OK, string.Empty, in_skipTopMenu);
            }
            else
            {
                PopupMessage popup = instance.OpenPopupMessage("알림", Global.instance.GetString(EString.eMessageBox_MessageBlock), BoxType.eAllText_OK, string.Empty, in_skipTopMenu);
            }
        }
    }

    /// <summary>
    /// This follows the same path as OpenPopupMessage but keeps the title as given, with no key
    /// mapping. The window is recorded so that HideAll closes it.
    /// </summary>
    public PopupBuyInfo OpenPopupBuyInfo(string in_title, BoxType in_type, string in_texture = "", bool bSkipTopMenu = false)
    {
        Show();
        if (bSkipTopMenu)
        {
            HideTopUI();
        }

        else
        {
            ShowTopUI();
        }

        GameObject prefab = Resources.Load("Prefab/PopupBuyInfo") as GameObject;
        GameObject prefabMessage = NGUITools.AddChild(_anchor.gameObject, prefab);
        PopupBuyInfo popup = prefabMessage.GetComponent<PopupBuyInfo>();
        popup._imgName = in_texture;
        popup._type = in_type;
        popup._title = in_title;

        _windowBefore.Add(prefabMessage);

        return popup;
    }

    /// <summary>
    /// Returns the configured popup so the caller can set its receiver and handler. The caller
    /// controls top panel visibility, the prefab path (which allows variant message prefabs) and
    /// whether the close button is shown.
    /// </summary>
    public PopupMessage OpenPopupMessage(string in_title, string in_message, BoxType in_type, string in_texture = "", bool bSkipTopMenu = false, string popupPrefab = "Prefab/PopupMessage", bool showCloseButton = true)
    {
        Show();
        if (bSkipTopMenu)
        {
            HideTopUI();
        }

        else
        {
            ShowTopUI();
        }

        MyDebugLogger.LogWarning("OpenPopupMessage: " + in_title + " : " + in_message);

        // Known title keys are swapped for localized text. Every listed key except DAILY MISSION
        // maps to the same AlertTitle entry, and any other title passes through unchanged.
        if (in_title == "INFO")
        {
            in_title = LanguagePack.GetString("AlertTitle");
        }
        else if (in_title == "EXIT")
        {
            in_title = LanguagePack.GetString("AlertTitle");
        }
        else if (in_title == "RESULT")
        {
            in_title = LanguagePack.GetString("AlertTitle");
        }
        else if (in_title == "OPEN SLOT")
        {
            in_title = LanguagePack.GetString("AlertTitle");
        }
        else if (in_title == "SHOP")
        {
            in_title = LanguagePack.GetString("AlertTitle");
        }
        else if (in_title == "DAILY MISSION")
        {
            in_title = LanguagePack.GetString("DailyMissionTitle");
        }
        else if (in_title == "REVIEW EVENT")
        {
            in_title = LanguagePack.GetString("AlertTitle");
        }
        else if (in_title == "EVENT")
        {
            in_title = LanguagePack.GetString("AlertTitle");
        }

        GameObject prefab = Resources.Load(popupPrefab) as GameObject;
        GameObject prefabMessage = NGUITools.AddChild(_anchor.gameObject, prefab);
        PopupMessage popup = prefabMessage.GetComponent<PopupMessage>();
        popup._imgName = in_texture;
        popup._type = in_type;
        popup._title = in_title;
        // A texture name of ERROR lifts the message panel to depth 20 and sorting order 2000,
        // above the top panel even at its foreground values of 9 and 950. The default texture name
        // is an empty string, which does not match.
        if (in_texture.Equals("ERROR"))
        {
            UIPanel panel = popup.GetComponent<UIPanel>();
            panel.depth = 20;
            panel.sortingOrder = 2000;
        }

        popup._message = in_message;
        popup.showBtnClose = showCloseButton;
        _windowBefore.Add(prefabMessage);

        return popup;
    }

    /// <summary>
    /// Unlike OpenPopupMessage, this method maps titles to fixed Korean literals instead of
    /// language-pack entries, always uses the default message prefab, leaves showBtnClose as the
    /// prefab sets it, and has no ERROR depth handling.
    /// </summary>
    public PopupMessage OpenPopupMessageWithTexture(string in_title, string in_message, BoxType in_type, Texture in_texture = null, bool bSkipTopMenu = false)
    {
        Show();
        if (bSkipTopMenu)
        {
            HideTopUI();
        }

        else
        {
            ShowTopUI();
        }

        MyDebugLogger.LogWarning("OpenPopupMessageWithTexture: " + in_title + " : " + in_message);

        if (in_title == "INFO")
        {
            in_title = "알림";
        }
        else if (in_title == "EXIT")
        {
            in_title = "알림";
        }
        else if (in_title == "RESULT")
        {
            in_title = "알림";
        }
        else if (in_title == "OPEN SLOT")
        {
            in_title = "알림";
        }
        else if (in_title == "SHOP")
        {
            in_title = "알림";
        }
        else if (in_title == "DAILY MISSION")
        {
            in_title = "오늘의 미션";
        }
        else if (in_title == "REVIEW EVENT")
        {
            in_title = "알림";
        }
        else if (in_title == "EVENT")
        {
            in_title = "알림";
        }

        GameObject prefab = Resources.Load("Prefab/PopupMessage") as GameObject;
        GameObject prefabMessage = NGUITools.AddChild(_anchor.gameObject, prefab);
        PopupMessage popup = prefabMessage.GetComponent<PopupMessage>();
        // The Texture object is assigned directly to the popup's image widget, not passed as a
        // name in _imgName.
        popup._imgInfo.mainTexture = in_texture;
        popup._type = in_type;
        popup._title = in_title;
        popup._message = in_message;
        _windowBefore.Add(prefabMessage);

        return popup;
    }

    public GameObject OpenPopupTimePlus()
    {
        // ShowAll2(true) activates the root and hides the top panel, and the option button is
        // disabled afterwards.
        ShowAll2(true);
        DisableOptionButton();

        GameObject prefab = Resources.Load("Prefab/PopupTimeBonus") as GameObject;
        GameObject timePopUp = NGUITools.AddChild(_anchor.gameObject, prefab);
        return timePopUp;
    }

    public GameObject OpenPopupRainbowParty()
    {
        Show();
        ShowTopUI();
        // ShowTopUI re-enables the option button, so disabling must come after it. This order is
        // repeated in the Rainbow, DoubleRainbow, ImaPainter and MagicSecondsN openers.
        DisableOptionButton();

        GameObject prefab = Resources.Load("Prefab/PopupRainbowParty") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupDoubleRainbow()
    {
        Show();
        ShowTopUI();
        DisableOptionButton();

        GameObject prefab = Resources.Load("Prefab/PopupDoubleRainbow") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupAniSynthesis()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupAnSynthesis") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public void OpenSpecialGemWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupSpecialGem") as GameObject;
        NGUITools.AddChild(_anchor.gameObject, prefab);
    }

    public GameObject OpenPopupProfile()
    {
        Show();
        ShowTopUI();

        // This prefab loads from the Menu folder, while the other popups here use Prefab.
        GameObject prefab = Resources.Load("Menu/PopupProfile") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupImaPainter()
    {
        Show();
        ShowTopUI();
        DisableOptionButton();

        GameObject prefab = Resources.Load("Prefab/PopupImaPainter") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupSummorEvent()
    {
        Show();
        ShowTopUI();
        
        GameObject prefab = Resources.Load("Prefab/PopupFPAnimalEvent") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupKakaoLeagueAlert()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupKakaoLeague") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupMagicSeconds()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupMagicSeconds") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupMagicSecondsN()
    {
        Show();
        ShowTopUI();
        DisableOptionButton();

        GameObject prefab = Resources.Load("Prefab/PopupMagicSecondsN") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupTimesUp()
    {
        Show();
        // The panel is turned off directly instead of through HideTopUI. Both only change the
        // panel's active state, and the option button flag is not changed.
        _panelTop.gameObject.SetActive(false);

        GameObject prefab = Resources.Load("Prefab/TimesUP") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    /// <summary>
    /// The argument is used as the Resources path itself. The two names checked below go under the
    /// main anchor at local position (0, 2, 390), and any other name goes under the bottom anchor
    /// at (0, 473, 1200). The branches also differ in parent, which decides the anchor each
    /// tutorial follows.
    /// </summary>
    public GameObject OpenPopupTutorial(string In_name)
    {
        Show();
        HideTopUI();

        GameObject prefab = Resources.Load(In_name) as GameObject;

        if ("TutorialFpFree" == In_name || "TutorialSupportFree" == In_name)
        {
            GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
            go.transform.localPosition = new Vector3(0, 2, 390.0f);
            _windowBefore.Add(go);
            return go;
        }
        else 
        {
            GameObject go = NGUITools.AddChild(_anchorBottom.gameObject, prefab);
            go.transform.localPosition = new Vector3(0, 473, 1200.0f);
            _windowBefore.Add(go);
            return go;
        }

    }

    public void OpenBossMonsterWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupBossMonster") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public void OpenBossBattleWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupBossBattle") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public PopupNotice OpenPopupNotice()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupNotice") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);

        return go.GetComponent<PopupNotice>();
    }

    public GameObject OpenPopupTutorialMenu()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/TutorialMenu") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        // Vector3.back times 50 places the menu at local position (0, 0, -50) under the anchor.
        go.transform.localPosition = Vector3.back * 50;
        return go;
    }
	
	public GameObject OpenPopupRecommend()
	{
		Show();
		HideTopUI();

		GameObject prefab = Resources.Load("Prefab/PopupRecommend") as GameObject;
		GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
		go.transform.localPosition = Vector3.back * 50;
		return go;
	}

    public GameObject OpenPopupCredit()
    {
        Show();
        HideTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupCredit") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
        return go;
    }

    /// <summary>
    /// Opens the shared help popup and then fills in its text key and image path. Those values are
    /// set after Awake has run, so only the popup's later callbacks see them.
    /// </summary>
    public void OpenHelpKeyDes()
    {
        PopupHelp help = instance.OpenPopupHelp().GetComponent<PopupHelp>();
        help._textData = EString.eHelpBossKey;
        help._imageData = "Texture/helpBoss";
    }

    public GameObject OpenPopupHelp()
    {
        // The top panel is shown when there is no GameManager or its state is eEnd, and hidden in
        // every other game state. In each case the root is shown first.
        if (GameManager.instance == null)
        {
            Show();
            ShowTopUI();
        }
        else if (GameManager.instance._state == GameState.eEnd)
        {
            Show();
            ShowTopUI();
        }
        else
        {
            Show();
            HideTopUI();
        }

        GameObject prefab = Resources.Load("Prefab/PopupHelp") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
        return go;
    }

    #region 매직무브
    public GameObject OpenPopupMagicMove()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupMagicMove") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }
    #endregion

    public GameObject OpenPopupMonsterList()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupMonsterList") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupLastRanking()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupLastRank") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupMissionComplete()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupDailyComplete") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
        return go;
    }

    public GameObject OpenPopupMiniEquip()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupEquip") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
        return go;
    }

    public GameObject OpenPopupSupport()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupSupport") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public GameObject OpenPopupFriendPower()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupFriendPoint") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        return go;
    }

    public void OpenWorldCupWindow()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupWorldCup") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public void OpenPopupAttendanceEvent()
    {
        // When the login response has no attendance reward or an empty event list, no window is
        // created. A global flag is set instead and the method returns. The null test comes first,
        // so Length is read only when the reward exists.
        if(Global.loginResponse.attendReward == null 
            || 0 >= Global.loginResponse.attendReward.attendEvent.Length)
        {
            Global.instance.showAttendancePopup = true;
            return;
        }

        // The attendance window skips Show and ShowTopUI, so it becomes visible only if the root
        // is already active.
        GameObject prefab = Resources.Load("Prefab/PopupAttendanceEvent") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public PopupBrag OpenPopupBrag(string msg, string screenShotPath = "screenShot.png")
    {
        Show();
        HideTopUI();
        GameObject prefab = Resources.Load("Prefab/PopupBrag") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        PopupBrag brag = go.GetComponent<PopupBrag>();
        // The message text and screenshot path are stored on the component after it is created.
        // The default path is screenShot.png.
        brag.Text = msg;
        brag.ImagePath = screenShotPath;

        _windowBefore.Add(go);
        return brag;
    }
    
    public void OpenPopupDetailScore()
    {
        Show();
        ShowTopUI();

        GameObject prefab = Resources.Load("Prefab/PopupDetailScore") as GameObject;
        GameObject go = NGUITools.AddChild(_anchor.gameObject, prefab);
        _windowBefore.Add(go);
    }

    public Vector3 GetTopUIPosition()
    {
        // Returns the panel's position relative to its parent, read from the cached transform, not
        // its world position.
        return _panelTop.cachedTransform.localPosition;
    }
}
