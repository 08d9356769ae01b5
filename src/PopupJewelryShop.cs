/*
 * A gem shop popup. It stays hidden until the Level and ShopInfo master data are reloaded, then
 * places itself in front of whichever listed popup is open. It then fills its product slots, a
 * sixth retention slot and a premium package from Global and the login response. The five product
 * slots, the retention item and the package are all bought through
 * PlatformManager.Instance.Purchase coroutines, and the shared buying flag holds off further
 * purchases until a callback clears it. Gift handlers pass an index to PopupGemGift, and the Havi
 * gift button sends a server command whose delegate updates the shown count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PopupJewelryShop : PopupBase
{
	/// <summary>
	/// Slot i shows productList[i]; Refresh hides every slot first, so slots beyond the list's
	/// count stay hidden.
	/// </summary>
	public JewelryItem[] items;
	public UILabel	_requestToFriendText;
	public UILabel	_title;
	public UISprite[] _btnBackground;
	public UISprite[] _currSwaps;
	/// <summary>
	/// A product's event badge is shown only when its _event value equals 1.
	/// </summary>
	public UISprite[] _events;
	public UITexture[] _textureList;
	/// <summary>
	/// These objects are destroyed at the start of Initialize, before the popup is shown.
	/// </summary>
	public UIButtonPoko[] _giftBtn;

	// 출석 선물 버튼.
	public UIButtonPoko _btnHaviGift;
	public UILabel _haviGiftCountLabel;
	// 프리미엄 패키지 구매 버튼.
	public UIButtonPoko	_btnPremiumPackage;

	public GameObject _btn6Nstore;
	
	public PackageItem PackageItem;
	public RetentionItem RetentionItem;
	public GameObject retentionBuyButton;
	
	/// <summary>
	/// Maps the numeric reward types in the package item's reward list; Refresh shows only Gem,
	/// Cherry, Clover and GiftOfHavi and logs a warning for any other value.
	/// </summary>
	private enum PackageRewardType {
		Unknown		= 0,
		Gem			= 1,
		Cherry		= 2,
		FP			= 3,
		Clover		= 4,
		GiftOfHavi	= 5,
		
		Item		= 10,
		Animal		= 20,
		
		BronzeAnimalTicket 	= 31,
		SilverAnimalTicket	= 32,
		GoldAnimalTicket	= 33,
		PlatinumAnimalTicket	= 34,
	}

	/// <summary>
	/// Set when a purchase is requested and cleared by its success or failure callback, so a second
	/// buy tap while one is pending is ignored.
	/// </summary>
	bool buying;
	
	/// <summary>
	/// Assigned in Awake and reset to null in OnDestroy.
	/// </summary>
	public static PopupJewelryShop instance = null;
	void Awake()
	{
		instance = this;
	}
	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// The button is enabled when no retention timestamp is stored (zero) or its remaining time has
	/// run out. Otherwise its collider is disabled and every child widget is dimmed to half
	/// brightness.
	/// </summary>
	void SetUpdateRetentionButton() {
		Debug.Log("Global.LeftTime(Global._retentionTS) = " + Global.LeftTime(Global._retentionTS));
		
		Color buttonColor = Color.white;
		// This is the same remaining-time value that BtnBuyRetentionItem splits into days, hours
		// and minutes.
		if(Global._retentionTS == 0 || 0 >= Global.LeftTime(Global._retentionTS)) {
			retentionBuyButton.collider.enabled = true;
		} else {
			retentionBuyButton.collider.enabled = false;
			buttonColor = new Color(0.5f, 0.5f, 0.5f, 1);	// 어둡게 한다..
		}
		
		UIWidget[] widgets = retentionBuyButton.GetComponentsInChildren<UIWidget>();
		foreach( UIWidget w in widgets ) {
			w.color = buttonColor;
		}
	}
	
	/// <summary>
	/// Rebuilds every label from current global data; Initialize calls it last, after the master
	/// data reload has finished.
	/// </summary>
	public void Refresh()
	{
		_title.text = LanguagePack.GetString("GemShopTitle");
		_requestToFriendText.text = LanguagePack.GetString("RequestToFriend");

		_haviGiftCountLabel.text = Global._haviCount.ToString();
		
		foreach(var info in items) {
			info._cherryCount.transform.parent.gameObject.SetActive(false);
		}
		
		if(Global.instance.productList != null)
		{
			for(int i = 0; i < Global.instance.productList.Count; i++)
			{
				// Products beyond the number of slots are not shown. {0:N0} adds group separators,
				// e.g. 12000 becomes 12,000 in an English culture.
				if(items.Length > i) {
					items[i]._cherryCount.transform.parent.gameObject.SetActive(true);
					items[i]._cherryCount.text = string.Format("{0:N0}", Global.instance.productList[i]._gemCount );
					items[i]._bonusCount.text = Global.instance.productList[i]._bonusText;
					items[i]._priceCount.text = string.Format("{0:N0}", Global.instance.productList[i]._priceJ);
				}
				if(_events.Length > i) {
					_events[i].gameObject.SetActive( Global.instance.productList[i]._event == 1 );
				}
			}
		}

		
		////////////////
		// 6번째 판매아이템.
		PokopangProtocols.Retention retentionInfo = Global.loginResponse.retention;
		// The loop stops at the first item whose marketType is 5; retentionItem stays null when
		// retention info is missing, inactive or holds no items.
		PokopangProtocols.ShopItemType retentionItem = null;
		if(retentionInfo != null && 0 < retentionInfo.isActive) {
			for(int i=0; i<retentionInfo.item.Length; ++i) {
				retentionItem = retentionInfo.item[i];
				if(retentionItem.marketType == 5) {
					break;
				}
			}
		}
		
		if( null != retentionItem ) {
			// Only the first reward's count is displayed.
			RetentionItem._DiamondCount.text = string.Format("{0:N0}", retentionItem.reward[0].count);
			RetentionItem._Info.text = retentionItem.desc;
			RetentionItem._PriceCount.text = string.Format("{0:N0}", retentionItem.price);
			if(retentionItem.enableEvent == 1) {
				RetentionItem._eventSprite.gameObject.SetActive(true);
			} else {
				// With no event, the badge object is destroyed immediately rather than
				// deactivated.
				UnityEngine.Object.DestroyImmediate(RetentionItem._eventSprite.gameObject);
			}
		} else {
			// Without a retention item, the whole sixth slot is hidden through its label's parent.
			RetentionItem._DiamondCount.transform.parent.gameObject.SetActive(false);
		}
		
		////////////////
		// 프리미엄 패키지.
		if(Global.loginResponse.packageItem != null) {
			// Each reward writes its count into the matching label, so a repeated type overwrites
			// the earlier one.
			foreach(PokopangProtocols.RewardType reward in Global.loginResponse.packageItem.reward) {
				switch((PackageRewardType)reward.type) {
				case PackageRewardType.Gem:			PackageItem._DiamondCount.text = string.Format("{0:N0}", reward.count);		break;
				case PackageRewardType.Cherry:		PackageItem._CherryCount.text = string.Format("{0:N0}", reward.count);		break;
				case PackageRewardType.Clover:		PackageItem._CloverCount.text = string.Format("{0:N0}", reward.count);		break;
				case PackageRewardType.GiftOfHavi:	PackageItem._giftOfHaviCount.text = string.Format("{0:N0}", reward.count);	break;
				default:
					// Logs the current method name, read from a stack frame, along with the
					// unrecognized type value.
					Debug.LogWarning("PopupJewelryShop::" + new System.Diagnostics.StackFrame(0, true).GetMethod().Name + " - Unknown type : " + (PackageRewardType)reward.type);
					break;
				}
			}
			
			PackageItem._PriceCount.text = string.Format("{0:N0}", Global.loginResponse.packageItem.price);
		} else {
			// No package came with login, so the buy button and the package rows are hidden.
			_btnPremiumPackage.gameObject.SetActive(false);
			PackageItem._DiamondCount.transform.parent.gameObject.SetActive(false);
			PackageItem._giftOfHaviCount.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Deactivating first keeps the popup invisible while data reloads; only the callback
	/// reactivates it and starts Initialize, so Refresh reads fresh shop data.
	/// </summary>
	void	Start()
	{
		gameObject.SetActive(false);
		
		// 상점은 한번 리로드 해준다.
		DataManager.instance.ReloadMasterDataWithCallback(
			new MasterDataType[]{
				MasterDataType.Level,
				MasterDataType.ShopInfo
			},
			() => {
				gameObject.SetActive(true);
				StartCoroutine(Initialize());
			}
		);
	}

	/// <summary>
	/// Closes any open clover or cherry shop before this popup is positioned and started.
	/// </summary>
	IEnumerator Initialize() {
		for(int i = 0; i < _giftBtn.Length; i++)
			Destroy(_giftBtn[i].gameObject);

		// Parks the popup 2000 units down so it is not seen during the wait below.
		transform.localPosition = new Vector3(0f, -2000f, 0f);
		
		if(PopupCloverShop.instance != null)
		{
			PopupCloverShop.instance.BtnClose ();
		}
		
		if(PopupCherryShop.instance != null)
		{
			PopupCherryShop.instance.BtnClose ();
		}

		// Gives the closed shops 0.3 seconds before repositioning.
		yield return new WaitForSeconds(0.3f);
		
		// 이렇게 함으로서 아래 사라지는 레이아웃만 제일 앞으로 나온다~~ ㅎㅎ
		if(PopupAniSumm._instance != null)
		{
			// Popups are checked in this order and only the first one open counts; this popup goes
			// 200 units lower on z than that popup.
			transform.localPosition = PopupAniSumm._instance.transform.localPosition + new Vector3(0f, 0f, -200f);
		}
		else if(PopupCherrySpin._instance != null)
		{
			transform.localPosition = PopupCherrySpin._instance.transform.localPosition + new Vector3(0f, 0f, -200f);
		}
		else if(PopupEquip._instance != null)
		{
			transform.localPosition = PopupEquip._instance.transform.localPosition + new Vector3(0f, 0f, -200f);
		}
		else if(PopupBlockUpgradeShop.instance != null)
		{
			transform.localPosition = PopupBlockUpgradeShop.instance.transform.localPosition + new Vector3(0f, 0f, -200f);
		}
		else
		{
			this.transform.localPosition = new Vector3(0f, 0f, 500f);	// 빠져나오기.
		}

		// Refresh runs after PopupBaseStart, once the popup is in place.
		PopupBaseStart(true);
		
		Refresh();
	}
	
	public void BtnClose()
	{
		PopupBaseDestroy(false);
	}
	
	/// <summary>
	/// Each BtnBuyN buys productList[N-1] with product type 1 and that product's price, indexing
	/// the list directly, so it must hold at least N entries when tapped.
	/// </summary>
	void BtnBuy1()
	{
		BtnBuy(Global.instance.productList[0]._productID, 1, Global.instance.productList[0]._priceJ);
	}
	void BtnBuy2()
	{
		BtnBuy(Global.instance.productList[1]._productID, 1, Global.instance.productList[1]._priceJ);
	}
	void BtnBuy3()
	{
		BtnBuy(Global.instance.productList[2]._productID, 1, Global.instance.productList[2]._priceJ);
	}
	void BtnBuy4()
	{
		BtnBuy(Global.instance.productList[3]._productID, 1, Global.instance.productList[3]._priceJ);
	}
	void BtnBuy5()
	{
		BtnBuy(Global.instance.productList[4]._productID, 1, Global.instance.productList[4]._priceJ);
	}
	
	/// <summary>
	/// While the retention timer runs, shows the time left instead of buying; otherwise buys the
	/// first retention item with product type 4.
	/// </summary>
	void BtnBuyRetentionItem()
	{
		int leftTime = Global.LeftTime(Global._retentionTS);
		if( 0 < leftTime ) {
			// Example: 93784 seconds left gives 1 day (86400), remainder 7384 gives 2 hours
			// (7200), remainder 184 gives 3 minutes; leftover seconds are dropped.
			int days = leftTime / (60*60*24);
			leftTime -= days * (60*60*24);
			int hour = leftTime / (60*60);
			leftTime -= hour * (60*60);
			int min = leftTime / 60;
			
			
			string message = LanguagePack.GetString("PopupJewerlyShop_RetentionItemBuyTimeLeft");
			
			// The [0], [1] and [2] markers in the localized text receive days, hours and minutes.
			message = message.Replace("[0]", days.ToString());
			message = message.Replace("[1]", hour.ToString());
			message = message.Replace("[2]", min.ToString());
			
			TopUIManager.instance.OpenPopupMessage("INFO", message, BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
			
			return;
		} else {
			// Also requires at least one retention item, no purchase in progress and a platform
			// manager.
			if(Global.loginResponse.retention.item.Length > 0 && !buying && PlatformManager.Instance != null) {
				buying = true;
				StartCoroutine(
						PlatformManager.Instance.Purchase(Global.loginResponse.retention.item[0].id, 
						4,
						Global.loginResponse.retention.item[0].price,
						OnSucceedPurchaseRetentionItem,
						OnFailedPurchaseRetentionItem)
					);
			}
		}
	}
	
	public void OnSucceedPurchaseRetentionItem() {
		buying = false;
		
		// Starts a 30-day wait of 30*24*60*60 = 2,592,000 on the Global.GetTime scale, which both
		// retention checks read through Global.LeftTime.
		Global._retentionTS = Global.GetTime( ) + 30 * 24 * 60 * 60;
							
		TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("PurchaseItemSucceed"),
												BoxType.eImageText_OK, "Happy", false, "Prefab/PopupMessage", true);	
	}
	
	public void OnFailedPurchaseRetentionItem() {
		buying = false;
		
		TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("PurchaseItemFailed"),
												BoxType.eImageText_OK, "Error", false, "Prefab/PopupMessage", true);	
	}

	/// <summary>
	/// BtnGiftN passes the zero-based index N-1.
	/// </summary>
	void BtnGift1()
	{
		BtnGift(0);
	}
	void BtnGift2()
	{
		BtnGift(1);
	}
	void BtnGift3()
	{
		BtnGift(2);
	}
	void BtnGift4()
	{
		BtnGift(3);
	}
	void BtnGift5()
	{
		BtnGift(4);
	}
	void BtnGift6()
	{
		BtnGift(5);
	}


	/// <summary>
	/// Ignored while a purchase is pending or when there is no platform manager; both callbacks
	/// clear buying before showing the result message.
	/// </summary>
	void BtnBuy(string productId, int productType, float price)
	{
		if(buying || PlatformManager.Instance == null) return;
		buying = true;
		StartCoroutine(PlatformManager.Instance.Purchase(productId, productType, price,
			() => {
				// 성공!!
				buying = false;
				TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("PurchaseItemSucceed"),
												BoxType.eImageText_OK, "Happy", false, "Prefab/PopupMessage", true);	
			},
			() => {
				buying = false;
				// 실패!!
				TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("PurchaseItemFailed"),
												BoxType.eImageText_OK, "Error", false, "Prefab/PopupMessage", true);	
			}
		));
	}
	
	
	void BtnGift(int in_index)
	{
		// The selection travels through a static field, so it is set before the window opens.
		PopupGemGift.selectIetm = in_index;
		TopUIManager.instance.OpenGemGiftWindow();
	}
	
	/// <summary>
	/// Opens the free-gem window only when gem requests are enabled globally; otherwise it shows an
	/// explanatory message.
	/// </summary>
	void BtnFreeDia()
	{
		if(Global._GemGiftRequest)
		{
			// 이쪽으로 직접 이동시킨다.
			TopUIManager.instance.OpenFreeDiaWindow();
		}
		else
		{
			// 팝업 띄운다.
			TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eGemRequest_Off), BoxType.eImageText_OK, "Error", false, "Prefab/PopupMessage", true);
		}
	}
	
	//--NGUI 이벤트 함수
	IEnumerator CommandDelegate_Like(int in_result, string in_data)
	{
		// Re-enables the Havi gift button whatever the outcome. Only in_result 1 is handled, and
		// then result 1 opens Global.likeAddress with [0] replaced by the user's sno, while result
		// 2 shows the already-used message.
		_btnHaviGift.collider.enabled = true;
		_btnHaviGift.color = Color.white;
		
		// 통신 실패면 무시~
		if (in_result == 1) {
			Protocol_Like data = PokopangJsonWrapper.Deserialize<Protocol_Like>(in_data);
			if(data.result == 1) {
				string url = Global.likeAddress;
				url = url.Replace("[0]", DataManager.instance.userProfile.sno.ToString());
				Application.OpenURL(url);
			}
			else if(data.result == 2) {
				TopUIManager.instance.OpenPopupMessage("INFO",Global.instance.GetString(EString.eCouponMessage_AlreadyUsed), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
			}
		}
		
		yield return null;
	}
	
	
	IEnumerator CommandDelegate_GiftOfHavi(int in_result, string in_data)
	{
		_btnHaviGift.collider.enabled = true;
		_btnHaviGift.color = Color.white;
		
		// Unlike the like delegate, this deserializes the reply without checking in_result.
		PokopangProtocols.DrawHaviResponse response = PokopangJsonWrapper.Deserialize<PokopangProtocols.DrawHaviResponse>(in_data);

		TopUIManager.instance.OpenGiftOfHaviWindow();
		// The response is handed to PopupGiftOfHavi through a static field after its window is
		// opened.
		PopupGiftOfHavi._messageReceive = response;
		
		// The server's balance replaces the local Havi count, and the label is updated to match.
		Global._haviCount = response.balance.havicnt;
		_haviGiftCountLabel.text = Global._haviCount.ToString();

		
		yield return null;
		
		// The button is re-enabled once more on the frame after the yield.
		_btnHaviGift.collider.enabled = true;
		_btnHaviGift.color = Color.white;
	}
	
	public static int giftCount = 0;
	public static int giftCountFirst = 0;
	/// <summary>
	/// With a positive count, the button is dimmed and disabled until CommandDelegate_GiftOfHavi
	/// answers, and drawHavi is sent with no parameters; with zero or less, only a warning is
	/// shown.
	/// </summary>
	void BtnGiftOfHavi()
	{
		if(Global._haviCount > 0)
		{
			_btnHaviGift.collider.enabled = false;
			_btnHaviGift.color = new Color(0.6f, 0.6f, 0.6f);
			
			Dictionary<string, object>	dic = new Dictionary<string, object>();
			CommandManager.instance.AddCommand("etc/drawHavi.privilix", dic, CommandDelegate_GiftOfHavi);
		}
		else
		{
			// 선물이 없음을 경고해줌.
			string message= LanguagePack.GetString ("GiftOfHaviNotEnough");
			TopUIManager.instance.OpenPopupMessage("INFO", message, BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
		}
	}
	

	void BtnPremiumPackage() {
		if(buying) return;
		buying = true;
		// The BtnBuyN handlers index this list, so sorting it can change which product each slot
		// button buys.
		Global.instance.productList.Sort(new ProductComparer());	// 정렬.
		
		// Reads packageItem directly; Refresh hides this button when login returned no package.
		Debug.Log("Global.loginResponse.packageItem = " + Global.loginResponse.packageItem.price);
		
		if(PlatformManager.Instance) {
			StartCoroutine( 
				PlatformManager.Instance.Purchase(
					Global.loginResponse.packageItem.id,
					2,
					Global.loginResponse.packageItem.price, 
					OnSucceedPurchasePackageItem, 
					OnFailedPurchasePackageItem)
			);
		}
	}
	
	public void OnSucceedPurchasePackageItem() {
		buying = false;
		
		TopUIManager.instance.OpenPopupMessage("INFO", 
												LanguagePack.GetString("PurchaseItemSucceed"),
												BoxType.eImageText_OK, 
												"Happy", 
												false, 
												"Prefab/PopupMessage", 
												true);	
	}
	
	public void OnFailedPurchasePackageItem() {
		buying = false;
		
		TopUIManager.instance.OpenPopupMessage("INFO", 
												LanguagePack.GetString("PurchaseItemFailed"),
												BoxType.eImageText_OK, 
												"Error", 
												false, 
												"Prefab/PopupMessage", 
												true);	
	}
}
