/*
 * Shows a time-bonus offer that either grants the bonus free or sells it for gems. If the static
 * _free is set before Start, the buy button is removed and the close button is centred and rewired
 * to BtnFree; otherwise BtnBuy confirms the gem price, PopupBuy sends a server command and
 * CommandDelegate_UseItem applies the bonus on success. OnDestroy unloads the two loaded textures
 * and resets _free, so free mode lasts for one popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupTimeBonus : PopupBase
{
	public UILabel _title;
	public UILabel _description;
	public UILabel _price;
	public UISprite _event;
	
	public UILabel _btnBackground;
	public UISprite _btnBg;

	public UITexture[] _texture; 
	Texture _texture1;
	Texture _texture2;

	public UIButtonPoko _closeButton;
	public UIButtonPoko _buyButton;
		
	/// <summary>
	/// Set by the caller before Start runs; read only in Start.
	/// </summary>
	public static bool _free = false; 
	void Start()
	{
		_texture1 = Resources.Load("Texture/Public/light") as Texture;
		_texture2 = Resources.Load("Texture/TimeBonus/bonusRabbit") as Texture;		
		_texture[0].mainTexture = _texture1;		
		_texture[1].mainTexture = _texture2;

		transform.localPosition = new Vector3(0,0,600);
		
		_price.text = Global.randomItemCost.ToString();
		_description.text = Global.instance.GetString(EString.eRandomItem_TimeBonus);
		
		if(_free)
		{			
			Destroy(_buyButton.gameObject);
			_btnBackground.text = LanguagePack.GetString("FreeTrial");
			_btnBackground.MakePixelPerfect();
			
			_btnBg.spriteName = "nemo2";

			Vector3 pos = _closeButton.transform.localPosition;
			pos.x = 0;
			_closeButton.transform.localPosition = pos;
			_closeButton.functionName = "BtnFree";
			Destroy(_event.gameObject);

		}
		else
		{
			// The event mark is kept only when the cost is below 5.
			if(Global.randomItemCost >= 5)
				Destroy(_event.gameObject);
		}

		PopupBaseStart(true);
	}

	void OnDestroy()
	{
		if(_texture1 != null)
			Resources.UnloadAsset(_texture1);
		
		if(_texture2 != null)
			Resources.UnloadAsset(_texture2);

		TopUIManager.instance.HideAll();
		_free = false;
	}
	
	void BtnFree()
	{
		GameManager.bShowRandomItem = false;
		BlockManager.instance.SetTimeBonusItem();
		PopupBaseDestroy(false);
	}
	
	/// <summary>
	/// Yes target of BtnBuy's confirmation; the server result arrives in CommandDelegate_UseItem.
	/// </summary>
	void PopupBuy()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("bonusType", "4");
		CommandManager.instance.AddCommand("play/buyBonusItem.privilix", param, CommandDelegate_UseItem);
	}
	
	void BtnBuy()
	{
		if(Global._gemCount >= Global.randomItemCost)
		{
			PopupMessage p = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eSpecialItem_GemPopup), BoxType.eImageText_OK, "Gem");
			p.receiveObj = gameObject;
			p.functionYes = "PopupBuy";
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();
		}
	}
	
	/// <summary>
	/// Only result 1 is success: gems are deducted locally by randomItemCost and the bonus is
	/// applied; any other result leaves the popup open.
	/// </summary>
	IEnumerator CommandDelegate_UseItem(int in_result, string in_data)
	{
		if(in_result == 1)
		{
			GameManager.bShowRandomItem = false;
			Global._gemCount -= Global.randomItemCost;

			BlockManager.instance.SetTimeBonusItem();
			PopupBaseDestroy(false);
		}
		
		yield return null;
	}
	
	void BtnClose()
	{
		// Closing clears bShowRandomItem without granting the bonus.
		GameManager.bShowRandomItem = false;
		PopupBaseDestroy(false);
	}
}
