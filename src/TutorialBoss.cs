/*
 * Runs a boss-stage tutorial popup as one coroutine. After two seconds it greys out and locks
 * every block, slides in a text window with a voice clip, and waits for the OK handler. It may
 * show a second page, then restores the blocks and closes itself through TopUIManager. The
 * LevelManager tutorial flags are raised in Awake and cleared at the end of Start and in
 * OnDestroy. callDestroy and blocksHidden let OnDestroy tell an early teardown from a normal
 * finish, so the window is not closed twice and the blocks are only restored if they were hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialBoss : MonoBehaviour
{
    public static TutorialBoss instance;
	public UITexture _spriteFinger;										// Finger image
	public UITexture _spriteRabbit;                                     // Rabbit image
	public UILabel _textInfo;											// Info Text
	public TweenPosition _twWindowPosition;								// Window Move
	public AudioClip _audio;                                            // Text Audio
    private Texture _fingerTexture;
    private Texture _fingerTexture_;
    private Texture _rabbitTexture;
    private Texture _okTexture;
    public UIButtonPoko _buttonOk;
    /// <summary>
    /// Set just before Start closes the window itself, so OnDestroy does not request the close a
    /// second time.
    /// </summary>
    private bool callDestroy = false;                                   // 삭제콜인지?
    private bool btnClick = false;
    /// <summary>
    /// Becomes true only after AllBlockHide has run, so a destroy during the first two seconds
    /// leaves block colors untouched.
    /// </summary>
    private bool blocksHidden = false;
    /// <summary>
    /// Static, so the value outlives any single popup; only eTutorialKey1 adds the second page with
    /// eTutorialKey11.
    /// </summary>
    public static EString _stringIndex = EString.eTutorialKey1;

    void Awake()
    {
        instance = null;
        LevelManager._tutorial = true;   // Tutorial
        LevelManager._tutorialBlock = true;
        _twWindowPosition.gameObject.SetActive(false);
        _spriteFinger.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears both tutorial flags and unloads whichever textures Start loaded, whether or not the
    /// coroutine finished.
    /// </summary>
    void OnDestroy()
    {
        if (!callDestroy)
        {
            TopUIManager.instance.DestoryWindow(gameObject, true);
            if (blocksHidden)
                AllBlockShow();
        }
        LevelManager._tutorial = false;   // Tutorial
        LevelManager._tutorialBlock = false;
        if (_fingerTexture != null)
            Resources.UnloadAsset(_fingerTexture);
        if (_fingerTexture_ != null)
            Resources.UnloadAsset(_fingerTexture_);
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
        _fingerTexture = Resources.Load("Texture/Tutorial/finger") as Texture;
        _fingerTexture_ = Resources.Load("Texture/Tutorial/finger_") as Texture;
        _rabbitTexture = Resources.Load("Texture/Tutorial/rabbit") as Texture;

        // Japanese gets the _j OK artwork; every other language gets the _e variant.
        if (Global.systemLanguage == SystemLanguage.Japanese)
        {
            _okTexture = Resources.Load("Texture/Tutorial/btnOk_j") as Texture;
        }
        else
        {
            _okTexture = Resources.Load("Texture/Tutorial/btnOk_e") as Texture;
        }

        _spriteRabbit.mainTexture = _rabbitTexture;

        _buttonOk.transform.GetChild(0).GetComponent<UITexture>().mainTexture = _okTexture;

        yield return new WaitForSeconds(2.0f);

        // Greys every block to half brightness and makes it unselectable while the window is up;
        // blocksHidden is set right after so OnDestroy knows to undo it.
        AllBlockHide();
        blocksHidden = true;
        _twWindowPosition.gameObject.SetActive(true);
        // Rewinding before Play makes the window slide in from its start position on every page,
        // not just the first.
        _twWindowPosition.ResetToBeginning();
        _twWindowPosition.Play(true);
        _textInfo.text = Global.instance.GetString(_stringIndex);
        Global.AudioPlay(_audio);
        _buttonOk._scale = 0.08f;
        _buttonOk._scaleSpeed = 10.0f;

        // Cleared before the wait so a click from an earlier page cannot skip this one; the loop
        // then polls once per frame until BtnOk sets it.
        btnClick = false;
        while (true)
        {
            if (btnClick)
                break;
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);

        if (_stringIndex == EString.eTutorialKey1)
        {
            _twWindowPosition.gameObject.SetActive(true);
            _twWindowPosition.ResetToBeginning();
            _twWindowPosition.Play(true);
            _textInfo.text = Global.instance.GetString(EString.eTutorialKey11);
            Global.AudioPlay(_audio);
            _buttonOk._scale = 0.08f;
            _buttonOk._scaleSpeed = 10.0f;

            btnClick = false;
            while (true)
            {
                if (btnClick)
                    break;
                yield return null;
            }
            yield return new WaitForSeconds(0.1f);
        }

        // Normal finish: releases the tutorial flag and re-enables the blocks. callDestroy is set
        // before asking TopUIManager to remove this window, so OnDestroy skips its own close.
        LevelManager._tutorial = false;   // Tutorial
        AllBlockShow();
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
    /// Only sets the flag; the waiting loops in Start see it on their next frame.
    /// </summary>
    void BtnOk()
    {
        btnClick = true;
    }

    void Update()
    {
        // Sways the rabbit about its z axis by up to 5 degrees each way; at a rate of 2.5 a full
        // swing takes about 2.5 seconds (2π / 2.5).
        _spriteRabbit.cachedTransform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Sin(Time.time * 2.5f) * 5.0f));

    }
}
