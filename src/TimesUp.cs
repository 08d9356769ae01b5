/*
 * Shows a banner texture, "bonus time" or "times up" depending on showBonusTime before Start.
 * After two seconds it fades the banner out, then sets the static popupEnd, hides the top UI and
 * destroys itself.
 */
using UnityEngine;

public class TimesUp : MonoBehaviour
{
	public UITexture _textureSprite;
	public UITexture _textureClipping;
	public TweenColor _tweenColor;
	public TweenPosition _tweenPosition;
	
	public static bool popupEnd = false;
	
	[System.NonSerialized]
	public bool showBonusTime;
	
	float timer = 0f;
	bool switchEnd;

	void Start()
	{
		popupEnd = false;
		
		if (showBonusTime)
		{
			_textureSprite.mainTexture = Resources.Load("Texture/bonus time") as Texture;
		}
		else
		{
			_textureSprite.mainTexture = Resources.Load("Texture/times up") as Texture;
		}
		_textureSprite.MakePixelPerfect();
	}
	
	void Update()
	{
		// The backdrop follows the banner's alpha but is capped at 0.7, so it stays see-through
		// even when the banner is fully opaque.
		_textureClipping.color = new Color(1f, 1f, 1f, Mathf.Clamp(_textureSprite.color.a, 0f, 0.7f));

		timer += Global._deltaTime;
		if (!switchEnd && timer > 2f)
		{
			_tweenColor.from = Color.white;
			_tweenColor.to = Color.clear;
			_tweenColor.duration = 0.3f;
			_tweenColor.callWhenFinished = "OnEnd";
			
			_tweenColor.ResetToBeginning();
			_tweenColor.Play(true);
			
			// Latching switchEnd means the fade is configured and started only once.
			switchEnd = true;
		}

	}
	
	void OnEnd()
	{
		popupEnd = true;
		TopUIManager.instance.HideAll();
		Destroy(this.gameObject);
	}
}
