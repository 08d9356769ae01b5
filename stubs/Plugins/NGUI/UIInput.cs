// Stand-in for the NGUI UI toolkit: UIInput, a text entry field. Its value is shown on its label
// (the default text while empty); a changed value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public int characterLimit = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";
	[SerializeField] UILabel mLabel;

	/// <summary>The label showing the text; by default the first one under the field.</summary>
	public UILabel label
	{
		get { if (mLabel == null) mLabel = GetComponentInChildren<UILabel>(); return mLabel; }
		set { mLabel = value; }
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	void UpdateLabel()
	{
		UILabel lbl = label;
		if (lbl != null) lbl.text = mValue.Length == 0 ? mDefaultText : mValue;
	}
}
