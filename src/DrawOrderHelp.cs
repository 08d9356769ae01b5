using UnityEngine;

public class DrawOrderHelp : MonoBehaviour
{
	private Transform _transform;
	
	// Use this for initialization
	void Start ()
	{
		_transform = transform;
		// Zero scale keeps this object invisible while Update still moves it.
		_transform.localScale = UnityEngine.Vector3.zero;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Mirrors the parent's position vertically at depth 100; e.g. parent (10, 30, 0) gives
		// (10, -30, 100).
		UnityEngine.Vector3 pos = _transform.parent.localPosition;
		pos.z = 100;
		pos.y = -pos.y;
		_transform.localPosition = pos;
	}		
}
