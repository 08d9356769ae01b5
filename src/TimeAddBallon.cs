/*
 * Shows a number on a label, replays its position and alpha tweens from the start, and destroys
 * its own GameObject when OnShowAnimationComplete is called.
 */
using UnityEngine;

public class TimeAddBallon : MonoBehaviour
{
	public float Time
	{
		get
		{
			return float.Parse(_timeLabel.text);
		}
		set
		{
			// The cast truncates toward zero, so setting 4.9 displays 4 and the getter then
			// returns 4.
			_timeLabel.text = ((int)value).ToString();
		}
	}
	public System.Action OnShowAnimationCompleted;
	public UILabel _timeLabel;

	private void Awake()
	{
	}

	public void SetPosition(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public void ShowAnimation()
	{
		TweenPosition tweenPosition = GetComponent<TweenPosition>();

		tweenPosition.ResetToBeginning();
		tweenPosition.PlayForward();

		TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();

		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
	}

	public void OnShowAnimationComplete()
	{
		Destroy(gameObject);
	}
}
