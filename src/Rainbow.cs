using UnityEngine;

/// <summary>
/// Beam from a rainbow block to one of its targets. It lives until the targets pop, 0.6 s later,
/// or until its target leaves the idle state.
/// </summary>
public class Rainbow : MonoBehaviour
{
	[System.NonSerialized]
	public Block _blockStart;
	[System.NonSerialized]
	public Block _blockEnd;
	public UISprite _uisprite;
	public float _lifeTime = 0.6f;

	private Transform _transform;
	private float _timer = 0f;

	void Awake()
	{
		_transform = transform;
	}

	void Start()
	{
		Reflesh();
	}

	void Update()
	{
		_timer += Global._deltaTimeNoScale;
		if (_timer > _lifeTime || _blockEnd == null || _blockEnd.State != BlockState.eIdle) {
			Destroy(gameObject);
			return;
		}
		Reflesh();
	}

	void Reflesh()
	{
		// Midpoint and direction as in BlockConnect, stretched to the distance between the blocks.
		Vector3 delta = _blockEnd._transform.localPosition - _blockStart._transform.localPosition;
		_transform.position = (_blockStart._transform.position + _blockEnd._transform.position) * 0.5f;
		_transform.localRotation = Quaternion.FromToRotation(Vector3.up, delta.normalized);
		_uisprite.height = (int)delta.magnitude;
	}
}
