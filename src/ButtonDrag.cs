using UnityEngine;



/// <summary>
/// Forwards press and drag events to the parent's UIDragScrollView,
/// so a button inside a scroll view still lets the view be dragged.
/// </summary>

public class ButtonDrag : MonoBehaviour
{
  /// <summary>
  /// Requires a UIDragScrollView on the parent; without one, these calls throw.
  /// </summary>
  public void OnPress(bool pressed)
  {
    transform.parent.GetComponent<UIDragScrollView>().OnPress(pressed);
  }

  public void OnDrag(Vector2 delta)
  {
    transform.parent.GetComponent<UIDragScrollView>().OnDrag(delta);
  }
}
