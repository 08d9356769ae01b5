// Stand-in for the NGUI UI toolkit's scroll lists: UIScrollView (a clipped panel whose content is moved
// by drags and by the scroll wheel; the clipped view stays where it is while the content moves),
// UIDragScrollView and UICenterOnChild.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	/// <summary>How far, in local units, the content moves for a Scroll of 1.</summary>
	public float scrollDistance = 1000f;

	Vector3 mMoved = Vector3.zero;

	/// <summary>The middle of the view, in the content's local space (the content started centred).</summary>
	public Vector3 viewCenter { get { return -mMoved; } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		mMoved += relative;
	}

	/// <summary>Scrolls like the wheel: a positive amount shows what comes before (left or above).</summary>
	public void Scroll(float delta)
	{
		if (movement == Movement.Horizontal) MoveRelative(new Vector3(delta * scrollDistance, 0f, 0f));
		else MoveRelative(new Vector3(0f, -delta * scrollDistance, 0f));
	}

	/// <summary>Moves the content with the pointer along the scroll direction.</summary>
	public void Drag(Vector2 delta)
	{
		if (movement == Movement.Horizontal) MoveRelative(new Vector3(delta.x, 0f, 0f));
		else MoveRelative(new Vector3(0f, delta.y, 0f));
	}

	/// <summary>When the pointer lets go, a centring child list snaps to its nearest child.</summary>
	public void Press(bool pressed)
	{
		if (pressed) return;
		UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
		if (center != null) center.Recenter();
	}
}

/// <summary>Stand-in for NGUI's UIDragScrollView: passes the presses and drags it gets to its scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	[SerializeField] UIScrollView mScrollView;

	public UIScrollView scrollView
	{
		get { if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject); return mScrollView; }
		set { mScrollView = value; }
	}

	public void OnPress(bool pressed)
	{
		UIScrollView sv = scrollView;
		if (sv != null) sv.Press(pressed);
	}

	public void OnDrag(Vector2 delta)
	{
		UIScrollView sv = scrollView;
		if (sv != null) sv.Drag(delta);
	}
}

/// <summary>Stand-in for NGUI's UICenterOnChild: moves its scroll view so the child nearest the middle sits in the middle.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null) return;
		Transform svt = sv.transform;
		Transform t = transform;
		Vector3 center = sv.viewCenter;

		Transform best = null;
		float bestDist = float.MaxValue;
		Vector3 bestPos = Vector3.zero;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			Vector3 pos = svt.InverseTransformPoint(child.position);
			float dist = (sv.movement == UIScrollView.Movement.Horizontal) ? Mathf.Abs(pos.x - center.x) : Mathf.Abs(pos.y - center.y);
			if (dist < bestDist)
			{
				bestDist = dist;
				best = child;
				bestPos = pos;
			}
		}
		if (best == null) return;

		centeredObject = best.gameObject;
		if (sv.movement == UIScrollView.Movement.Horizontal) sv.MoveRelative(new Vector3(center.x - bestPos.x, 0f, 0f));
		else sv.MoveRelative(new Vector3(0f, center.y - bestPos.y, 0f));
	}
}
