// Stand-in for the NGUI UI toolkit: UICamera, which turns pointer input into UI events. There is no
// raycast here: the host (the player) finds the target object itself and hands the pointer to
// Press / Drag / Release / Click below. Events go to every component of the object by SendMessage:
// OnPress(true) on press, OnDrag(delta) while moving (always to the pressed object), OnPress(false)
// to the pressed object on release, and OnClick() when released over it with little movement.
// Input is dropped while it is locked (LockInput / UnlockInput count), for objects on layers that no
// active UICamera's eventReceiverMask takes, and for objects whose colliders are all disabled.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Layers whose objects this camera passes events to.</summary>
	public LayerMask eventReceiverMask = -1;

	/// <summary>Set by the game while its exit prompt is up; events are delivered either way.</summary>
	public static bool mNotifying = false;

	/// <summary>Total pointer movement, in screen pixels, above which a release is no click.</summary>
	public static float clickThreshold = 40f;

	static List<UICamera> mList = new List<UICamera>();
	static int mLockCount = 0;
	static GameObject mPressed;
	static Vector2 mTotalDrag;

	void OnEnable() { mList.Add(this); }
	void OnDisable() { mList.Remove(this); }

	public static void LockInput() { ++mLockCount; }
	public static void UnlockInput() { if (mLockCount > 0) --mLockCount; }
	public static void ResetLockInput() { mLockCount = 0; }

	// ---- Host API ----

	public static bool isInputLocked { get { return mLockCount > 0; } }

	/// <summary>The object that got the press still held, or null.</summary>
	public static GameObject pressedObject { get { return mPressed; } }

	/// <summary>
	/// Whether an active object on its layer can get events now: input is not locked, the raycast can
	/// hit it (it has no collider or an enabled one) and some active UICamera takes its layer (when
	/// there is no UICamera at all, every layer is taken).
	/// </summary>
	public static bool CanReceive(GameObject go)
	{
		if (mLockCount > 0 || go == null || !go.activeInHierarchy) return false;
		Collider[] colliders = go.GetComponents<Collider>();
		if (colliders.Length > 0 && !System.Array.Exists(colliders, c => c.enabled)) return false;
		bool anyCamera = false;
		foreach (UICamera cam in mList)
		{
			if (cam == null) continue;
			anyCamera = true;
			if (cam.enabled && cam.gameObject.activeInHierarchy && (cam.eventReceiverMask & (1 << go.layer)) != 0) return true;
		}
		return !anyCamera;
	}

	/// <summary>Puts the pointer down on the object. False (and nothing sent) if it can't get events.</summary>
	public static bool Press(GameObject go)
	{
		if (!CanReceive(go)) return false;
		mPressed = go;
		mTotalDrag = Vector2.zero;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>Moves the held pointer by the given screen delta; the pressed object gets OnDrag.</summary>
	public static void Drag(Vector2 delta)
	{
		if (mPressed == null || mLockCount > 0) return;
		mTotalDrag += delta;
		mPressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Lifts the pointer over the given object (may be null). Dropped, press and all, while locked.</summary>
	public static void Release(GameObject over)
	{
		GameObject go = mPressed;
		mPressed = null;
		if (go == null || mLockCount > 0) return;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (over == go && mTotalDrag.magnitude < clickThreshold)
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Presses and releases on the object. False if the press was dropped.</summary>
	public static bool Click(GameObject go)
	{
		if (!Press(go)) return false;
		Release(go);
		return true;
	}
}
