/*
 * Keeps a single Unity component alive across scenes. It reads a key=value config from Resources
 * in Awake, starts the Android-side KTPlay and Umeng SDKs, and attaches a platform binder. From
 * then on it drives platform and KTPlay login, purchases, social sharing, friend lists,
 * leaderboards and score reporting. Most operations are coroutines that start an asynchronous call
 * and poll a field each frame (ktUser, friendList, leaderboard, or the binder state) until a
 * callback fills it or sets a failure flag. Share callbacks do no UI work themselves; they hand it
 * to the locked ExecuteOnMainThread queue, and Update drains that queue one action per frame.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Collections;
using UnityEngine;
public class PlatformManager : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs key holding the best score not yet confirmed by the leaderboard. ReportScore
	/// writes it, and OnKTPlayReportScore deletes it once the report succeeds.
	/// </summary>
	public static string REPORT_SCORE_KEY = "REPORT_SCORE";
	/// <summary>
	/// Null until Awake reads the UC market entry from the config. It is passed to
	/// Social.SetTargetUrl before every share.
	/// </summary>
	public static string DOWNLOAD_URL = null;
	public bool isTesting = false;

	/**
	 * If isKTLoginCompleted is false, KTUser shouldn't be accessed
	 * Use isKTLoginCompleted before accessing the KTUser
	 */
	private bool isKTLoginCompleted = false;
	/// <summary>
	/// Filled by OnKTPlayAccountManager from the SDK callback. LoginKTPlay polls it for non-null to
	/// know that the callback arrived, and Reboot and LoginKTPlay clear it.
	/// </summary>
	public KTUser ktUser = null;


	/// <summary>
	/// Null until OnKTPlayFriendShip stores the array. On an error event friendListFailed is set
	/// instead. GetFriendList resets both fields before each request, and GetLeaderboard reuses a
	/// non-null list without asking again.
	/// </summary>
	private KTUser[] friendList = null;
	private bool friendListFailed = false;
	/// <summary>
	/// Shared result slot for every leaderboard request. OnKTPlayLeaderboard sets it on success or
	/// sets leaderboardFailed on error, and GetLeaderboard resets both fields before each request.
	/// </summary>
	private KTUser[] leaderboard = null;
	private bool leaderboardFailed = false;

	/// <summary>
	/// Assigned near the end of Awake, after SDK initialization. Until then Instance returns null
	/// and logs a warning.
	/// </summary>
	private static PlatformManager instance = null;

	/// <summary>
	/// Rebuilt from scratch on each Awake. Every later lookup reads from it with the indexer, so a
	/// key missing from the config throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, string> CONFIG = null;

	/// <summary>
	/// The initial text is only a placeholder; Awake replaces it with the KTPLAY_LEADERBOARD_ID
	/// config entry. NonSerialized stops Unity from storing an inspector value for it.
	/// </summary>
	[NonSerialized]
	public string leaderboardId = "LOAD_FROM_CONFIG";

	/// <summary>
	/// MinValue until a Sina share succeeds during this session. The time is set inside the queued
	/// main-thread action, not inside the share callback.
	/// </summary>
	private DateTime weiboLastPostingTime = DateTime.MinValue;

	/// <summary>
	/// Added as a UCBinder component in Awake and cast to PlatformBinder. Platform login, the
	/// account id and purchases all go through it.
	/// </summary>
	private PlatformBinder binder;

	public DateTime WeiboLastPostingTime {
		get {
			return weiboLastPostingTime;
		}
	}

	/// <summary>
	/// Test path that skips KTPlay. It saves the profile under the current nickname, then opens the
	/// nickname popup if the nickname is a default ID-plus-number, or otherwise marks login
	/// complete at once.
	/// </summary>
	public IEnumerator LoginNicknameTest() {
		SaveProfile(DataManager.instance.userProfile.nickName);
		if(IsFirstLogin(DataManager.instance.userProfile.nickName)) {
			ShowPopupNickname();
		} else {
			isKTLoginCompleted = true;
		}
		yield return null;
	}

	/// <summary>
	/// Test counterpart of the nickname popup's completion: it stores the chosen nickname and marks
	/// login complete without calling KTPlay.
	/// </summary>
	public void onAccountManagerNicknameTest(string nickname) {
		SaveProfile(nickname);
		isKTLoginCompleted = true;
	}

	/// <summary>
	/// Rebuilds the profile with the given nickname and TempData.photoUrl, keeping the current
	/// userId. If the profile's sno is non-null and differs from the saved one, local saves are
	/// wiped only when a previous sno was stored, and then the new sno is saved. For example, saved
	/// "" and new 42 stores "42" with no wipe; saved "17" and new 42 calls DeleteAll and then
	/// stores "42".
	/// </summary>
	private void SaveProfile(string nickname) {
		DataManager.instance.userProfile = new UserProfile(DataManager.instance.userProfile.userId, nickname, TempData.photoUrl);
		string savedSno = SaveManager.GetString("sno");
		if(savedSno != DataManager.instance.userProfile.sno && DataManager.instance.userProfile.sno != null) {
			if(savedSno.Length > 0) {
				SaveManager.DeleteAll();
			}
			SaveManager.SetString("sno", DataManager.instance.userProfile.sno.ToString());
		}
	}

	// Use this for initialization
	void Awake() {
		// Keeps this object across scene loads, so Instance and the config stay usable after the
		// first scene.
		DontDestroyOnLoad(gameObject);

		CONFIG = new Dictionary<string, string>();
		// Each line of the form key=value becomes an entry, with both sides trimmed, which also
		// strips a trailing carriage return. For example, " A = b\r" gives key "A" and value "b".
		// Lines with no '=' or with more than one are skipped, so a value cannot contain '='. A
		// repeated key makes Dictionary.Add throw.
		string[] configFileAsline = Resources.Load<TextAsset>("ConfigPlatform").text.Split ('\n');
		foreach (string line in configFileAsline) {
			string[] keyValue = line.Split('=');
			if(keyValue.Length == 2) {
				CONFIG.Add(keyValue[0].Trim(), keyValue[1].Trim());
			}
		}

		// Each of these lookups throws if the config lacks the key, so every key read in Awake
		// must be present.
		leaderboardId = CONFIG["KTPLAY_LEADERBOARD_ID"];

		string KTPLAY_APP_KEY = CONFIG ["KTPLAY_APP_KEY_RELEASE"];
		string KTPLAY_APP_SECRET = CONFIG ["KTPLAY_APP_SECRET_RELEASE"];

		// Calls initKTPlay by name on the current Android activity, passing the release key and
		// secret.
		AndroidJavaObject jo = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call("initKTPlay", new object[] {KTPLAY_APP_KEY, KTPLAY_APP_SECRET});

		MyDebugLogger.Log ("Attaching UCBinder");
		// Adds the binder by component type name, so the cast holds only if UCBinder is a
		// PlatformBinder.
		binder = (PlatformBinder) gameObject.AddComponent ("UCBinder");

		string APP_KEY = null;
		APP_KEY = CONFIG ["UMENG_APP_KEY_AOS"];
		// The same Umeng key configures both the social share SDK and analytics, with the
		// analytics channel fixed to UC.
		Social.SetAppKey (APP_KEY);

		string MARKET_NAME = null;
		MARKET_NAME = "UC";
		Umeng.Analytics.StartWithAppKeyAndChannelId (APP_KEY, MARKET_NAME);

		instance = this;

		// MarketType.UC.ToString() yields the member name, so this reads the DOWNLOAD_URL_UC
		// entry.
		DOWNLOAD_URL = CONFIG ["DOWNLOAD_URL_" + MarketType.UC.ToString()];
	}

	/// <summary>
	/// 1) execute actions related to UI
	/// 2) check sharesns timout
	/// </summary>
	public void Update() {
		// execute actions related to UI
		Action action = null;
		// Runs at most one queued action per frame. The lock covers only the dequeue, so the
		// action runs without holding the queue.
		lock(ExecuteOnMainThread) {
			if(ExecuteOnMainThread.Count > 0) {
				action = ExecuteOnMainThread.Dequeue();
			}
		}
		if(action != null) {
			action();
		}
		// check sharesns timeout
		if(hasShareSNSCallback == true) {
			StopCoroutine(CheckShareSNSTimeout(0));
		}
	}

	/// <summary>
	/// Shared between the share callbacks and Update. Every Enqueue and Dequeue in this class locks
	/// on the queue object itself.
	/// </summary>
	public static Queue<Action> ExecuteOnMainThread = new Queue<Action>();

	/// <summary>
	/// With no binder it returns at once. Otherwise it waits for the binder to initialize, calling
	/// the timeout helper with false on each waiting frame and with true once ready. It then logs
	/// in, waits for completion, and reboots if no account id comes back.
	/// </summary>
	public IEnumerator LoginPlatform() {
		if(binder != null) {
			while(binder.IsInitialized() != true) {
				StartCoroutine(Global.ComputeTimeout("Wait Initializing Platform", false));
				yield return null;
			}
			StartCoroutine(Global.ComputeTimeout("Wait Initializing Platform", true));
			
			binder.Login ();
			while(binder.IsLoginCompleted() != true) {
				yield return null;
			}
			string platformAccountId = GetPlatformAccount();
			if(string.IsNullOrEmpty(platformAccountId)) {
				CommandManager.ReBoot();
				yield break;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Prefixes the binder's user id with the account platform name, so user 123 gives "UC_123".
	/// Returns null only when there is no binder.
	/// </summary>
	public string GetPlatformAccount() {
		if (binder != null)
						return AccountPlatform.UC.ToString () + "_" + binder.GetUserId ();
				return null;
	}

	/// <summary>
	/// Yields one frame, clears any earlier KTPlay login state, then logs in with the given game
	/// user id. The wait ends as soon as OnKTPlayAccountManager sets a non-null ktUser; each
	/// earlier frame calls the timeout helper with false, and the end calls it with true.
	/// </summary>
	public IEnumerator LoginKTPlay(string id) {
		yield return null;
		
		isKTLoginCompleted = false;
		ktUser = null;
		MyDebugLogger.Log("Login KTPlay with game id(" + id + ")");
		
		DataManager.state = DataLoadState.KTPlayLogin;
		KTAccountManager.loginWithGameUser(id, this, this.OnKTPlayAccountManager);
		while(ktUser == null) {
			StartCoroutine(Global.ComputeTimeout("LoginKTPlay", false));
			yield return null;
		}
		StartCoroutine(Global.ComputeTimeout("LoginKTPlay", true));
	}

	/// <summary>
	/// Logs out of the platform binder, if present, and of KTPlay, asks for a reboot, then deletes
	/// the AUTO_LOGIN preference.
	/// </summary>
	public void Logout() {
		MyDebugLogger.LogError ("Logout");
		if(binder != null) {
			binder.Logout();
		} else {
			MyDebugLogger.LogError ("PlatformBinder is null");
		}
		KTAccountManager.logout();
		
		CommandManager.ReBoot ();
		
		PlayerPrefs.DeleteKey ("AUTO_LOGIN");
	}

	/// <summary>
	/// Clears only the KTPlay login state; the friend list, leaderboard, config and binder stay as
	/// they are.
	/// </summary>
	public void Reboot() {
		ktUser = null;
		isKTLoginCompleted = false;
	}
	
	public bool IsPlatformLoginCompleted() {
		return binder.IsLoginCompleted ();
	}

	public bool IsKTLoginCompleted() {
		return isKTLoginCompleted;
	}

	/// <summary>
	/// Requests the friend list and yields frames until the callback stores it or flags an error.
	/// Its last yield is the array, or null on failure, and code in this class reads the friendList
	/// field after it finishes.
	/// </summary>
	public IEnumerator GetFriendList() {
		friendList = null;
		friendListFailed = false;
		KTFriendship.FriendList(this, this.OnKTPlayFriendShip);
		while(friendList == null && !friendListFailed) {
			yield return null;
		}
		yield return friendList;
	}

	public IEnumerator GetFriendLeaderboard() {
		yield return StartCoroutine(GetLeaderboard(KTPlayLeaderboard.FriendsLeaderboard));
		// If the callback reports an error, leaderboard stays null and this loop ends with it.
		while(leaderboard == null && !leaderboardFailed) {
			yield return null;
		}
		yield return leaderboard;
	}

	/// <summary>
	/// Same flow as GetFriendLeaderboard but for the previous period. Both write the same
	/// leaderboard field, so a second request started before the first ends resets and overwrites
	/// the first one's result.
	/// </summary>
	public IEnumerator GetFriendLeaderboardLastWeek() {
		yield return StartCoroutine(GetLeaderboard(KTPlayLeaderboard.LastFriendsLeaderboard));
		while(leaderboard == null && !leaderboardFailed) {
			yield return null;
		}
		yield return leaderboard;
	}

	/// <summary>
	/// Matches KTPlayLeaderboard.FriendsLeaderboard and LastFriendsLeaderboard, so GetLeaderboard
	/// can call either one.
	/// </summary>
	private delegate void KTLeaderboardDelegate(String leaderboardId, int startIndex, int count, UnityEngine.MonoBehaviour obj, KTPlayLeaderboard.Callback callbackMethod);
	/// <summary>
	/// Fetches the friend list first when none is cached, because its length sets how many entries
	/// to request. With 4 friends it asks for 5 entries (the friends plus the player), starting at
	/// index -1. If the friend list fails, the leaderboard is marked failed without calling the
	/// SDK.
	/// </summary>
	private IEnumerator GetLeaderboard(KTLeaderboardDelegate dele) {
		leaderboard = null;
		leaderboardFailed = false;
		if(friendList == null) {
			// Need to get friend list for count(~rank)
			yield return StartCoroutine(GetFriendList());
			if(friendList == null) {
				leaderboardFailed = true;
				yield break;
			}
		}

		dele(leaderboardId, -1, friendList.Length + 1, this, this.OnKTPlayLeaderboard);
		while(leaderboard == null && !leaderboardFailed) {
			yield return null;
		}
		yield return leaderboard;
	}

	/// <summary>
	/// The blocked-purchase popup is handed this method's name as a string, so renaming it breaks
	/// that link. It runs the onFail that Purchase stored.
	/// </summary>
	private void OnPurchaseBlocked() {
		onPurchaseBlocked ();
	}

	private Action onPurchaseBlocked;

	public IEnumerator Purchase (string productId, int productType, float price, Action onSuccess, Action onFail)
	{
		// When purchases are turned off, it shows a fixed notice whose OK and close both route to
		// the stored onFail, then ends without charging.
		if (Global.AllowPurchase == false) {
			PopupMessage popupMsgPurchaseBlocked = TopUIManager.instance.OpenPopupMessage ("SHOP", "现在无法进行充值，充值系统以后开启。", BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
			popupMsgPurchaseBlocked.receiveObj = this.gameObject;
			popupMsgPurchaseBlocked.functionYes = "OnPurchaseBlocked";
			popupMsgPurchaseBlocked.functionClose = "OnPurchaseBlocked";
			onPurchaseBlocked = onFail;
			yield break;
		}

		MyDebugLogger.Log ("try to purchase " + productId);
		// Guests must confirm first. Declining calls onFail; accepting starts platform login and
		// polls the binder's login state before going on.
		if (DataManager.instance.loginType == LoginType.GUEST) {
			bool userAnswered = false;
			bool goPurchase = false;
			StartCoroutine (DataManager.instance.ShowPopupQuestion (LanguagePack.GetString ("ALERT_GUEST_PURCHASE"), 
				() => {
					userAnswered = true;
					goPurchase = true;
				},
				() => {
					userAnswered = true;
					goPurchase = false;
				}));
			while (userAnswered == false) {
				yield return null;
			}
			if (goPurchase == false) {
				onFail ();
				yield break;
			}

			StartCoroutine (LoginPlatform ());
			while (IsPlatformLoginCompleted() == false) {
				yield return null;
			}
		}

		if (binder != null) {
			DataManager.instance.ShowLoading ();
			StartCoroutine (binder.Purchase (productId, productType, price));
			// Any state other than SUCCESS or FAIL counts as still in progress, and the loading
			// indicator stays up during that wait.
			while (binder.GetPurchaseState () != PurchaseState.SUCCESS && binder.GetPurchaseState () != PurchaseState.FAIL) {
				yield return null;
			}
			if (binder.GetPurchaseState () == PurchaseState.SUCCESS) {
				if (onSuccess != null) {
					onSuccess ();
				}
			} else if (binder.GetPurchaseState () == PurchaseState.FAIL) {
				if (onFail != null) {
					onFail ();
				}
			}
			DataManager.instance.HideLoading ();
		} else {
			onFail ();
		}
	}

	/// <summary>
	/// Set to true by the share callback, and nothing in this class sets it back to false. After
	/// the first callback, CheckShareSNSTimeout returns at once.
	/// </summary>
	private bool hasShareSNSCallback;

	/// <param name="targetPlatform">Target platform.</param>
	/// <param name="msg">Message.</param>
	/// <param name="screenshotFileName">Screenshot file name.</param>
	public void ShareSNS(Platform targetPlatform, string msg, string screenshotFileName) {
		// WeChat shares first set the app id and secret from the config. Sina shares show the
		// loading indicator, and when Sina is not yet authorized, they start a five-second timeout
		// that hides it.
		if(targetPlatform == Platform.WEIXIN) {
			MyDebugLogger.Log("Share with WECHAT");
			Social.SetWechatAppId(CONFIG["WECHAT_APP_ID"], CONFIG["WECHAT_APP_SECRET"]);
		} else if(targetPlatform == Platform.SINA) {
			DataManager.instance.ShowLoading(0.1f);
			if(!Social.IsAuthorized(Platform.SINA)) {
				StartCoroutine(CheckShareSNSTimeout(5f));
			}
		}

		// The callback does no UI work itself; it queues popups and loading changes on
		// ExecuteOnMainThread for Update to run. Only Sina and WeChat get a result popup.
		Social.ShareDelegate OnSocialCallback = (Platform platform, int stCode, string errorMsg) => {
			hasShareSNSCallback = true;
			// Only status 200 counts as success; any other code takes the failure branch and logs
			// errorMsg.
			if(stCode == 200) {
				MyDebugLogger.Log("Social.SUCCESS: " + platform);
				if(platform == Platform.SINA) {
					lock(ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
						DataManager.instance.HideLoading();
						TopUIManager.instance.OpenPopupMessage(LanguagePack.GetString("NOTICE"), LanguagePack.GetString("PopupMessageShareSNS_Result_Success"), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
						// Set inside the queued action, so WeiboLastPostingTime changes only when
						// Update runs it.
						weiboLastPostingTime = DateTime.Now;
					});
				} else {
					if(platform == Platform.WEIXIN) {
						lock(ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
							TopUIManager.instance.OpenPopupMessage("title", LanguagePack.GetString("PopupMessageShareSNS_Result_Success"), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
						});
					}
				}
				
			} else {
				MyDebugLogger.Log("Social" + errorMsg);
				if(platform == Platform.SINA) {
					lock(ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
						DataManager.instance.HideLoading();
						TopUIManager.instance.OpenPopupMessage("title", LanguagePack.GetString("PopupMessageShareSNS_Result_Failure"), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
					});
				} else {
					if(platform == Platform.WEIXIN) {
						lock(ExecuteOnMainThread) ExecuteOnMainThread.Enqueue(() => {
							TopUIManager.instance.OpenPopupMessage("title", LanguagePack.GetString("PopupMessageShareSNS_Result_Failure"), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
						});
					}
				}
			}
		};

		// The screenshot path is built from persistentDataPath, so "shot.png" becomes
		// persistentDataPath + "/shot.png".
		Social.SetTargetUrl(DOWNLOAD_URL);
		Social.DirectShare(targetPlatform, msg, Application.persistentDataPath + "/" + screenshotFileName, OnSocialCallback);
	}

	/// <summary>
	/// Checks the flag only once, before waiting. If no callback had arrived by then, it hides
	/// loading after the timeout even if the callback came during the wait.
	/// </summary>
	private IEnumerator CheckShareSNSTimeout(float timeout) {
		if(hasShareSNSCallback == false) {
			yield return new WaitForSeconds(timeout);
			DataManager.instance.HideLoading();
		}
	}

	/// <summary>
	/// Parses the callback string, stores its user in ktUser, and passes the event on. A non-null
	/// user here is what ends the wait in LoginKTPlay.
	/// </summary>
	public void OnKTPlayAccountManager(string param)
	{
		KTAccountManager.KTAccountManagerCallbackParams accountParam = new KTAccountManager.KTAccountManagerCallbackParams (param);

		KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent accountManagerEvent = accountParam.accountManagerEventResult;
		KTUser oneUser = accountParam.oneUser;
		ktUser = oneUser;

		KTPlayAccountCallback (accountManagerEvent, ktUser, accountParam.playError);
	}

	/// <summary>
	/// When a user is present, it logs the user's fields and sets the perf-test profile. On
	/// CreateUserDone, a default nickname leads to the guest agreement popup for guests and the
	/// nickname popup for everyone else; any other nickname builds the profile at once. An error
	/// event is logged and shown as an UNDEFINED error popup.
	/// </summary>
	private void KTPlayAccountCallback(KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent managerEvent, KTUser ktUser, KTError error = null)
	{
		MyDebugLogger.Log ("KTPlayOnAccountManager::::" + managerEvent.ToString ());
		if(ktUser != null) {
			MyDebugLogger.Log ("userId:" + ktUser.userId);
			MyDebugLogger.Log ("gameUserId:" + ktUser.gameUserId);
			MyDebugLogger.Log ("headerUrl:" + ktUser.headerUrl);
			MyDebugLogger.Log ("nickname:" + ktUser.nickname);
			MyDebugLogger.Log ("gender:" + ktUser.gender);
			MyDebugLogger.Log ("city:" + ktUser.city);
			MyDebugLogger.Log ("score:" + ktUser.score);
			MyDebugLogger.Log ("rank:" + ktUser.rank);
			MyDebugLogger.Log ("snsUserId:" + ktUser.snsUserId);
			MyDebugLogger.Log ("loginType:" + ktUser.loginType);

			PerftestManager.GetInstance ().setProfile (ktUser.userId, "POKOCHINA", Global.appVersion);
			MyDebugLogger.Log ("Global.BundleVersion: " + Global.appVersion);
		} else {
			MyDebugLogger.LogError ("KT user is null");
		}

		if (managerEvent == KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.kTAccountManagerRequestInfoDone) {
			MyDebugLogger.Log("[UserProfile requestInfo] userId = " + ktUser.userId);
		} else if (managerEvent == KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.kTAccountManagerCreateUserDone) {
			if(ktUser != null) {
				/**
				 * nickname format : ID + game userId
				 * nickname length : len(ID) + len(MAX_INT32)
				 */
				
				if(IsFirstLogin(ktUser.nickname)) {
					if(DataManager.instance.loginType == LoginType.GUEST) {
						StartCoroutine(ShowPopupAgreeGuestLogin());
					} else {
						ShowPopupNickname();
					}
				} else {
					CreateUserProfile();
				}
			}
		} else if (managerEvent == KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.kTAccountManagerError) {
			MyDebugLogger.LogError ("OnKTPlayAccountManager error " + error.ToString ());
			MyDebugLogger.LogError("KTPlayParams.OnKTPlayError::::   code:" + error.code + "    description:" + error.description);
			if(ktUser != null) {
				MyDebugLogger.Log("[requestInfo] userId = " + ktUser.userId);
			}
			CommandManager.instance.OpenPopupError(ErrorCode.UNDEFINED, error.ToString());
		}
	}

	/// <summary>
	/// On success it converts the SDK's ArrayList into a KTUser array, which ends GetFriendList's
	/// wait; on error it sets friendListFailed instead. Other events change neither field, so a
	/// waiting coroutine keeps polling.
	/// </summary>
	public void OnKTPlayFriendShip(string param) {
		KTFriendship.KTFriendShipCallbackParams friendshipParam = new KTFriendship.KTFriendShipCallbackParams (param);
		if (friendshipParam.friendshipEventResult == KTFriendship.KTFriendShipCallbackParams.KTFriendshipEvent.kTFriendshipGetInfoDone) {
			friendList = (KTUser[])friendshipParam.friendList.ToArray(typeof(KTUser));
			for(int i = 0; i < friendList.Length; i++) {
				MyDebugLogger.Log ("OnFriendList rank = " + friendList[i].rank);
				MyDebugLogger.Log ("OnFriendList nickname = " + friendList[i].nickname);
				MyDebugLogger.Log ("OnFriendList userId = " + friendList[i].userId);
				MyDebugLogger.Log ("OnFriendList gameUserId = " + friendList[i].gameUserId);
				MyDebugLogger.Log ("OnFriendList score = " + friendList[i].score);
			}
		} else if (friendshipParam.friendshipEventResult == KTFriendship.KTFriendShipCallbackParams.KTFriendshipEvent.kTFriendshipError) {
			KTError error = friendshipParam.playError;
			MyDebugLogger.LogError ("OnKTPlayFriendShip error " + error.ToString ());
			friendListFailed = true;
			MyDebugLogger.LogError ("KTPlayParams.OnKTPlayError::::   code:" + error.code + "    description:" + error.description);
		}
	}
	
	/// <summary>
	/// Each of the three result events reads its own paginator but stores its items in the same
	/// leaderboard field. An error event sets leaderboardFailed, and other events leave both fields
	/// unchanged.
	/// </summary>
	public void OnKTPlayLeaderboard(string param) {
		KTPlayLeaderboard.KTLeaderboardCallbackParams lbParam = new KTPlayLeaderboard.KTLeaderboardCallbackParams (param);
		MyDebugLogger.Log ("OnKTPlayLeaderboard " + lbParam.leaderboardEventResult.ToString ());
		if (lbParam.leaderboardEventResult == KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.kTLeaderboardGetFriendsLeaderboardDone) {
			KTPlayLeaderboard.KTLeaderboardPaginator paginator = lbParam.friendLeaderboardPaginator;
			ArrayList users = paginator.items;
			for(int i = 0, cnt = users.Count; i < cnt; ++i) {
				KTUser one = (KTUser)users[i];
				MyDebugLogger.Log ("OnFriendLeaderboard rank = " + one.rank);
				MyDebugLogger.Log ("OnFriendLeaderboard nickname = " + one.nickname);
				MyDebugLogger.Log ("OnFriendLeaderboard userId = " + one.userId);
				MyDebugLogger.Log ("OnFriendLeaderboard gameUserId = " + one.gameUserId);
				MyDebugLogger.Log ("OnFriendLeaderboard score = " + one.score);
				MyDebugLogger.Log ("OnFriendLeaderboard headerUrl = " + one.headerUrl);
			}
			
			leaderboard = (KTUser[])paginator.items.ToArray(typeof(KTUser));
		} else if (lbParam.leaderboardEventResult == KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.kTLeaderboardGetLastFriendLeaderboardDone) {
			KTPlayLeaderboard.KTLeaderboardPaginator paginator = lbParam.lastFriendLeaderboardPaginator;
			ArrayList users = paginator.items;
			int one_cnt = users.Count;
			MyDebugLogger.Log ("OnLastWeekFriendLeaderboard users.Count = " + users.Count);
			for(int i = 0; i < one_cnt; ++i) {				
				KTUser one =(KTUser)users[i];
				MyDebugLogger.Log ("OnLastWeekFriendLeaderboard rank = " + one.rank);
				MyDebugLogger.Log ("OnLastWeekFriendLeaderboard nickname = " + one.nickname);
				MyDebugLogger.Log ("OnLastWeekFriendLeaderboard userId = " + one.userId);
				MyDebugLogger.Log ("OnLastWeekFriendLeaderboard gameUserId = " + one.gameUserId);
				MyDebugLogger.Log ("OnLastWeekFriendLeaderboard score = " + one.score);
				MyDebugLogger.Log ("OnLastWeekFriendLeaderboard headerUrl = " + one.headerUrl);
			}
			
			leaderboard = (KTUser[])paginator.items.ToArray(typeof(KTUser));
		} else if (lbParam.leaderboardEventResult == KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.kTLeaderboardGetLeaderboardDone) {
			KTPlayLeaderboard.KTLeaderboardPaginator paginator = lbParam.globalLeaderboardPaginator;
			ArrayList users = paginator.items;
			for(int i = 0, cnt = users.Count; i < cnt; ++i) {
				KTUser one = (KTUser)users[i];
				MyDebugLogger.Log ("OnGameLeaderboard rank = " + one.rank);
				MyDebugLogger.Log ("OnGameLeaderboard nickname = " + one.nickname);
				MyDebugLogger.Log ("OnGameLeaderboard userId = " + one.userId);
				MyDebugLogger.Log ("OnGameLeaderboard gameUserId = " + one.gameUserId);
				MyDebugLogger.Log ("OnGameLeaderboard score = " + one.score);
			}
			
			leaderboard = (KTUser[])paginator.items.ToArray(typeof(KTUser));
		} else if (lbParam.leaderboardEventResult == KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.kTLeaderboardError) {
			KTError error = lbParam.playError;
			MyDebugLogger.LogError ("OnKTLeaderboard error " + error.ToString ());
			leaderboardFailed = true;
			MyDebugLogger.LogError ("KTPlayParams.OnKTPlayError::::   code:" + error.code + "    description:" + error.description);
		}
		
	}

	/// <summary>
	/// Only logs a warning when unset; callers still receive null.
	/// </summary>
	public static PlatformManager Instance { get { 
			if(instance == null) {
				MyDebugLogger.LogWarning("Instance of PlatformManager is null");
			}
			return instance; 
		} }

	/// <summary>
	/// Reports the best pending score. With 900 stored and a new 700, it reports 900; with 700
	/// stored and a new 900, it stores and reports 900. The key is cleared only when the report is
	/// confirmed, so a failed report is retried with the next call.
	/// </summary>
	public void ReportScore(int score) {
		if (PlayerPrefs.HasKey (REPORT_SCORE_KEY)) {
			if (PlayerPrefs.GetInt (REPORT_SCORE_KEY) > score) {
				score = PlayerPrefs.GetInt (REPORT_SCORE_KEY);
			}
		}

		PlayerPrefs.SetInt (REPORT_SCORE_KEY, score);
		PlayerPrefs.Save ();

		KTPlayLeaderboard.ReportScore (score, Instance.leaderboardId, Instance, Instance.OnKTPlayReportScore);
	}

	/// <summary>
	/// Any event other than ReportScoreDone is treated as an error, and the stored score is kept.
	/// </summary>
	public void OnKTPlayReportScore(string param) {
		KTPlayLeaderboard.KTLeaderboardCallbackParams lbParam = new KTPlayLeaderboard.KTLeaderboardCallbackParams (param);
		if (lbParam.leaderboardEventResult == KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.kTLeaderboardReportScoreDone) {
			MyDebugLogger.Log ("OnReportScore succeeded");
			PlayerPrefs.DeleteKey (REPORT_SCORE_KEY);
			PlayerPrefs.Save ();
		} else {
			KTError error = lbParam.playError;
			MyDebugLogger.LogError ("OnReportScore error " + error.ToString ());
			MyDebugLogger.LogError ("KTPlayParams.OnKTPlayError::::   code:" + error.code + "    description:" + error.description);
		}
	}

	/// <summary>
	/// Needs a non-null ktUser. It builds the profile from the KTPlay user, replaces userId with
	/// the game user id, installs the profile, then sets the flag that IsKTLoginCompleted reports.
	/// </summary>
	private void CreateUserProfile() {
		UserProfile userProfile = new UserProfile(ktUser.userId, ktUser.nickname, ktUser.headerUrl);
		userProfile.userId = ktUser.gameUserId;
		// Every new profile starts with a weekly best of 0 and BlockType.none; the friends
		// leaderboard gives the player's own best when there is one.
		userProfile.scoreInfo = new GameScoreInfo(0, BlockType.none);
		DataManager.instance.userProfile = userProfile;

		isKTLoginCompleted = true;
		MyDebugLogger.Log("Create user profile completed");
	}

	/// <summary>
	/// True only for "ID" followed by digits that survive a round trip through long parsing.
	/// "ID123" is true. "ID0123" and "ID+5" are false because the parsed number prints differently,
	/// and "ID" and "IDabc" are false because parsing fails.
	/// </summary>
	private bool IsFirstLogin(string nickname) {
		MyDebugLogger.Log ("PlatformManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - nickname : " + nickname);
		if (nickname.StartsWith ("ID")) {
			/**
			 * Pattern : ID + FIRST_TIME
			 * Must be same with logic in UserProfile.setDefaultUserInfo()
			 */
			string ret = nickname.Substring (2);
			long n;
			bool isNumeric = long.TryParse (ret, out n);
			
			if (isNumeric && ret.Equals (n.ToString ())) {
				MyDebugLogger.Log ("PlatformManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - true");
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Editor test entry: it creates a KTUser with a random GUID id, so the nickname popup can run
	/// without logging in.
	/// </summary>
	public void ShowPopupNicknameTestOnEditor() {
		ktUser = new KTUser ();
		ktUser.userId = Guid.NewGuid ().ToString ();
		ShowPopupNickname ();
	}

	/// <summary>
	/// Instantiates the nickname popup under the LoadUIRoot anchor and wires its completion to
	/// OnChooseNicknameCompleted. The anchor path must exist in the loaded scene.
	/// </summary>
	private void ShowPopupNickname() {
		MyDebugLogger.Log ("ShowPopupNickname");
		GameObject prefab = Resources.Load("Prefab/PopupNickname") as GameObject;
		
		GameObject anchorGO = GameObject.Find("/LoadUIRoot/Camera/Anchor");
		GameObject obj = NGUITools.AddChild(anchorGO, prefab);
		obj.GetComponent<PopupNickname>().OnCompleted = OnChooseNicknameCompleted;
	}

	/// <summary>
	/// Sends the chosen nickname to KTPlay; the result comes back through OnSetNicknameCompleted.
	/// </summary>
	public void OnChooseNicknameCompleted(string nickname) {
		MyDebugLogger.Log ("PlatformManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - nickname : " + nickname);
		KTAccountManager.setNickname (nickname, this, this.OnSetNicknameCompleted);
	}

	/// <summary>
	/// On success it copies the server's nickname into ktUser and builds the profile. On error it
	/// hides loading, shows a fixed message and reopens the nickname popup so the player can try
	/// again. Any other event is only logged.
	/// </summary>
	private void OnSetNicknameCompleted(string param) {
		MyDebugLogger.Log ("PlatformManager::OnSetNicknameCompleted - ");
		KTAccountManager.KTAccountManagerCallbackParams accountParam = new KTAccountManager.KTAccountManagerCallbackParams (param);
		MyDebugLogger.Log ("accountParam.accountManagerEventResult = " + accountParam.accountManagerEventResult);
		switch(accountParam.accountManagerEventResult) {
		case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.kTAccountManagerSetNicknameDone:
			MyDebugLogger.Log ("PlatformManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - nickname : " + accountParam.oneUser.nickname);
			ktUser.nickname = accountParam.oneUser.nickname;
			CreateUserProfile();
			break;
		case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.kTAccountManagerError:
			KTError error = accountParam.playError;
			MyDebugLogger.Log ("PlatformManager::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - error : " + error.description);
			DataManager.instance.HideLoading ();
			ShowPopupSimpleMessage ("生成昵称中发生错误");
			ShowPopupNickname ();
			break;
		}

		MyDebugLogger.Log ("PlatformManager::OnSetNicknameCompleted - END");
	}

	/// <summary>
	/// The title comes from the language pack, and the body puts a fixed label in front of msg.
	/// </summary>
	private void ShowPopupSimpleMessage(string msg) {
		GameObject anchorGO = GameObject.Find("/LoadUIRoot/Camera/Anchor");
		PopupSimpleMessage.Show (LanguagePack.GetString ("Nickname"), 
		                         "KTPlay set nickname error : " + msg,
		                         anchorGO);
	}

	/// <summary>
	/// Waits one frame, then shows the guest agreement popup: Yes moves on to the nickname popup,
	/// and No reboots.
	/// </summary>
	private IEnumerator ShowPopupAgreeGuestLogin() {
		yield return null;
		//make guest to agree some details
		GameObject prefab = Resources.Load("Prefab/PopupAgreeGuestLogin") as GameObject;
		GameObject anchorGO = GameObject.Find("/LoadUIRoot/Camera/Anchor");
		GameObject obj = NGUITools.AddChild(anchorGO, prefab);
		obj.GetComponent<PopupAgreeGuestLogin>().onClickYes = 
			() => {
				// DestroyImmediate removes the agreement popup in the same frame, before the
				// nickname popup is added to the same anchor.
				DestroyImmediate(obj);
				ShowPopupNickname();
			};
		obj.GetComponent<PopupAgreeGuestLogin>().onClickNo = 
			() => {
				CommandManager.ReBoot();
			};
	}
}
