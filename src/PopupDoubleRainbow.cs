/*
 * Offers the Double Rainbow bonus item, either as a free trial or for gems. The static _free flag
 * picks the layout in Start. When it is set, the buy button and event sprite are removed and the
 * close button is centered and rewired to BtnFree. A paid purchase goes BtnBuy, then confirmation,
 * then PopupBuy, then the server, and CommandDelegate_UseItem applies it. Every exit clears
 * GameManager.bShowRandomItem, and OnDestroy resets _free so the next opening is paid unless the
 * flag is set again.
 */
using UnityEngine;
using System.Collections;

public class PopupDoubleRainbow : PopupBase {
	
    /// <summary>
    /// Must be set before the popup's Start runs to get the free layout; OnDestroy clears it.
    /// </summary>
    static public bool  _free = false;
    //title
	public UILabel _title;
    //image
    public UISprite _event;

	//body - information
	public UILabel _description;
    public UILabel _price;

	//footer - button 
    public UILabel _btnBackground;
    public UISprite _btnBg;
	
	//texture(load, assign)
	public UITexture[] _textureList;
	Texture _texture2;
	
	public UIButtonPoko    _closeButton;
    public UIButtonPoko    _buyButton;
	
	void Start () 
	{		
		_texture2 = (Texture)Resources.Load("Texture/DoubleRainbow/DoubleRainbow");
		// Slot 1 receives the loaded art, so _textureList needs at least two entries.
		_textureList[1].mainTexture = _texture2;

		transform.localPosition = new Vector3(0, 0, 600);

        if (_free == true)
        {
            Destroy(_buyButton.gameObject);
            
            _btnBackground.text = LanguagePack.GetString("FreeTrial");
            _btnBackground.MakePixelPerfect();
            
            _btnBg.spriteName = "nemo2";

            Vector3 pos = _closeButton.transform.localPosition;
            pos.x = 0f;
            _closeButton.transform.localPosition = pos;

            // From here the only remaining button grants the item through BtnFree instead of
            // closing.
            _closeButton.functionName = "BtnFree";

			Destroy(_event.gameObject);
        }
        else
        {
            // In the paid layout the event sprite is kept only while randomItemCost is below 5.
            if(Global.randomItemCost >= 5)
                Destroy(_event.gameObject);
        }

        PopupBaseStart();
		
		//body - content
		_price.text = Global.randomItemCost.ToString();
        _description.text = Global.instance.GetString(EString.eRandomItem_DoubleRainbow);
	}
	
	void  OnDestroy()
	{
//20100903 : 46레벨에서 팝업창 닫힐 때 구름 ui가 사라지지않는 문제.
        TopUIManager.instance.HideAll();
		if(_texture2 != null)
			Resources.UnloadAsset(_texture2);

        // Reset here so a free trial never carries over to the next time the popup opens.
        _free = false;
	}

    void  BtnFree()
    {
        // The free path grants the item locally, with no server request and no gem charge.
        GameManager.bShowRandomItem = false;
        
        Global._specialDoubleRainbow = true;
        UIManager.instance._rainbowIcon.spriteName = "rainbowDIcon";

        PopupBaseDestroy(false);
    }

    void  PopupBuy()
    {
        System.Collections.Generic.Dictionary<string, object> query = new System.Collections.Generic.Dictionary<string, object>();
        query.Add("bonusType", "3");
        CommandManager.instance.AddCommand("play/buyBonusItem.privilix", query, CommandDelegate_UseItem);
    }

	void  BtnBuy()
	{
		// Compared against the cached gem count; a shortage opens the gem-empty popup instead of
		// the confirmation.
		if (Global._gemCount >= Global.randomItemCost)
		{
			PopupMessage popupMsg = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eSpecialItem_GemPopup), BoxType.eImageText_OK, "Gem", false);
			
			popupMsg.receiveObj = this.gameObject;
			// The confirmation calls PopupBuy by this exact name on this object.
			popupMsg.functionYes = "PopupBuy";
		}
		else
		{
			TopUIManager.instance.OpenGemEmpty();
		}
	}

    System.Collections.IEnumerator CommandDelegate_UseItem(int in_result, string in_data)
    {
        // Gems are deducted and the icon switched only on success; on failure the popup stays
        // open.
        if (in_result == (int)NetworkException.Success)
        {
            GameManager.bShowRandomItem = false;
            Global._gemCount -= Global.randomItemCost;
        
            Global._specialDoubleRainbow = true;
            UIManager.instance._rainbowIcon.spriteName = "rainbowDIcon";
        
            PopupBaseDestroy(false);
        }
	
        yield return null;
    }

	void  BtnClose()
	{
        GameManager.bShowRandomItem = false;
		PopupBaseDestroy(false);
	}
}
