// Stand-in for the NGUI UI toolkit: the Tween* components built on UITweener. Each moves one value of
// its object: TweenPosition (local position), TweenScale (local scale), TweenRotation (local rotation,
// as Euler angles), TweenColor / TweenAlpha / TweenWidth / TweenHeight (the object's widget), and
// TweenNoise (shakes the local position, less and less, then leaves it where it was).
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;
	[SerializeField] Vector3 mHeld;

	public Vector3 value { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }

	/// <summary>
	/// When both ends are left at zero, they are set to the current local position, so the tween
	/// holds the object in place; NGUI's TweenPosition would move it to the origin.
	/// </summary>
	protected override bool HoldIfBlank()
	{
		if (from != Vector3.zero || to != Vector3.zero) return false;
		from = to = mHeld = value;
		return true;
	}

	protected override bool EndsGiven() { return from != mHeld || to != mHeld; }

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		comp.FinishIfInstant(duration);
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	[SerializeField] Vector3 mHeld;

	public Vector3 value { get { return cachedTransform.localScale; } set { cachedTransform.localScale = value; } }

	protected override bool HoldIfBlank()
	{
		if (from != Vector3.one || to != Vector3.one) return false;
		from = to = mHeld = value;
		return true;
	}

	protected override bool EndsGiven() { return from != mHeld || to != mHeld; }

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		comp.FinishIfInstant(duration);
		return comp;
	}
}

public class TweenRotation : UITweener
{
	/// <summary>Euler angles; a run turns through every angle between them (0 to 360 is a full turn).</summary>
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;
	[SerializeField] Vector3 mHeld;

	public Quaternion value { get { return cachedTransform.localRotation; } set { cachedTransform.localRotation = value; } }

	protected override bool HoldIfBlank()
	{
		if (from != Vector3.zero || to != Vector3.zero) return false;
		from = to = mHeld = value.eulerAngles;
		return true;
	}

	protected override bool EndsGiven() { return from != mHeld || to != mHeld; }

	protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		comp.FinishIfInstant(duration);
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	[SerializeField] Color mHeld;
	UIWidget mWidget;
	Color mColor = Color.white;

	/// <summary>The colour of the object's widget (kept here when it has none).</summary>
	public Color value
	{
		// Only a UIWidget is coloured, and without one the colour is just kept in mColor; NGUI's
		// TweenColor would also colour a renderer's material or a light.
		get { UIWidget w = Widget(); return w != null ? w.color : mColor; }
		set { UIWidget w = Widget(); if (w != null) w.color = value; else mColor = value; }
	}

	UIWidget Widget()
	{
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		return mWidget;
	}

	protected override bool HoldIfBlank()
	{
		if (from != Color.white || to != Color.white) return false;
		from = to = mHeld = value;
		return true;
	}

	protected override bool EndsGiven() { return from != mHeld || to != mHeld; }

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	[SerializeField] float mHeld;
	UIWidget mWidget;
	float mAlpha = 1f;

	/// <summary>The alpha of the object's widget (kept here when it has none).</summary>
	public float value
	{
		// Only a UIWidget fades, and without one the alpha is just kept in mAlpha; NGUI's
		// TweenAlpha also fades a panel or another UIRect, or a renderer's material.
		get { UIWidget w = Widget(); return w != null ? w.alpha : mAlpha; }
		set { UIWidget w = Widget(); if (w != null) w.alpha = value; else mAlpha = value; }
	}

	UIWidget Widget()
	{
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		return mWidget;
	}

	protected override bool HoldIfBlank()
	{
		if (from != 1f || to != 1f) return false;
		from = to = mHeld = value;
		return true;
	}

	protected override bool EndsGiven() { return from != mHeld || to != mHeld; }

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;
	[SerializeField] int mHeld;
	UIWidget mWidget;

	UIWidget Widget()
	{
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		return mWidget;
	}

	protected override bool HoldIfBlank()
	{
		UIWidget w = Widget();
		if (w == null || from != 100 || to != 100) return false;
		from = to = mHeld = w.width;
		return true;
	}

	protected override bool EndsGiven() { return from != mHeld || to != mHeld; }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = Widget();
		if (w != null) w.width = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
	}
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;
	[SerializeField] int mHeld;
	UIWidget mWidget;

	UIWidget Widget()
	{
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		return mWidget;
	}

	protected override bool HoldIfBlank()
	{
		UIWidget w = Widget();
		if (w == null || from != 100 || to != 100) return false;
		from = to = mHeld = w.height;
		return true;
	}

	protected override bool EndsGiven() { return from != mHeld || to != mHeld; }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = Widget();
		if (w != null) w.height = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
	}
}

public class TweenNoise : UITweener
{
	/// <summary>The largest shake, in local units, at the start of a run; it fades to none at the end.</summary>
	public float amplitude = 10f;

	Vector3 mOffset = Vector3.zero;
	// Its own generator, so shaking leaves the game's random sequence alone.
	System.Random mRandom = new System.Random();

	protected override bool HoldIfBlank() { return false; }

	protected override bool EndsGiven() { return true; }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float size = isFinished ? 0f : amplitude * (1f - factor);
		Vector3 offset = new Vector3(Shake(size), Shake(size), 0f);
		cachedTransform.localPosition += offset - mOffset;
		mOffset = offset;
	}

	float Shake(float size)
	{
		return size == 0f ? 0f : (float)(mRandom.NextDouble() * 2.0 - 1.0) * size;
	}
}
