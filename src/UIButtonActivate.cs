using UnityEngine;

/// <summary>
/// Convenience script that makes it possible to activate or deactivate some game object when the button is pressed.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	/// <summary>
	/// Sets the same state on every click rather than toggling it. A null target is ignored.
	/// </summary>
	void OnClick ()
	{
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
