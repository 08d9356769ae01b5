using System.Collections;
using UnityEngine;

/// <summary>
/// Lobby tutorials, opened by TopUIManager.OpenPopupTutorialMenu when a Global tutorial flag is
/// set: block upgrade, animal draw, item shop (from ViewRank) and item spin (from the item shop).
/// The rabbit explains each step in a text window closed by OK; steps that need the player open
/// the matching shop and wait for it. At the end the flag is cleared and the overlay destroys
/// itself.
/// </summary>
public class TutorialMenu : MonoBehaviour
{
    /// <summary>
    /// True while a menu tutorial runs. Not the same flag as LevelManager._tutorial.
    /// </summary>
    public static bool _tutorial = false;
    /// <summary>
    /// Set by PopupAnimalDetail.OnDestroy after the tutorial's free draw.
    /// </summary>
    public static bool _endSummons = false;

	public UITexture _spriteRabbit;                                     // Rabbit image
	public UILabel _textInfo;											// Info Text
	public TweenPosition _twWindowPosition;								// Window Move
	public AudioClip _audio;                                            // Text Audio

    private Texture _rabbitTexture;
    private bool btnClick = false;

    void Awake()
    {
        _tutorial = true;
    }

    void OnDestroy()
    {
        _tutorial = false;

        if (_rabbitTexture != null)
        {
            Resources.UnloadAsset(_rabbitTexture);
        }
    }

    IEnumerator Start()
    {
        _rabbitTexture = Resources.Load("Texture/Tutorial/rabbit") as Texture;
        _spriteRabbit.mainTexture = _rabbitTexture;

        if (Global.instance._tutorialSpinItem)
        {
            yield return StartCoroutine(ShowText(EString.eToturialSpinItem01));
            yield return StartCoroutine(ShowText(EString.eToturialSpinItem02));
            Global.instance._tutorialSpinItem = false;
        }
        else if (Global.instance._tutorialItemShop)
        {
            yield return StartCoroutine(ShowText(EString.eToturialMenuItemShop01));
            yield return StartCoroutine(ShowText(EString.eToturialMenuItemShop02));
            yield return StartCoroutine(ShowText(EString.eToturialMenuItemShop03));
            Global.instance._tutorialItemShop = false;
        }
        else if (Global.instance._tutorialBlockUpgrade)
        {
            yield return StartCoroutine(ShowText(EString.eToturialMenuBlockUpgrade01));
            TopUIManager.instance.OpenBlockUpgradeWindow();
            yield return StartCoroutine(ShowText(EString.eToturialMenuBlockUpgrade02));

            // The player upgrades (or not) and closes the shop.
            HideText();
            while (PopupBlockUpgradeShop.instance != null)
                yield return null;

            yield return StartCoroutine(ShowText(EString.eToturialMenuBlockUpgrade03));
            Global.instance._tutorialBlockUpgrade = false;
        }
        else if (Global.instance._tutorialAnimalBuy)
        {
            yield return StartCoroutine(ShowText(EString.eToturialMenuAnimalBuy01));

            // The next game then runs the friend point tutorial, which clears _Use again.
            Global.instance._tutorialAnimalBuy_Use = true;
            _endSummons = false;
            TopUIManager.instance.OpenUpgradeShopWindowN();
            yield return StartCoroutine(ShowText(EString.eToturialMenuAnimalBuy02));

            // The draw ends when the drawn animal's detail popup closes.
            HideText();
            while (!_endSummons)
                yield return null;
            _endSummons = false;

            yield return StartCoroutine(ShowText(EString.eToturialMenuAnimalBuy03));
            Global.instance._tutorialAnimalBuy = false;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Slides the text window in with the given text and waits for OK.
    /// </summary>
    IEnumerator ShowText(EString in_text)
    {
        _spriteRabbit.gameObject.SetActive(true);
        _twWindowPosition.gameObject.SetActive(true);
        _twWindowPosition.ResetToBeginning();
        _twWindowPosition.Play(true);
        _textInfo.text = Global.instance.GetString(in_text);
        Global.AudioPlay(_audio);

        btnClick = false;
        while (!btnClick)
            yield return null;
    }

    /// <summary>
    /// Gets the rabbit and the text window out of the way while the player uses a shop.
    /// </summary>
    void HideText()
    {
        _spriteRabbit.gameObject.SetActive(false);
        _twWindowPosition.gameObject.SetActive(false);
    }

    /// <summary>
    /// Public so the OK button can end the wait; the loop sees it on its next frame.
    /// </summary>
    public void BtnOk()
    {
        btnClick = true;
    }

    void Update()
    {
        _spriteRabbit.cachedTransform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Sin(Time.time * 2.5f) * 5.0f));
    }
}
