/*
 * Pushes each rigidbody touching this object, every physics step, with a swirl around the z axis
 * minus 0.7 times its offset from the center. The push is scaled by a random per-instance strength
 * and PopupItemSpin._power.
 */
using UnityEngine;

public class ItemSpinWind : MonoBehaviour {
	float power = 2.5f;
	void Start () {
		power = Random.Range(2.3f,2.6f);
	}
	
	void OnCollisionStay(Collision collisionInfo) {
		if (collisionInfo.rigidbody) {
			Vector3 relativePosition = collisionInfo.transform.position - transform.position;
			Vector3 windDirection = Vector3.Cross(Vector3.forward, relativePosition.normalized) -  relativePosition * 0.7f;
			collisionInfo.rigidbody.AddForce(windDirection * power * PopupItemSpin._power);
		}
	}
}
