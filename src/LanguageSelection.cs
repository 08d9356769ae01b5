using UnityEngine;

/// <summary>
/// This script allows you to make a UIPopupList that selects the current language used by the Localization class.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// If this is null, the popup keeps its inspector items and value.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add( Localization.knownLanguages[i] );

			mList.value = Localization.language;
		}
		// Registered after the value is set, so filling the list does not change the language.
		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange ()
	{
		// current is the popup that raised this change.
		Localization.language = UIPopupList.current.value;
	}
}
