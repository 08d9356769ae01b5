/*
 * Shows a friend-point item hint: a text window and a finger tapping at a fixed spot, kept up
 * until BtnOk is called, after which the object destroys itself. Start loads textures, puts the OK
 * artwork on _buttonTextureOk, destroys the _buttonOk object, and has PopupFriendPoint run its
 * tutorial display. Unlike the other tutorials, it sets no LevelManager flags and locks no blocks.
 * Its finger timer runs regardless of game state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialFpFree : MonoBehaviour
{
    public static TutorialFpFree instance;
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
    public UITexture _buttonTextureOk;
    private bool btnClick = false;
    public static int maxBlock = 3;

    void Awake()
    {
        // Unlike the other tutorial popups, this one registers itself as the instance.
        instance = this;
    }

    void OnDestroy()
    {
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
        // Always the _j OK artwork.
        _okTexture = Resources.Load("Texture/Tutorial/btnOk_j") as Texture;

        _spriteRabbit.mainTexture = _rabbitTexture;
        _buttonTextureOk.mainTexture = _okTexture;
        // DestroyImmediate removes the button object on this frame, so the loop below can end only
        // through a call to the public BtnOk.
        DestroyImmediate(_buttonOk.gameObject);

        _twWindowPosition.gameObject.SetActive(true);
        _twWindowPosition.ResetToBeginning();
        _twWindowPosition.Play(true);
        _textInfo.text = Global.instance.GetString(EString.eFPItemInfo_BestAnimal);
        Global.AudioPlay(_audio);

        btnClick = false;
        float timer = 0.0f;
        Vector3 pos00 = new Vector3(115.0f, -277.0f, 0.0f);
        PopupFriendPoint._instance.TutorialShow();
        // btnClick is checked before the animation, so the object is destroyed on the first frame
        // after a click. The finger taps in place. For timer 0..1 (0.7 per second, about 1.43 s)
        // it shows finger_ at (115, -277). For 1..2 (2 per second, 0.5 s) it shows finger 15 units
        // lower, then repeats.
        while (true)
        {
            if (btnClick)
                break;
            if (timer < 1.0f)
            {
                timer += Global._deltaTime * 0.7f;
                if (_spriteFinger.mainTexture != _fingerTexture_)
                {
                    _spriteFinger.mainTexture = _fingerTexture_;
                    _spriteFinger.MakePixelPerfect();
                }
                _spriteFinger.cachedTransform.localPosition = pos00;
            }
            else
            {
                timer += Global._deltaTime * 2.0f;
                if (_spriteFinger.mainTexture != _fingerTexture)
                {
                    _spriteFinger.mainTexture = _fingerTexture;
                    _spriteFinger.MakePixelPerfect();
                }
                _spriteFinger.cachedTransform.localPosition = pos00 - Vector3.up * 15.0f;
                if (timer > 2.0f)
                    timer = 0.0f;
            }

            yield return null;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Public, so other components can end the hint; the loop sees the flag on its next frame.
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
