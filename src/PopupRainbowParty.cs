/*
 * Offers the rainbow party item for gems, showing Global.randomItemCost as the price. When _free
 * is set, the buy button is removed and the centred close button uses the item for free. Buying
 * asks for confirmation, then sends a buy command to the server, and the callback deducts gems and
 * applies the item only on success. OnDestroy unloads the two loaded textures and resets _free, so
 * free mode lasts for a single opening.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupRainbowParty : PopupBase
{
	public UILabel _title;
	public UISprite _event;
	public UILabel _description;
	public UILabel _price;
	public UILabel _btnBackground;
	public UISprite _btnBg;
	public UITexture[] _texture;
	
	private Texture _texture1;
	private Texture _texture2;
	
	public UIButtonPoko _closeButton;
	public UIButtonPoko _buyButton;
	
	/// <summary>
	/// Must be set before the popup starts, because Start reads it once; OnDestroy resets it to
	/// false.
	/// </summary>
	public static bool _free = false;
	
	void Start()
	{
		_texture1 = (Texture)Resources.Load("Texture/Public/light");
		_texture2 = (Texture)Resources.Load("Texture/RainbowParty/rainbowRabbit");
		_texture[0].mainTexture = _texture1;
		_texture[1].mainTexture = _texture2;
		
		transform.localPosition = new Vector3(0, 0, 600);
		
		if ( _free == true )
		{
			Destroy(_buyButton.gameObject);
			_btnBackground.text = LanguagePack.GetString("FreeTrial");
			_btnBackground.MakePixelPerfect();
			_btnBg.spriteName = "nemo2";
			// The close button is centred at x 0 because the buy button beside it has been
			// destroyed.
			Vector3 pos = _closeButton.transform.localPosition;
			pos.x = 0;
			_closeButton.transform.localPosition = pos;
			_closeButton.functionName = "BtnFree";
			Destroy(_event.gameObject);
		}
		else if ( Global.randomItemCost >= 5 )
		{
			// The event sprite is also removed for paid offers costing 5 or more.
			Destroy(_event.gameObject);
		}
		
		PopupBaseStart(true);
		_price.text = Global.randomItemCost.ToString();
		_description.text = Global.instance.GetString(EString.eRandomItem_RainbowBlocks);
	}
	
	void OnDestroy()
	{
		TopUIManager.instance.HideAll();
		
		if (_texture1 != null)
		{
			Resources.UnloadAsset(_texture1);
		}
		
		if (_texture2 != null)
		{
			Resources.UnloadAsset(_texture2);
		}

		_free = false;
	}

	void BtnFree()
	{
		GameManager.bShowRandomItem = false;
		BlockManager.instance.UseItemRainbowParty();
		PopupBaseDestroy(false);
	}
	
	void PopupBuy()
	{
		Dictionary<string, object> info = new Dictionary<string, object>();
		info.Add("bonusType", "2");
		// The command runs with bonusType "2", and its result is handled by
		// CommandDelegate_UseItem.
		CommandManager.instance.AddCommand("play/buyBonusItem.privilix", info, CommandDelegate_UseItem, true, null, null);
	}

	void BtnBuy()
	{
		if (Global._gemCount >= Global.randomItemCost)
		{
			PopupMessage popupMessage = TopUIManager.instance.OpenPopupMessage(
					"INFO", Global.instance.GetString(EString.eSpecialItem_GemPopup), BoxType.eImageText_OK, "Gem", false, "Prefab/PopupMessage", true);
			popupMessage.receiveObj = gameObject;
			popupMessage.functionYes = "PopupBuy";
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();
		}
	}
	
	IEnumerator CommandDelegate_UseItem(int in_result, string in_data)
	{
		// Only a result of 1 counts as success; on any other result the popup stays open and the
		// gem count is unchanged.
		if (in_result == 1)
		{
			GameManager.bShowRandomItem = false;
			Global._gemCount -= Global.randomItemCost;
			BlockManager.instance.UseItemRainbowParty();
			PopupBaseDestroy(false);
		}
		
		yield return null;
	}
	
	void BtnClose()
	{
		GameManager.bShowRandomItem = false;
		PopupBaseDestroy(false);
	}
}
