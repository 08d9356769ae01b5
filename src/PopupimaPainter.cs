/*
 * Offers a paint item either as a free trial or for gems. The static _free flag picks the layout
 * in Start and is reset in OnDestroy, so a paid popup is the default next time. A paid purchase
 * runs BtnBuy, then a confirm popup whose yes button calls PopupBuy, then a server command, and
 * finally CommandDelegate_UseItem. That callback deducts the gems and applies the item only when
 * the server result is 1. Every exit path clears GameManager.bShowRandomItem before destroying the
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupimaPainter : PopupBase
{
    public UILabel              _title;
    public UISprite             _event;
    public UILabel              _description;
    public UILabel              _price;
    public UILabel              _btnBackground;
    public UISprite             _btnBg;
    public UITexture[]          _textureList;

    Texture                     _texture1;
    Texture                     _texture2;

    public UIButtonPoko _closeButton;
    public UIButtonPoko _buyButton;

    /// <summary>
    /// Static so the caller can set it before the popup's Start runs; OnDestroy sets it back to
    /// false.
    /// </summary>
    public static bool          _free = false;

    void Start()
    {
        _texture1 = (Texture)Resources.Load("Texture/Public/light");
        _texture2 = (Texture)Resources.Load("Texture/ImaPainter/painterRabbit");

        _textureList[0].mainTexture = _texture1;
        _textureList[1].mainTexture = _texture2;

        transform.localPosition = new Vector3(0f, 0f, 600f);
        // In free mode the buy button is removed and the close button is moved to x = 0 and
        // rewired to BtnFree, so the one remaining button applies the item without charging.
        if (_free == true)
        {
            Destroy(_buyButton.gameObject);
				_btnBackground.text = LanguagePack.GetString("FreeTrial");
				_btnBackground.MakePixelPerfect();
            _btnBg.spriteName = "nemo2";
            Vector3 position = _closeButton.transform.localPosition;
            position.x = 0f;
            _closeButton.transform.localPosition = position;
            _closeButton.functionName = "BtnFree";
            Destroy(_event.gameObject);
        }
        else
        {
            // In paid mode the event sprite stays only while the cost is below 5; a cost of 3
            // keeps it and a cost of 5 removes it.
            if (Global.randomItemCost >= 5)
            {
                Destroy(_event.gameObject);
            }
        }
        
        PopupBaseStart(true);
        _price.text = Global.randomItemCost.ToString();
        _description.text = Global.instance.GetString(EString.eRandomItem_IamPainter);
    }

    void OnDestroy()
    {        
        TopUIManager.instance.HideAll();

        // The null checks cover a popup destroyed before Start has loaded the textures.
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
        BlockManager.instance.UseItemPaint();
        PopupBaseDestroy(false);
    }

    void PopupBuy()
    {
        Dictionary<string, object> commandData = new Dictionary<string, object>();
        commandData.Add("bonusType", "1");
        CommandManager.instance.AddCommand("play/buyBonusItem.privilix", commandData, CommandDelegate_UseItem);
    }

    void BtnBuy()
    {
        // The balance is only checked here; gems are deducted later, in the server callback.
        if (Global._gemCount >= Global.randomItemCost)
        {
            PopupMessage bResult = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eSpecialItem_GemPopup), BoxType.eImageText_OK, "Gem", false);
            bResult.receiveObj = gameObject;
            // The confirm popup sends "PopupBuy" to this object when the player accepts.
            bResult.functionYes = "PopupBuy";
        }
        else
        {
            TopUIManager.instance.OpenGemEmpty();
        }
    }

    IEnumerator CommandDelegate_UseItem(int in_result, string in_data)
    {
        // Any other result leaves the gem count unchanged and the popup open.
        if (in_result == 1)
        {
            GameManager.bShowRandomItem = false;
            // The current randomItemCost is deducted locally to mirror the purchase the server
            // accepted.
            Global._gemCount -= Global.randomItemCost;
            BlockManager.instance.UseItemPaint();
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
