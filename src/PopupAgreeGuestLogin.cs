using System;
using UnityEngine;

/// <summary>
/// Asks a first-time guest to agree to playing as a guest. PlatformManager sets both actions:
/// Yes destroys this popup itself and opens the nickname popup, No reboots.
/// </summary>
public class PopupAgreeGuestLogin : MonoBehaviour {
    public Action onClickYes;
    public Action onClickNo;

    public UILabel _title;
    public UILabel _yesLable;
    public UILabel _noLable;

	void Awake () {
        // No string key exists for the agreement text, so the body keeps the prefab's text.
        _title.text = LanguagePack.GetString("PrivacyConfirmTitle");
        _yesLable.text = LanguagePack.GetString("Yes");
        _noLable.text = LanguagePack.GetString("No");
	}

	void Start () {
        transform.localPosition = new Vector3(0, 0, -200);
	}

    /// <summary>
    /// The Yes action destroys this object, so nothing here touches it afterwards.
    /// </summary>
    public void OnClickYes() {
        if (onClickYes != null) onClickYes();
    }

    public void OnClickNo() {
        if (onClickNo != null) onClickNo();
    }
}
