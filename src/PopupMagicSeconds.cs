/*
 * Shows a pop-up that offers a normal and a premium paid bonus item for gems, with the current and
 * best score and a comparison against another player's score. The opener sets `score` and calls
 * setUpperScoreInfo before Start runs, because Start reads both. A buy button opens a confirmation
 * PopupMessage, which calls PopupBuy or PopupPremiumBuy back by name. Those queue a server
 * command, and its callback deducts gems and closes the pop-up. The static `_state` lets other
 * code read the outcome.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System;

public class PopupMagicSeconds : PopupBase
{
    /// <summary>
    /// Start sets this to 0, a successful normal or premium purchase sets 2 or 3, and OnDestroy
    /// sets 1. Being static, it can be read without a reference to the pop-up.
    /// </summary>
    public static int _state = 0;
    
    public UILabel	_totalScore;
    public UILabel	_bestScore;

    public UILabel	_price;
    public UILabel	_price2;

    public UISprite	_event;
    public UISprite	_event2;

	public UILabel	_description;

	/// <summary>
	/// Not serialized, so the opener must assign it before Start. It is shown as the total score
	/// and subtracted from the other player's best score to get the overtake gap.
	/// </summary>
	[System.NonSerialized]
	public int score;

    public UILabel _totalScoreText;
    public UILabel _bestScoreText;

    public UISprite _btnBg;

    /// <summary>
    /// Needs at least two entries, since Start assigns textures to index 0 and index 1.
    /// </summary>
    public UITexture[] _texture;
    Texture _texture1;
    Texture _texture2;
    Texture _friendPhotoTexture;

    public UILabel _f_score;
    public UILabel _f_grade;
    public UITexture _f_photo;
    public UILabel _f_name;
    public UITexture _f_animal;
    public UILabel _f_overtake;

    void Start()
    {
        // Both textures loaded here are released in OnDestroy with Resources.UnloadAsset.
        _texture1 = (Texture)Resources.Load("Texture/Public/light");
        _texture2 = (Texture)Resources.Load("Texture/MagicSeconds/timeRabbit");

        _texture[0].mainTexture = _texture1;
        _texture[1].mainTexture = _texture2;

        _totalScoreText.text = LanguagePack.GetString("TotalScore");
        _bestScoreText.text = LanguagePack.GetString("BestScore");

        transform.localPosition = new Vector3(0, 0, 600);

        PopupBaseStart(true);

        _state = 0;

        _price.text = Global.bonusItemCost.ToString();
        _price2.text = Global.bonusItemPremiumCost.ToString();

        // N0 adds group separators and drops decimals, so 12345 shows as 12,345 in a culture that
        // uses commas.
        _totalScore.text = string.Format("{0:N0}", score);
        _bestScore.text = string.Format("{0:N0}", DataManager.instance.userProfile.scoreInfo.bestScore);

		// On a boss stage both score values and their captions are hidden, but their text is still
		// set above.
		if ( Global.IsBossStage())
		{
			_totalScore.gameObject.SetActive( false);
	     	_bestScore.gameObject.SetActive( false);
			_totalScoreText.gameObject.SetActive( false);
			_bestScoreText.gameObject.SetActive( false);
		}

        _description.text = LanguagePack.GetString("MagicSecondsDescription");

        // Each event sprite is kept only while its cost is below the threshold. A normal cost of
        // 34 keeps `_event`, and 35 destroys it; the premium cost uses 50.
        if (Global.bonusItemCost >= 35)
        {
            Destroy(_event.gameObject);
        }
        if (Global.bonusItemPremiumCost >= 50)
        {
            Destroy(_event2.gameObject);
        }

	    // The photo download runs as a coroutine only when a URL is set; every other friend field
	    // is filled straight away.
	    if(upperGameScoreInfo.userProfile._photoURL != null)
	    {
	        StartCoroutine( photo());
	    }

        _f_animal.material = null;
        _f_animal.mainTexture = Resources.Load("AnimalIcon/" + upperGameScoreInfo.lastAnimal) as Texture;
        _f_animal.MakePixelPerfect();

        // SetDimensions after MakePixelPerfect forces the icon to 65x65 whatever its native size.
        _f_animal.SetDimensions(65, 65);

        _f_grade.text = upperGameScoreInfo.grade.ToString();
        _f_name.text = upperGameScoreInfo.userProfile.nickName;
        // The custom format "#,#" gives an empty string for 0, unlike the N0 format used for the
        // other scores.
        _f_score.text = upperGameScoreInfo.bestScore.ToString("#,#");
        string text = LanguagePack.GetString("OverTake");
        // The [0] placeholder gets the gap to overtake. A best score of 5,000 against a score of
        // 3,200 shows 1,800, and the value is zero or negative once score reaches the other best.
        text = text.Replace("[0]", string.Format("{0:N0}", (upperGameScoreInfo.bestScore - score)));
        _f_overtake.text = text;
    }

    GameScoreInfo upperGameScoreInfo;

    /// <summary>
    /// Must be called before Start, which reads this info without checking it.
    /// </summary>
    public void setUpperScoreInfo(GameScoreInfo scoreInfo)
    {
        upperGameScoreInfo = scoreInfo;
    }

    /// <summary>
    /// Steps through DataManager.WWW_LoadImage by hand, passing on each value it yields. After the
    /// loop, e.Current holds its last value, which is taken as the image. If that value is not a
    /// Texture, the `as` casts leave the photo texture null.
    /// </summary>
    IEnumerator photo()
    {
        IEnumerator e;

        e = DataManager.WWW_LoadImage(upperGameScoreInfo.userProfile._photoURL);
        while (e.MoveNext())
            yield return e.Current;

        if (e.Current != null)
        {
            _friendPhotoTexture = e.Current as Texture;

            _f_photo.material = null;
            _f_photo.mainTexture = _friendPhotoTexture as Texture2D;
            _f_photo.color = new Color(1, 1, 1, 1);
            _f_photo.MakePixelPerfect();

            _f_photo.SetDimensions(65, 65);
        }

        yield return null;
    }

    void BtnClose()
    {
        PopupBaseDestroy(false);
    }

    /// <summary>
    /// Called by name through SendMessage from the confirmation pop-up. It sends bonusType 5, and
    /// CommandDelegate_UseItem handles the reply.
    /// </summary>
    void PopupBuy()
    {
        var param = new Dictionary<string, object>();
        param.Add("bonusType", "5");
        CommandManager.instance.AddCommand("play/buyBonusItem.privilix", param, CommandDelegate_UseItem, true);
    }

    void PopupPremiumBuy()
    {
        var param = new Dictionary<string, object>();
        param.Add("bonusType", "6");
        CommandManager.instance.AddCommand("play/buyBonusItem.privilix", param, CommandDelegate_UseItemPre, true);
    }

    /// <summary>
    /// The gem check here only decides which pop-up opens. The balance is lowered later, in
    /// CommandDelegate_UseItem, once the server returns result 1.
    /// </summary>
    void BtnNorBuy()
    {
        if (Global._gemCount >= Global.bonusItemCost)
        {
            PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO",
                                                             Global.instance.GetString(EString.eSpecialItem_MagicSNor),
                                                             BoxType.eImageText_OK,
                                                             "Gem");

            popup.receiveObj = gameObject;
            popup.functionYes = "PopupBuy";
			
        }
        else
        {
            TopUIManager.instance.OpenGemEmpty();
        }
    }
    
    void BtnPreBuy()
    {
        if (Global._gemCount >= Global.bonusItemPremiumCost)
        {
		    PopupMessage popup = TopUIManager.instance.OpenPopupMessage("INFO",
		                                                     Global.instance.GetString(EString.eSpecialItem_MagicSPre),
		                                                     BoxType.eImageText_OK,
		                                                     "Gem");
            popup.receiveObj = gameObject;
            popup.functionYes = "PopupPremiumBuy";
        }
        else
        {
            TopUIManager.instance.OpenGemEmpty();
        }
    }

    /// <summary>
    /// Only result 1 counts as success. Any other result leaves the pop-up open and the gem count
    /// unchanged.
    /// </summary>
    IEnumerator CommandDelegate_UseItem(int in_result, string in_data)
    {
        if (in_result == 1)
        {
            _state = 2;
			Global._gemCount -= Global.bonusItemCost;
            PopupBaseDestroy(false);
        }

        yield return null;
    }

    IEnumerator CommandDelegate_UseItemPre(int in_result, string in_data)
    {
        if (in_result == 1)
        {
            _state = 3;
			Global._gemCount -= Global.bonusItemPremiumCost;
            PopupBaseDestroy(false);
        }

        yield return null;
    }

	/// <summary>
	/// Sets `_state` to 1 after hiding TopUIManager's UI. The null checks cover a destroy that
	/// happens before Start has loaded the textures.
	/// </summary>
	void OnDestroy()
	{
		TopUIManager.instance.HideAll();
        _state = 1;

        if (_texture1 != null)
        {
            Resources.UnloadAsset(_texture1);
        }

        if (_texture2 != null)
        {
            Resources.UnloadAsset(_texture2);
        }
	}
}
