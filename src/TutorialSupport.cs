/*
 * Runs a one-off tutorial overlay. Start loads the finger and rabbit textures and a
 * language-specific OK texture, slides a window in, shows localized text, plays a sound and starts
 * PopupSupport's tutorial coroutine. It then animates a pointing finger each frame until BtnOk
 * sets btnClick, after which the object destroys itself. Update wobbles the rabbit sprite, and
 * OnDestroy unloads every texture that Start loaded.
 */
using UnityEngine;
using System.Collections;

public class TutorialSupport : MonoBehaviour
{
	public UITexture _spriteFinger;
	public UITexture _spriteRabbit;
	public UILabel _textInfo;
	public TweenPosition _twWindowPosition;
	public AudioClip _audio;
	
	Texture _fingerTexture;
	Texture _fingerTexture_;
	Texture _rabbitTexture;
	Texture _okTexture;

	public static TutorialSupport instance = null;

	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		if(_fingerTexture != null){
			Resources.UnloadAsset(_fingerTexture);
		}
		if(_fingerTexture_ != null){
			Resources.UnloadAsset(_fingerTexture_);
		}
		if(_rabbitTexture != null){
			Resources.UnloadAsset(_rabbitTexture);
		}
		if(_okTexture != null){
			Resources.UnloadAsset(_okTexture);
		}
	}

	public UIButtonPoko _buttonOk;
	public UITexture _buttonTextureOk;

	IEnumerator Start()
	{
		_fingerTexture = (Texture)Resources.Load("Texture/Tutorial/finger");
		_fingerTexture_ = (Texture)Resources.Load("Texture/Tutorial/finger_");
		_rabbitTexture = (Texture)Resources.Load("Texture/Tutorial/rabbit");

		if(Global.systemLanguage == SystemLanguage.Japanese){
			_okTexture = (Texture)Resources.Load("Texture/Tutorial/btnOk_j");
		}else{
			_okTexture = (Texture)Resources.Load("Texture/Tutorial/btnOk_e");
		}
		
		_spriteRabbit.mainTexture = _rabbitTexture;
		_buttonTextureOk.mainTexture = _okTexture;

		// The OK button object is destroyed at once, so the loop below ends only when something
		// else calls BtnOk.
		Object.DestroyImmediate(_buttonOk.gameObject);
		
		_twWindowPosition.gameObject.SetActive(true);
		
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play();

		_textInfo.text = Global.instance.GetString(EString.eTutorialSupport);
		
		Global.AudioPlay(_audio);

		btnClick = false;
		
		float timer = 0.0f;
		
		Vector3 pos00 = new Vector3(126, -270, -70);
		
		StartCoroutine(PopupSupport.instance.Tutorial());
		
		// Finger cycle: timer climbs at 0.7 per second from 0 to 1 (about 1.43 s) showing finger_
		// at pos00. It then climbs at 2 per second from 1 to 2 (0.5 s) showing the other texture
		// 15 units lower, and resets to 0.
		while(true){
			if(btnClick){
				break;
			}
			
			if(timer < 1.0f){
				timer += Global._deltaTime*0.7f;
				
				// The texture is swapped only when it differs, so MakePixelPerfect runs once per
				// phase instead of every frame.
				if(_spriteFinger.mainTexture != _fingerTexture_){
					_spriteFinger.mainTexture = _fingerTexture_;
					_spriteFinger.MakePixelPerfect();
				}

				_spriteFinger.cachedTransform.localPosition = pos00;
			}else{
				timer += Global._deltaTime*2.0f;

				if(_spriteFinger.mainTexture != _fingerTexture){
					_spriteFinger.mainTexture = _fingerTexture;
					_spriteFinger.MakePixelPerfect();
				}
				
				_spriteFinger.cachedTransform.localPosition = pos00 - Vector3.up*15.0f;
				
				if(timer > 2.0f){
					timer = 0;
				}
			}
			
			yield return null;
		}
		
		Destroy(gameObject);
	}

	bool btnClick;

	public void BtnOk()
	{
		btnClick = true;
	}
	
	void Update()
	{
		// Tilts between -5 and +5 degrees about z, one sine period every 2π/2.5 ≈ 2.5 seconds.
		_spriteRabbit.cachedTransform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Sin(Time.time*2.5f)*5.0f));
	}
}
