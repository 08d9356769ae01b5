// Stand-in for CameraFade, the full-screen fade add-on. Written from the calls in src/ only: a
// self-creating object that changes the fade alpha over the duration after the delay, then calls
// the callback. Nothing is drawn (the player has no screen); the fade colour is kept as state.
using System;
using UnityEngine;

public class CameraFade : MonoBehaviour {
	private static CameraFade instance = null;

	private Color fadeColor;
	private float fromAlpha;
	private float toAlpha;
	private float duration;
	private float elapsed;
	private bool running = false;
	private Action onFinish;

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration) {
		StartAlphaFade(color, isFadeIn, duration, 0f, null);
	}

	/// <summary>
	/// A fade in starts at the colour and clears to alpha 0; a fade out goes from clear to the colour.
	/// A new fade replaces one still running (its callback is not called).
	/// </summary>
	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, Action onFinish) {
		if (instance == null) {
			instance = new GameObject("CameraFade").AddComponent<CameraFade>();
		}
		instance.fadeColor = color;
		instance.fromAlpha = isFadeIn ? color.a : 0f;
		instance.toAlpha = isFadeIn ? 0f : color.a;
		instance.fadeColor.a = instance.fromAlpha;
		instance.duration = duration;
		instance.elapsed = -delay;
		instance.onFinish = onFinish;
		instance.running = true;
	}

	void Update() {
		if (!running) {
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed < 0f) {
			return;
		}
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		fadeColor.a = Mathf.Lerp(fromAlpha, toAlpha, t);
		if (t >= 1f) {
			running = false;
			Action callback = onFinish;
			onFinish = null;
			if (callback != null) {
				callback();
			}
		}
	}
}
