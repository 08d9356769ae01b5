using UnityEngine;

/// <summary>
/// Poison left by an animal: hits the first target enemy attackCount times, once a second of
/// play, then removes itself.
/// </summary>
public class ItemPoison : MonoBehaviour
{
	public int damage;
	public int attackCount;
	public float attackDelta = 1.0f;

	float _timer = 0f;

	void Update()
	{
		if (GameManager.instance.State != GameState.ePlay) {
			return;
		}

		_timer += Global._deltaTime;
		if (_timer < attackDelta) {
			return;
		}
		_timer -= attackDelta;

		// Scored like an animal attack (Animal.cs).
		if (EnemyManager.instance._targetEnemy.Count > 0) {
			float _score = (int)(damage * Global.animalAttackScore);
			Global._debugAnimalScore += (int)_score;
			Global._score += (int)_score;
			EnemyManager.instance._targetEnemy[0].OnDamage(damage, _score);
		}

		attackCount--;
		if (attackCount <= 0) {
			Destroy(gameObject);
		}
	}
}
