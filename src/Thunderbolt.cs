using UnityEngine;

/// <summary>
/// Lightning strike on the boss when a thunder block's bolt reaches the top. Only a visual: it
/// flickers for _lifeTime seconds and removes itself.
/// </summary>
public class Thunderbolt : MonoBehaviour
{
	public UISprite _sprite;
	public float _lifeTime = 0.5f;

	private float _timer = 0f;

	void Update()
	{
		_timer += Global._deltaTimeNoScale;
		if (_timer > _lifeTime) {
			Destroy(gameObject);
			return;
		}
		_sprite.color = new Color(1f, 1f, 1f, Random.Range(0.5f, 1f));
	}
}
