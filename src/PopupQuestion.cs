/*
 * Relays yes and no clicks to the assigned callbacks; an unset callback makes that click do
 * nothing.
 */
using UnityEngine;
using System;

public class PopupQuestion : MonoBehaviour {
    public UILabel desc;
    public UIButtonPoko btnYes, btnNo;
    public Action onClickYes, onClickNo;
    public void OnClickYes() {
        if (onClickYes != null) onClickYes();
    }
    public void OnClickNo() {
        if (onClickNo != null) onClickNo();
    }
}
