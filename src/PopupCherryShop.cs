/*
 * Lists gem-to-cherry packages read from Global.instance._GemToCherryDataNew and buys one through
 * a server command. Start hides the popup and reloads the Level and ShopInfo master data. Only in
 * that callback does it reactivate the popup and run Initialize, which closes competing shop
 * popups, places this one relative to any open popup and fills the labels. A buy button stores the
 * package index and asks for confirmation; the confirmation's yes message calls StartBuy, whose
 * reply updates the global cherry and gem balances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupCherryShop : PopupBase
{
	public UILabel[] _cherryCount;
	public UILabel[] _price;
	public UILabel[] _bonus;
	
	public UILabelShadowOutline		_title;
	
	
	public UISprite[]				_events;
	
	public UILabelShadowOutline _btnFreeCherryText;
	public UITexture[] _bg;
	
	Texture	_texture;
	
	public	UIButtonPoko _btnCherrySpin;
	public	UILabel		 _cherrySpinGemPrice;
	public	UIButtonPoko _btnFreeCherry;
	
	int in_index;
	public static	PopupCherryShop		instance	= null;
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;

		if(_texture != null)
			Resources.UnloadAsset(_texture);
	}
	
	void Start()
	{
		// Reactivation must come before StartCoroutine, because a coroutine cannot start on an
		// inactive GameObject.
		gameObject.SetActive(false);
		DataManager.instance.ReloadMasterDataWithCallback(new MasterDataType[] {
															MasterDataType.Level,
													  		MasterDataType.ShopInfo},
														  () =>
		{
			gameObject.SetActive(true);
			StartCoroutine(Initialize());
		});
	}
	
	IEnumerator Initialize()
	{
		// Only the first four packages have an event badge; badges for packages without an event
		// are destroyed.
		for(int i = 0; i < 4; i++)
		{
			if( Global.instance._GemToCherryDataNew[i]._event == false )
				Destroy(_events[i].gameObject);
		}
		
		_title.text  = LanguagePack.GetString("CherryShopTitle");
		_btnFreeCherryText.text = LanguagePack.GetString("GetFreeCherry");

		// Parked off screen at y = -2000 while the other shop popups close. After 0.3 seconds it
		// takes the position of an open popup shifted by -50 on z, or (0, 0, 500) when none of the
		// checked popups is open.
		transform.localPosition = new Vector3(0.0f, -2000.0f, 0.0f);
		
		if(PopupCloverShop.instance != null)
		{
			PopupCloverShop.instance.BtnClose();
		}
		if(PopupJewelryShop.instance != null)
		{
			PopupJewelryShop.instance.BtnClose();
		}
		yield return new WaitForSeconds(0.3f);
		if(PopupAniSumm._instance != null )
		{
			transform.localPosition = PopupAniSumm._instance.transform.localPosition + new Vector3( 0,0,-50);	
		}
		else if(PopupCherrySpin._instance != null )
		{
			transform.localPosition = PopupCherrySpin._instance.transform.localPosition + new Vector3( 0,0,-50);	
			PopupCherrySpin._instance.BtnClose();
		}
		else if(PopupEquip._instance != null)
		{
			transform.localPosition = PopupEquip._instance.transform.localPosition + new Vector3( 0,0,-50);	
		}
		else if(PopupBlockUpgradeShop.instance != null)
		{
			transform.localPosition = PopupBlockUpgradeShop.instance.transform.localPosition + new Vector3( 0,0,-50);	
		}
		else
		{
			transform.localPosition = new Vector3( 0,0,500);
		}
	
		_cherrySpinGemPrice.text = "X" + Global._cherrySpinGemPrice;
		
		PopupBaseStart(true);
		GemToCherryDataLoad();
	}
	void ActionLoad()
	{
	}

	
	void Update()
	{
	}
	
	void BtnCherrySpin()
	{
		TopUIManager.instance.OpenCherrySpinWindow();
	}
	
	void GemToCherryDataLoad()
	{
		for(int i = 0; i < _cherryCount.Length; i++)
		{
			// Fills one row per _cherryCount label, so _price, _bonus and the data list need at
			// least that many entries; under a comma-grouping culture, a count of 12000 shows as
			// 12,000 with the {0:N0} format.
			_cherryCount[i].text = string.Format("{0:N0}", Global.instance._GemToCherryDataNew[i]._cherryCount);
			
			_price[i].text = Global.instance._GemToCherryDataNew[i]._gemCount.ToString();
			_bonus[i].text = " 奖励+" + Global.instance._GemToCherryDataNew[i]._bonus + "%";
		}
	}
	
	void BtnBuy1()
	{
		Buy( 0);	
	}
	
	void BtnBuy2()
	{
		Buy( 1);
	}
	
	void BtnBuy3()
	{
		Buy( 2);
	}
	
	void BtnBuy4()
	{
		Buy( 3);
	}
	
	void BtnBuy5()
	{
		Buy( 4);
	}
	
	void BtnBuy6()
	{
		Buy( 5);
	}
	
	void BtnFree()
	{
		TopUIManager.instance.OpenInviteWindow();
	}
	
	void Buy( int in_no )
	{
		// StartBuy is reached by message with no argument, so the chosen index is kept in in_index
		// until then.
		in_index	= in_no;
		if( Global._gemCount >= Global.instance._GemToCherryDataNew[in_no]._gemCount )
		{
			PopupMessage _popupMessage		= TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_BuyCherry), 
																			 BoxType.eImageText_OK, "Cherry", false);
			_popupMessage.receiveObj		= gameObject;
			_popupMessage.functionYes		= "StartBuy";
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();	
		}	
	}
	
	void StartBuy()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "cherryShopId", string.Empty + in_index );
		CommandManager.instance.AddCommand( "shop/buyCherry.privilix", dic, CommandDelegate_Buy );
	}
	
	IEnumerator CommandDelegate_Buy(int in_result, string in_data)
	{
		if( in_result == 1 )
		{
			PokopangProtocols.BuyCherryResponse data = PokopangJsonWrapper.Deserialize<PokopangProtocols.BuyCherryResponse>(in_data);
			Global._allCherryCount 	= data.balance.coin;
			Global._gemCount 		= data.balance.jewel;
			
			TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eMessageBox_BuyEnd), 
																			 BoxType.eImageText_OK, "Ok", false);
		}
		yield return null;
	}
	
	public void BtnClose()
	{
		PopupBaseDestroy();
	}
}
