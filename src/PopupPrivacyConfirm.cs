/*
 * Shows a localized privacy yes/no prompt and reports the choice through optional callbacks.
 * Callers assign OnClickedYes or OnClickedNo beforehand; after either click the callback runs
 * first, then the popup destroys itself.
 */
using System;
using UnityEngine;

public class PopupPrivacyConfirm : MonoBehaviour {
    public Action OnClickedYes;
    public Action OnClickedNo;

    public UILabel _textInfo;
    public UILabel _title;
    public UILabel _yesLable;
    public UILabel _noLable;
    
	void Awake () {
        _title.text = LanguagePack.GetString("PrivacyConfirmTitle");
        _textInfo.text = LanguagePack.GetString("PrivacyConfirmDescription");
        _yesLable.text = LanguagePack.GetString("Yes");
        _noLable.text = LanguagePack.GetString("No");
	}
	
	void Start () {
        transform.localPosition = new Vector3(0, 0, -200);
	}

    public void OnClickYes() {
        if (OnClickedYes != null) OnClickedYes();
        Destroy(gameObject);
    }

    public void OnClickNo() {
        if (OnClickedNo != null) OnClickedNo();
        Destroy(gameObject);
    }
}
