/*
 * Sways a transform around its starting rotation using a product of cosines. Seeding the timer
 * from local x puts trees at different x out of phase.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{
	float timer = 0f;

	Transform _transform;
	Quaternion _baseRot;

	void Start ()
	{
		_transform = transform;
		_baseRot = _transform.localRotation;

		timer = _transform.localPosition.x;
	}

	void FixedUpdate ()
	{
		timer += Time.fixedDeltaTime * 0.05f;

		float t = Mathf.Cos(timer * Mathf.PI) * Mathf.Cos(timer * 3f * Mathf.PI) *Mathf.Cos(timer * 5f * Mathf.PI) * Mathf.Cos(timer * 7f * Mathf.PI) + Mathf.Cos(timer * 25f * Mathf.PI) * 0.02f;
		
		_transform.localRotation = Quaternion.Euler(0f, 0f, t * 10f) * _baseRot;
	}
}
