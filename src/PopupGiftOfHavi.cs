/*
 * Runs the reward-reveal popup. ActionLoad reads the gain as the difference between the static
 * _messageReceive jewel balance and the cached Global._gemCount, sizes the gem icon by that gain,
 * and starts the companion animation. When the animation reports its end, EndCoroutine shows the
 * rotating highlight, adds a particle burst for larger gains, then opens a message popup whose OK
 * button calls ActionDestroy. _messageReceive must be assigned before ActionLoad runs, and it is
 * cleared on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PokopangProtocols;

public class PopupGiftOfHavi : PopupBase
{
	public UILabel _title;
	public UILabel _textDescription;
	public UITexture _highLight;
	public AudioClip _audioEnd;

	private GameObject particle;
	/// <summary>
	/// Static, so it is set from outside before the popup loads.
	/// </summary>
	public static DrawHaviResponse _messageReceive;
	public PopupGiftOfHaviAnimation _animation;
	public UISprite _gem;

	public static PopupGiftOfHavi _instance
		= null;
	
	private void Awake()
	{
		_instance
			= this;	
	}

	private void OnDestroy()
	{
		_messageReceive
			= null;

		if(_instance == this)
		{
			_instance
				= null;
		}

		if(particle != null)
		{
			Destroy(particle);
			particle = null;
		}
	}
	
	private void Start()
	{
		_title.text = LanguagePack.GetString("GiftOfHaviTitle");

		PopupBaseStart(true);
	}

	private void ActionLoad()
	{
		if(Global.instance._soundEffect == true)
		{
			audio.Play();
		}

		// Gain against the old cached count. For example, a balance of 130 against a cached 100
		// gives 30, which is at most 50, so the icon shrinks to two thirds.
		int gemCount = _messageReceive.balance.jewel - Global._gemCount;
		if(gemCount <= 50)
		{
			_gem.SetDimensions((int)(_gem.width / 1.5f), (int)(_gem.height / 1.5f));
		}
		else if(gemCount >= 500)
		{
			_gem.SetDimensions((int)(_gem.width * 1.5f), (int)(_gem.height * 1.5f));
		}
		
		// Assigned before activation because the animation's End invokes this delegate without
		// checking for null.
		_animation.OnAnimationEnded = End;
		_animation.gameObject.SetActive(true);
	}
	
	private void End()
	{
		if(Global.instance._soundEffect == true)
		{
			audio.Stop();
			Global.AudioPlay(_audioEnd);
		}

		StartCoroutine(EndCoroutine());
	}
	
	private IEnumerator EndCoroutine()
	{
		_highLight.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);

		int gemCount = _messageReceive.balance.jewel - Global._gemCount;
		if(gemCount > 50)
		{
			GameObject obj = Resources.Load("Prefab/Particle Gem") as GameObject;
			particle = Instantiate(obj) as GameObject;
			particle.transform.position = new Vector3(0.0f, 2.5f, 2.3f);
			// Particle count follows the gain, capped at 200. A gain of 120 gives 120 particles,
			// and any gain of 500 or more gives 200.
			particle.transform.GetComponentInChildren<ParticleSystem>().maxParticles
				= gemCount >= 500 ? 200 : gemCount;

			yield return new WaitForSeconds(3.0f);
		}
		else
		{
			yield return new WaitForSeconds(1.5f);
		}

		string message = LanguagePack.GetString("GiftOfHaviGotJewel");
		message = message.Replace("[0]", gemCount.ToString());
		PopupMessage popup = TopUIManager.instance.OpenPopupMessage(LanguagePack.GetString("GiftOfHaviTitle"), message,
		                      		                            BoxType.eImageText_OK, "Gem", false, "Prefab/PopupMessage",true);
		popup.receiveObj = gameObject;
		popup.functionYes = "ActionDestroy";
		// With the close button removed, the OK path that calls ActionDestroy is the only way out.
		Destroy(popup._btnClose.gameObject);

		// Synced only after the message is built; updating it earlier would make the reported gain
		// zero.
		Global._gemCount = _messageReceive.balance.jewel;
	}
	
	private void ActionDestroy()
	{
		base.ActionDestroy();
	}
	
	private void Update()
	{
		_highLight.transform.Rotate(Vector3.forward * Time.deltaTime * 100);	
	}
}
