// Stand-in for the NGUI UI toolkit: UISlider, a bar showing a fraction from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
