// Stand-in for the NGUI UI toolkit: UITweener, the base of the Tween* components. A tween moves a
// value from `from` to `to` over `duration` seconds after `delay`, frame by frame, once, looping or
// back and forth, eased by `method`. When a single run ends it switches itself off, runs `onFinished`
// and sends `callWhenFinished` to `eventReceiver`.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose finish callbacks are running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>Runs on real time, so a slowed or stopped game clock does not hold it.</summary>
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	/// <summary>Gets `callWhenFinished` by SendMessage (with the tween as its argument) when a run ends.</summary>
	public GameObject eventReceiver;
	public string callWhenFinished;

	/// <summary>How far the run is, 0 at `from` to 1 at `to`, before easing.</summary>
	public float mFactor = 0f;

	bool mStarted = false;
	float mDelayLeft = 0f;
	float mSign = 1f;
	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	// A blank tween (one on a placeholder, whose ends nobody gave) holds the current value at both
	// ends and leaves its object alone until its ends are given.
	[SerializeField] bool mBlank = false;

	protected virtual void Awake()
	{
		mBlank = HoldIfBlank();
	}

	/// <summary>If `from` and `to` still have their first values, sets both to the current value and says so.</summary>
	protected abstract bool HoldIfBlank();

	/// <summary>Whether `from` or `to` differs from the value held by HoldIfBlank.</summary>
	protected abstract bool EndsGiven();

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		float step = duration > 0f ? delta / duration : 1f;
		mFactor += step * mSign;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = Mathf.Clamp01(2f - mFactor);
				mSign = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = Mathf.Clamp01(-mFactor);
				mSign = 1f;
			}
		}
		else if (duration <= 0f || (mSign > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finish();
			return;
		}
		Sample(mFactor, false);
	}

	void Finish()
	{
		UITweener old = current;
		current = this;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		current = old;
	}

	/// <summary>Plays towards `to` (forward) or back towards `from`, from where the run is now.</summary>
	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	public void Play() { Play(true); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Puts the run back to its start (the `from` end when playing forward) and waits the delay again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mSign > 0f ? 0f : 1f;
		Sample(mFactor, false);
	}

	/// <summary>Applies the value at the given point of the run (0..1), eased by `method`.</summary>
	public void Sample(float factor, bool isFinished)
	{
		if (mBlank)
		{
			if (!EndsGiven()) return;
			mBlank = false;
		}
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: f = 1f - Mathf.Cos(f * Mathf.PI * 0.5f); break;
			case Method.EaseOut: f = Mathf.Sin(f * Mathf.PI * 0.5f); break;
			case Method.EaseInOut: f = 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI); break;
		}
		OnUpdate(f, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets (or adds) the tween on the object and starts a single forward run of the given length.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mBlank = false;
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	/// <summary>Ends a run of length zero at once.</summary>
	protected void FinishIfInstant(float duration)
	{
		if (duration > 0f) return;
		Sample(1f, true);
		enabled = false;
	}
}
