/*
 * Plays a one-shot sprite animation named _prefix plus 0, 1, 2 and so on at a random rotation. It
 * advances one frame per _frameDelta of unscaled time and destroys itself instead of showing frame
 * _frameCount.
 */
using UnityEngine;

public class EffectSprite : MonoBehaviour
{
	public string _prefix = string.Empty;
	public float _frameDelta = 0.1f;
	public int _frameCount;
		
	private float _timer;
	private int count;
	private UISprite _sprite;
	private Transform _transform;
	private float scale = 1.3f;
	
	void Awake ()
	{
		_transform = transform;
	}
	
	void Start ()
	{
		_sprite = GetComponent<UISprite> ();
		_sprite.spriteName = _prefix + "0";
		
		_transform.Rotate(Vector3.forward * 360 * Random.value);
		_sprite.MakePixelPerfect ();
		_transform.localScale = _transform.localScale*scale;
	}
	
	void Update ()
	{
		_timer += Global._deltaTimeNoScale;
		if (_timer > _frameDelta) {
			// Subtracting keeps the leftover time so frames stay on pace; at most one frame
			// advances per Update.
			_timer -= _frameDelta;
			
			count++;
			if (count >= _frameCount) {
				Destroy (gameObject);
				return;
			}
			
			_sprite.spriteName = _prefix + count.ToString ();
			_sprite.MakePixelPerfect ();
			_transform.localScale = _transform.localScale*scale;
		}
	}	
}
