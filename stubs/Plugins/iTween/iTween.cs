// Stand-in for iTween, the tweening add-on. Written from the calls in src/ only: MoveTo and ScaleTo
// (hashtable keys time, delay, position, scale, islocal, easetype), the ease types the files name,
// and PathControlPointGenerator/Interp for a smooth path through points (a Catmull-Rom spline).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeInBack,
		easeOutBack,
	}

	private bool scaling;
	private bool isLocal;
	private bool hasTarget;
	private bool started;
	private Vector3 from;
	private Vector3 to;
	private float time;
	private float elapsed;
	private EaseType easeType = EaseType.linear;

	/// <summary>Moves target to "position" over "time" seconds after "delay" (local when "islocal").</summary>
	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, args, false, "position");
	}

	/// <summary>Scales target to "scale" over "time" seconds after "delay".</summary>
	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, args, true, "scale");
	}

	/// <summary>
	/// Returns the path with one extra handle point at each end (the end point mirrored away from its
	/// neighbour), as Interp needs.
	/// </summary>
	public static Vector3[] PathControlPointGenerator(Vector3[] path) {
		Vector3[] pts = new Vector3[path.Length + 2];
		Array.Copy(path, 0, pts, 1, path.Length);
		int last = pts.Length - 1;
		pts[0] = pts[1] + (pts[1] - pts[2]);
		pts[last] = pts[last - 1] + (pts[last - 1] - pts[last - 2]);
		return pts;
	}

	/// <summary>
	/// Point at t (0..1) on the Catmull-Rom spline through pts[1]..pts[n-2]; pts[0] and pts[n-1] are
	/// the handles made by PathControlPointGenerator.
	/// </summary>
	public static Vector3 Interp(Vector3[] pts, float t) {
		int sections = pts.Length - 3;
		t = Mathf.Clamp01(t);
		int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 a = pts[i];
		Vector3 b = pts[i + 1];
		Vector3 c = pts[i + 2];
		Vector3 d = pts[i + 3];
		return ((d - a + (b - c) * 3f) * (u * u * u)
			+ (a * 2f - b * 5f + c * 4f - d) * (u * u)
			+ (c - a) * u
			+ b * 2f) * 0.5f;
	}

	private static void Launch(GameObject target, Hashtable args, bool scaling, string targetKey) {
		// A new move (or scale) replaces one still running on the same object.
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.scaling == scaling) {
				Destroy(old);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.scaling = scaling;
		// The values are read now: callers change the hashtable after the call.
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 0f;
		tween.elapsed = args.ContainsKey("delay") ? -Convert.ToSingle(args["delay"]) : 0f;
		tween.isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		if (args.ContainsKey("easetype")) {
			tween.easeType = (EaseType)args["easetype"];
		}
		tween.hasTarget = args.ContainsKey(targetKey);
		if (tween.hasTarget) {
			tween.to = (Vector3)args[targetKey];
		}
	}

	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed < 0f) {
			return;
		}
		if (!started) {
			// The start value is taken when the delay is over.
			started = true;
			from = Read();
			if (!hasTarget) {
				to = from;
			}
		}
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Write(from + (to - from) * Ease(t));
		if (t >= 1f) {
			Destroy(this);
		}
	}

	private Vector3 Read() {
		if (scaling) {
			return transform.localScale;
		}
		return isLocal ? transform.localPosition : transform.position;
	}

	private void Write(Vector3 value) {
		if (scaling) {
			transform.localScale = value;
		} else if (isLocal) {
			transform.localPosition = value;
		} else {
			transform.position = value;
		}
	}

	private float Ease(float t) {
		const float s = 1.70158f;
		switch (easeType) {
		case EaseType.easeInBack:
			return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack:
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		default:
			return t;
		}
	}
}
