/*
 * Shows the in-game pause popup, pauses the game on start and chooses which handler the retry
 * button calls for the current stage type. On bonus stages the retry button is switched off and
 * greyed. Continue resumes play and closes the popup. Exit loads the Menu scene, and on a bonus
 * stage it asks for confirmation first. The static _instance lives from Awake to OnDestroy, and
 * exitWindow stops repeated taps from acting more than once.
 */
using UnityEngine;

public class PopupPause : PopupBase
{
	static public PopupPause _instance = null;
	
	public UIButtonPoko btnRetry;
	public UILabelShadowOutline[] _btnBackground;
	public UILabel _title;
	
	void Awake()
	{
		_instance = this;
	}
	
	/// <summary>
	/// Set by the first continue, play or ready press so later presses return early; BtnPlay clears
	/// it again when no clovers are left.
	/// </summary>
	bool exitWindow = false;
	// Use this for initialization
	void Start ()
	{
		transform.localPosition = new Vector3(0, 0, 1000);
		PopupBaseStart(true);
		GameManager.instance.GamePause();
		
		// Checks run in priority order: credit stage, then tutorial, then the item-shop level
		// threshold; a bonus stage afterwards overrides whichever was chosen.
		if (Global.IsCreditStage())
		{
			btnRetry.functionName = "BtnPlayCr";
		}
		else if (LevelManager._tutorial == true)
		{
			btnRetry.functionName = "BtnPlayTu";
		}
		else if (Global._level >= Global._itemShopOpenlevel)
		{
			btnRetry.functionName = "BtnReady";
		}
		else
		{
			btnRetry.functionName = "BtnPlay";
		}
		
		if (Global.IsBonusStage())
		{
			btnRetry.bLoopAnimation = false;
			// An empty function name together with the disabled collider leaves the button inert;
			// the label and sprite under its first child are tinted grey to match.
			btnRetry.functionName = "";
			btnRetry.collider.enabled = false;
			btnRetry.transform.GetChild (0).transform.GetChild (0).GetComponent<UILabelShadowOutline>().color = new Color(0.8f, 0.8f, 0.8f);
			btnRetry.transform.GetChild (0).transform.GetChild (1).GetComponent<UISprite>().color = new Color(0.8f, 0.8f, 0.8f);
		}
	}
	
	void OnDestroy ()
	{
		_instance = null;
		
		if (LevelManager._tutorial != true)
		{
			TopUIManager.instance.HideAll();
		}
		
		// Restores normal time on every destroy path, whichever button closed the popup.
		Time.timeScale = 1f;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnContinue()
	{
		if (true == exitWindow) return;
		exitWindow = true;
		
		GameManager.instance.GamePlay();
		
		PopupBaseDestroy(false);
	}
	
	void BtnPlayCr()
	{
		Global.LoadingScene("Game");
		TopUIManager.instance.HideAll();
	}
	
	void BtnPlayTu()
	{
		Global.LoadingScene("Game");
		TopUIManager.instance.HideAll();
	}
	
	void BtnPlay()
	{
		if (true == exitWindow) return;
		exitWindow = true;
		
		// With at least one clover, a clover FlyItem is spawned on the parent, starting and ending
		// at the retry button, and exitWindow stays set.
		if (Global.cloverCount > 0)
		{
			GameObject obj;
			FlyItem flyItem;
			obj = (GameObject)NGUITools.AddChild(transform.parent.gameObject,
					TopUIManager.instance._objFlyItem.gameObject);
			flyItem = obj.GetComponent<FlyItem>();
			flyItem._type = FlyItem.FlyItemType.eClover;
			flyItem._startPos = btnRetry.transform;
			flyItem._targetPos = btnRetry.transform;
			
			FlyItem.UpdateCloverTime();
		}
		else
		{
			TopUIManager.instance.OpenCloverEmpty();
			// Cleared so the player can press play again after dealing with the empty-clover
			// popup.
			exitWindow = false;
		}
	}
	
	void BtnReady()
	{
		// This reset runs before the exitWindow guard, so it happens even on repeated presses.
		Global._gameEventBlueberry = false;
		
		if (true == exitWindow) return;
		exitWindow = true;
		TopUIManager.instance.OpenItemShopWindow();
		PopupItemShopN._instance.topMenuHide = true;
		// Only deactivated, not destroyed, so OnDestroy and its timeScale reset do not run here.
		this.gameObject.SetActive(false);
	}
	
	public void RunExit()
	{
		Global._gameEventBlueberry = false;
		
		Time.timeScale = 1f;
		Global.LoadingScene("Menu");
		PopupBaseDestroy(true);		
	}
	
	void OnExit()
	{
		if (Global.IsBonusStage() == true)
		{
			// The message box calls RunExit on this object through functionYes when confirmed.
			PopupMessage popupMessage = TopUIManager.instance.OpenPopupMessage
				("INFO", Global.instance.GetString(EString.eMissionCompleteExit), BoxType.eAllText_OK, string.Empty, true, "Prefab/PopupMessage", true);
			popupMessage.receiveObj = gameObject;
			popupMessage.functionYes = "RunExit";
		}
		else
		{
			RunExit();
		}
	}
	
	void Reboot()
	{
		Time.timeScale = 1f;
		PopupBaseDestroy(true);
		SaveManager.DeleteAll();
		ViewLoad.IsWaitingStartButton = true;
		CommandManager.ReBoot();
	}
}
