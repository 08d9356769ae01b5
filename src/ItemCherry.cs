using UnityEngine;

/// <summary>
/// A cherry waiting on a selected block. OnPang flies it to the cherry icon and adds it to the
/// game's cherries; OnRemove drops it without a reward.
/// </summary>
public class ItemCherry : MonoBehaviour
{
	[System.NonSerialized]
	public Transform _transform;
	public TweenPosition _twPosition;
	public bool bigCherry = false;

	void Awake()
	{
		_transform = transform;
	}

	public void OnPang()
	{
		// Leaves the block, which is reused at the top of its column, keeping the on-screen spot.
		Transform target = UIManager.instance._uiCherryIcon.transform;
		Vector3 pos = _transform.position;
		_transform.parent = target.parent;
		_transform.position = pos;

		// The delay a caller set (a row of cherries leaves one after another) is kept.
		_twPosition.from = _transform.localPosition;
		_twPosition.to = target.localPosition;
		_twPosition.duration = 0.5f;
		_twPosition.eventReceiver = gameObject;
		_twPosition.callWhenFinished = "OnArrive";
		_twPosition.ResetToBeginning();
		_twPosition.Play(true);
	}

	public void OnRemove()
	{
		Destroy(gameObject);
	}

	void OnArrive()
	{
		// In the blueberry event every cherry is big and worth the blueberry count.
		if (Global._gameEventBlueberry) {
			Global._cherryCount += Global.getBlueberryCount;
		} else if (bigCherry) {
			Global._cherryCount += Global.getCherryCount * 2;
		} else {
			Global._cherryCount += Global.getCherryCount;
		}
		Global.AudioPlay(Global.instance._audioGetCherry);
		Destroy(gameObject);
	}
}
