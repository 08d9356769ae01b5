/*
 * Animates a call sprite: frames 1 to 11 play once at 15 frames per unit of Global._deltaTime,
 * then frames 8 to 12 bounce back and forth; ReCallEffect restarts the animation and shows the
 * object.
 */
using UnityEngine;

public class EffectCall : MonoBehaviour
{
	public UISprite _sprite;

	private float timer = 1;
	private int frame = 1;
	private int tempFrame = 1;

	void Start ()
	{
	
	}

	public void ReCallEffect ()
	{
		timer = 1;
		frame = 1;
		gameObject.SetActive (true);
	}

	void Update ()
	{
		timer += Global._deltaTime * 15;
		frame = (int)timer;

		// Example: timer 13.5 gives PingPong 2.5, so frame 10.
		if (frame >= 12)
			frame = 8 + (int)Mathf.PingPong (timer, 4);
		
		if (tempFrame != frame) {
			tempFrame = frame;

			_sprite.spriteName = "call" + string.Format ("{0:D2}", tempFrame);
			_sprite.MakePixelPerfect ();
			_sprite.cachedTransform.localScale *= 2.5f;
		}
	}
}
