/*
 * Runs the clover shop popup, which sells a fixed clover pack and a one-day clover pass for gems.
 * Start sets the localized labels and parks the popup off-screen while any open jewelry or cherry
 * shop closes. After 0.3 s it moves into view. Each buy button checks the local gem count and
 * opens a confirmation popup, which calls StartBuy or StartBuy1Day by name on this object. The
 * server callbacks then update the Global balances. The one-day button stays blocked while
 * Global._clover1day is still in the future, and Update re-checks this every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupCloverShop : PopupBase
{
	public UILabel _btnBuyText;
	public UILabel _btnRequestText;

	public UILabel _title;
	
	public UILabel _lblPrice;
	public UILabel _lbl1DayPrice;
	
	public UITexture[] _txtureList;

	//1day 구매 관련
	public GameObject btl1DayButtonBlocker;
	private Texture _texture1;
	private Texture _texture2;
	public GameObject _1DayLeftTimeBallon;
	public UILabel _1DayLeftTimeHourLabel;
	public UILabel _1DayLeftTimeMinuteLabel;
	public UILabel _1DayLeftTimeSecondLabel;

	/// <summary>
	/// Set in Awake so other code can reach the open clover shop without a scene lookup.
	/// </summary>
	public static PopupCloverShop instance = null;
    void Awake()
    {
        instance = this;
    }
	
    void OnDestory()
	{
        instance = null;

		Resources.UnloadAsset(_texture1);
		Resources.UnloadAsset(_texture2);
	}

	IEnumerator Start () 
	{
		_title.text = LanguagePack.GetString("CloverShopTitle");
		
		_btnBuyText.text = LanguagePack.GetString("BuyClover");
		_btnRequestText.text = LanguagePack.GetString("RequestClover");
		
		_lblPrice.text = Global._gemToClover.ToString();
		_lbl1DayPrice.text = Global._gemToClover1Day.ToString();
		
		// Kept off-screen at y -2000 while the other shop popups close, so the two are never shown
		// together.
		transform.localPosition = new Vector3(0f, -2000f, 0f);
		if (PopupJewelryShop.instance != null)
		{
			PopupJewelryShop.instance.BtnClose();
		}
		
		if (PopupCherryShop.instance != null)
		{
			PopupCherryShop.instance.BtnClose();
		}
	
		yield return new WaitForSeconds(0.3f);

		// Moved back into view after the wait; the z of 500 sets its depth against the other
		// popups.
		transform.localPosition = new Vector3(0f, 0f, 500f);
		
		// Applied before PopupBaseStart so the blocker and countdown are correct on the first
		// visible frame.
		DisableBuy1Day();
		
		PopupBaseStart();
	}
	
	void Update()
	{
		// Runs every frame, which keeps the countdown labels ticking and lifts the blocker as soon
		// as the pass expires.
		DisableBuy1Day();
	}
	
	public void BtnClose()
	{
		PopupBaseDestroy(false);
	}
	
	void BtnRequest()
	{
		TopUIManager.instance.OpenRequestWindow();
	}
	
	void StartBuy()
	{
		Dictionary<string, object> query = new Dictionary<string, object>();

		query.Add("cloverShopId", "1");
		// CommandDelegate_Buy receives the server result; nothing changes locally until it reports
		// success.
		CommandManager.instance.AddCommand("shop/buyClover.privilix", query, CommandDelegate_Buy);
	}

	void StartBuy1Day()
	{
		Dictionary<string, object> query = new Dictionary<string, object>();

		query.Add("cloverShopId", "9");
		// Builds a one-element exception list from PurchaseNotYetCoolTime and hands it to
		// AddCommand with this purchase.
		List<int> exceptionCode = Global.MakeExceptionList(
			new NetworkException[]{
			NetworkException.PurchaseNotYetCoolTime
		});
		
		CommandManager.instance.AddCommand("shop/buyClover.privilix", query, CommandDelegate_Buy1Day, true, exceptionCode);
	}
	
	void BtnBuy()
	{
		// Only the locally cached gem count is checked here; the server decides the actual
		// purchase.
		if (Global._gemCount >= Global._gemToClover)
		{
			PopupMessage popupMsg = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_BuyClover), BoxType.eImageText_OK, "Clover", false);
			
			popupMsg.receiveObj = this.gameObject;
			// The confirmation popup calls this method name on receiveObj, so it must match
			// StartBuy exactly.
			popupMsg.functionYes = "StartBuy";
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();
		}
	}
	
	IEnumerator CommandDelegate_Buy(int in_result, string in_data)
	{
		if ( in_result == (int)NetworkException.Success )
		{
			Global._gemCount -= Global._gemToClover;
			// The pack adds a flat 5 clovers to the cached count; on any non-success result
			// nothing is deducted or added.
			Global.cloverCount += 5;
			Global.instance.CloverFull();
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_BuyEnd), BoxType.eImageText_OK);
		}
		
		yield return null;
	}
	
	IEnumerator CommandDelegate_Buy1Day(int in_result, string in_data)
	{
		if ( in_result == (int)NetworkException.Success )
		{
			Global._gemCount -= Global._gemToClover1Day;
			// For example, a GetTime of 1000 gives an expiry of 87400, which DisableBuy1Day later
			// reads through Global.LeftTime.
			Global._clover1day = Global.GetTime() + 24*60*60;		//60*60*24(60분*60초*24시간)
			Global.instance.CloverFull();
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_BuyEnd), BoxType.eImageText_OK);
			DisableBuy1Day();
		}
		else if ( in_result == 0 )
		{
			// A result of 0 carries an error body; only code 60 shows the server's own message,
			// and other codes show nothing here.
			ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
			if (errMsg.code == 60)
			{
				TopUIManager.instance.OpenPopupMessage("INFO", errMsg.message, BoxType.eImageText_OK, "ERROR");
			}
		}
		
		yield return null;
	}
	
	void BtnBuy1Day()
	{
		if (Global._gemCount >= Global._gemToClover1Day)
		{
			PopupMessage popupMsg = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_BuyClover), BoxType.eImageText_OK, "Clover", false);
			
			popupMsg.receiveObj = this.gameObject;
			popupMsg.functionYes = "StartBuy1Day";
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();
		}
	}
	
	//클로버 1day 버튼 비 활성화(시간) 
	void DisableBuy1Day()
	{
		// Any remaining time above zero blocks the button and shows the countdown balloon; zero or
		// less hides both.
		int iLeftTime = Global.LeftTime(Global._clover1day);
		if (iLeftTime > 0)
		{
			btl1DayButtonBlocker.SetActive(true);
			_1DayLeftTimeBallon.SetActive(true);
			Global.GetLeft1DayTime(_1DayLeftTimeHourLabel, _1DayLeftTimeMinuteLabel, _1DayLeftTimeSecondLabel);
		}
		else
		{
			btl1DayButtonBlocker.SetActive(false);
			_1DayLeftTimeBallon.SetActive(false);
		}
	}
}
