/*
 * Shows a one-page help popup over greyed-out blocks, then runs a 3-2-1-GO countdown before
 * handing play back. Start loads the textures, waits two seconds, locks the board, and waits for
 * the OK handler. It then hides its own children, swaps the game music for stage sounds, and
 * spawns four countdown labels half a second apart. Finally it starts the BGM, re-enables the
 * blocks and closes the window. callDestroy tells OnDestroy whether Start already closed the
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialCredit : MonoBehaviour
{
	public static TutorialCredit instance = null;
	public UITexture _spriteRabbit;                                     // Rabbit image
	public UILabel _textInfo;											// Info Text
	public TweenPosition _twWindowPosition;								// Window Move
	public AudioClip _audio;                                            // Text Audio
    private Texture _rabbitTexture;
    private Texture _okTexture;
    public UIButtonPoko _buttonOk;
    private bool callDestroy = false;                                   // 삭제콜인지?
    private bool btnClick = false;

    void Awake()
    {
        instance = null;
        LevelManager._tutorial = true;   // Tutorial
        _twWindowPosition.gameObject.SetActive(false);
    }

    /// <summary>
    /// Always clears the tutorial flag and unloads the two textures; the window is closed here only
    /// when Start did not get there first.
    /// </summary>
    void OnDestroy()
    {
        if (!callDestroy)
        {
            TopUIManager.instance.DestoryWindow(gameObject, true);
        }
        LevelManager._tutorial = false;   // Tutorial
        if (_rabbitTexture != null)
        {
            Resources.UnloadAsset(_rabbitTexture);
        }
        if (_okTexture != null)
        {
            Resources.UnloadAsset(_okTexture);
        }
    }

    IEnumerator Start()
    {
        _rabbitTexture = Resources.Load("Texture/Tutorial/rabbit") as Texture;
        // Always uses the _e OK artwork, with no language check.
        _okTexture = Resources.Load("Texture/Tutorial/btnOk_e") as Texture;

        _spriteRabbit.mainTexture = _rabbitTexture;

        _buttonOk.transform.GetChild(0).GetComponent<UITexture>().mainTexture = _okTexture;

        yield return new WaitForSeconds(2.0f);

        AllBlockHide();
        _twWindowPosition.gameObject.SetActive(true);
        _twWindowPosition.ResetToBeginning();
        _twWindowPosition.Play(true);
        _textInfo.text = Global.instance.GetString(EString.eCreditHelp);
        Global.AudioPlay(_audio);
        _buttonOk._scale = 0.08f;
        _buttonOk._scaleSpeed = 10.0f;

        // Reset before polling so only a click made while this page is up ends the wait.
        btnClick = false;
        while (true)
        {
            if (btnClick)
                break;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        // Only the children are deactivated, because deactivating this GameObject itself would
        // stop the coroutine that still has to run the countdown.
        for (int i = 0; i < transform.childCount; ++i)
            transform.GetChild(i).gameObject.SetActive(false);
        GameManager.instance.audio.Stop();
        Global.AudioPlay(Global.instance._audioStageReady);
        {
            // Labels appear 0, 0.5, 1.0 and 1.5 seconds after the ready sound; each is a new child
            // of the UI panel, scaled up 100 times.
            GameObject obj = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, GameManager.instance._objText);
            obj.transform.localScale = Vector3.one * 100.0f;
            obj.GetComponent<UILabel>().text = "3";
        }
        yield return new WaitForSeconds(0.5f);
        {
            GameObject obj = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, GameManager.instance._objText);
            obj.transform.localScale = Vector3.one * 100.0f;
            obj.GetComponent<UILabel>().text = "2";
        }
        yield return new WaitForSeconds(0.5f);
        {
            GameObject obj = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, GameManager.instance._objText);
            obj.transform.localScale = Vector3.one * 100.0f;
            obj.GetComponent<UILabel>().text = "1";
        }
        yield return new WaitForSeconds(0.5f);
        // The GO sound plays just before the last label is spawned.
        Global.AudioPlay(Global.instance._audioStageGO);
        {
            GameObject obj = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, GameManager.instance._objText);
            obj.transform.localScale = Vector3.one * 100.0f;
            obj.GetComponent<UILabel>().text = "GO!";
        }
        // Music restarts only once GO! is shown, and the blocks become selectable on the same
        // frame.
        GameManager.instance.PlayBGM();
        LevelManager._tutorial = false;   // Tutorial
        AllBlockShow();
        // Set before the close request so the resulting OnDestroy skips its own DestoryWindow
        // call.
        callDestroy = true;
        TopUIManager.instance.DestoryWindow(gameObject, true);
        PopupOption.tutorial_play = false;
    }

    void AllBlockShow()
    {
        for (int i = 0; i < BlockManager.instance.randomBlocks.Length; ++i)
        {
            Block block = BlockManager.instance.randomBlocks[i];
            block._spriteBody.color = Color.white;
            block.canSelect = true;
        }
    }

    void AllBlockCantSelect()
    {
        for (int i = 0; i < BlockManager.instance.randomBlocks.Length; ++i)
        {
            Block block = BlockManager.instance.randomBlocks[i];
            block.canSelect = false;
        }
        Global._comboTimer = -1.0f;
    }

    /// <summary>
    /// Greys each block to (0.5, 0.5, 0.5), disables its selection, and writes -1 to
    /// Global._comboTimer.
    /// </summary>
    void AllBlockHide()
    {
        for (int i = 0; i < BlockManager.instance.randomBlocks.Length; ++i)
        {
            Block block = BlockManager.instance.randomBlocks[i];
            block._spriteBody.color = new Color(0.5f, 0.5f, 0.5f);
            block.canSelect = false;
        }
        Global._comboTimer = -1.0f;
    }

    /// <summary>
    /// Sets the flag that the Start wait loop polls once per frame.
    /// </summary>
    void BtnOk()
    {
        btnClick = true;
    }
}
