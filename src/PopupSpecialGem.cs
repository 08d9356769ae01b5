/*
 * Shows a one-off gem offer described by Global.instance.spotItem and lets the player buy it.
 * Start copies the item into the labels, texture, title and size tag, and splits its rewards into
 * paid and free gem totals by each reward's extra value. BtnBuy passes the stored productId and
 * price to PlatformManager's purchase coroutine and shows a success or failure message. Awake sets
 * the static instance and OnDestroy clears it. OnDestroy also clears spotItem and restores the
 * item shop particles that Start hid, so spotItem must be set again before the next opening.
 */
using UnityEngine;
using System.Collections;

using PokopangProtocols;

public class PopupSpecialGem : PopupBase
{
	public UILabelShadowOutline	_title;
	public UILabel				_description;
	public UILabel				_price;
	public UISprite				_btnBg;
	public UITexture			_gemTexture;
	public UISprite				_coinType;
	public UIButtonPoko 		_closeButton;
	public UIButtonPoko 		_buyButton;
	
	private string				productId;
	private float				price;

	public UILabel _beforeGemCountLabel;
	public UILabel _afterGemCountLabel;
	public UILabel _discountLabel;

	public UILabelShadowOutline _sizeLabel;

	public static PopupSpecialGem instance = null;

	/// <summary>
	/// These values are compared against RewardType.extra. A reward with any other extra value is
	/// counted in neither total.
	/// </summary>
	private enum GemType
	{
		Paid = 1,
		Free = 2
	}
		
	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Global.instance.spotItem가 null이면 이 팝업은 열려서는 안된다.
		if (Global.instance.spotItem == null) {
			MyDebugLogger.LogError("Shouldn't be called when Global.instance.spotItem is null");
			PopupBaseDestroy(false);
		}

		if (PopupItemShopN._instance != null) {
			PopupItemShopN._instance.SetVisibleParticle(false);
		}

		// Falls back to "image2" when the item has no image name, and the texture is loaded from
		// Resources under Texture/Public.
		string textureName = (string.IsNullOrEmpty(Global.instance.spotItem.image) == false ? Global.instance.spotItem.image : "image2");

		_gemTexture.mainTexture = (Texture)Resources.Load("Texture/Public/" + textureName);

		transform.localPosition = new Vector3(0, 0, -103f);
		PopupBaseStart(true);

		string	description = (string.IsNullOrEmpty(Global.instance.spotItem.desc) == false ? Global.instance.spotItem.desc : LanguagePack.GetString("PopupSpecialGem_DefaultDescription"));
		_description.text = description;

		_price.text = Global.instance.spotItem.price.ToString();

		productId = Global.instance.spotItem.id;
		price = Global.instance.spotItem.price;

		SetTitle();

		int paidGemCount = GetPaidGemCount();
		int freeGemCount = GetFreeGemCount();
		int totalGemCount = paidGemCount + freeGemCount;

		_beforeGemCountLabel.text	= paidGemCount.ToString();
		_afterGemCountLabel.text	= totalGemCount.ToString();
		// The discount is the free share of the total, truncated. For example, 100 paid and 20
		// free give 20/120*100 = 16.67, shown as "+16", while the after label reads 120.
		_discountLabel.text			= string.Format("+{0}", (int)(((float)freeGemCount / (float)totalGemCount) * 100f));
	}

	/// <summary>
	/// Splits the name on both parentheses, so "Gem Pack(L)" gives ["Gem Pack", "L", ""]. The title
	/// becomes "Gem Pack" and the size label gets only the first character, "L". A name without
	/// parentheses leaves the size label unchanged.
	/// </summary>
	void SetTitle()
	{
		string	itemName = (Global.instance.spotItem.name != null ? Global.instance.spotItem.name : string.Empty);
		string[]	strings = itemName.Split(new char[]{'(', ')'});
		
		_title.text = strings[0];

		if (strings.Length > 1) {
			_sizeLabel.text = strings[1][0].ToString();
		}
	}

	int GetPaidGemCount()
	{
		int returnValue = 0;

		foreach (RewardType reward in Global.instance.spotItem.reward) {
			if (reward.extra == (int)GemType.Paid) {
				returnValue += reward.count;
			}
		}

		return returnValue;
	}

	int GetFreeGemCount()
	{
		int returnValue = 0;
		
		foreach (RewardType reward in Global.instance.spotItem.reward) {
			if (reward.extra == (int)GemType.Free) {
				returnValue += reward.count;
			}
		}
		
		return returnValue;
	}

	void OnDestroy()
	{
		if (PopupItemShopN._instance != null) {
			PopupItemShopN._instance.SetVisibleParticle(true);
		}

		instance = null;
		Global.instance.spotItem = null;
	}

	private void BtnBuy()
	{
		Debug.Log("Purchase productId = " + productId);
		
		StartCoroutine(PlatformManager.Instance.Purchase(productId, (int)ProductType.SPOT, price,
		() => {
			MyDebugLogger.Log("Purchase Success");
			TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("PurchaseItemSucceed"), BoxType.eImageText_OK, "Happy");	
		}, 
		() => { 
			MyDebugLogger.Log("Purchase Failed");
			TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("PurchaseItemFailed"), BoxType.eImageText_OK, "Error");
		}));
	}

	IEnumerator CoPurchase()
	{
		// Starts a login, then polls DataManager.instance.isLogin once per frame until it turns
		// true.
		DataManager.instance.StartLogin();
		while (true) {
			if (DataManager.instance.isLogin) break;
			yield return null;
		}
		yield return null;
	}

	IEnumerator CommandDelegate_Buy(int in_result, string in_data)
    {
		// A result of 1 takes the gem count from the response's jewel field and closes the popup.
		// Any other result changes nothing.
		if (in_result == 1) {
			Protocol_Jewelry data = PokopangJsonWrapper.Deserialize<Protocol_Jewelry>(in_data);
			Global._gemCount = data.jewel;
			PopupBaseDestroy(false);
		}
		yield return null;
	}
	
	public void PopupWIndowClose()
	{
		PopupBaseDestroy(false);
	}

	void BtnClose()
	{
		PopupMessage	popup = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_SpecialGemShopGiveUp), BoxType.eAllText_OK);
		// The message popup calls back by method name, so renaming PopupWIndowClose breaks the
		// confirm path.
		popup.receiveObj = gameObject;
		popup.functionYes = "PopupWIndowClose";
	}
}
