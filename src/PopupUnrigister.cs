/*
 * Unregister popup whose button stays grey and unclickable until the help-code label holds one
 * exact phrase, checked every frame; a reset result of 1 deletes saved data and reboots.
 */
using System.Collections;
using UnityEngine;

public class PopupUnrigister : PopupBase
{
	public UISprite _btnBackground;
	public UILabel _textInfo;
	public UILabel _title;
	public UILabel _helpCode;
	public UILabel _code;
	public UIButtonPoko _button;

	private void Awake ()
	{
		_textInfo.text = Global.instance.GetString (EString.eMessageBox_Unregister);
	}

	private void Start ()
	{
		transform.localPosition = new Vector3 (0f, 0f, -200f);
		_button.color = new Color (0.6f, 0.6f, 0.6f);
		_button.collider.enabled = false;
		PopupBaseStart(true);
	}

	private void Update ()
	{
		if (_helpCode.text.Length > 0) {
			// Shows at most the first two characters, so a length of 5 shows 2 and a length of 1
			// shows 1.
			_code.text = _helpCode.text.Substring (0, Mathf.Min (_helpCode.text.Length, 2));
		}
		// Checking collider.enabled first means the colour and collider change only on a state
		// flip, not every frame.
		if (_helpCode.text == "동의") {
			if (_button.collider.enabled)
				return;
			_button.collider.enabled = true;
			_button.color = Color.white;
		} else if (_button.collider.enabled) {
			_button.collider.enabled = false;
			_button.color = new Color (0.6f, 0.6f, 0.6f);
		}
	}

	private void BtnCommit ()
	{
	}

	private IEnumerator CommandDelegate_Reset (int in_result, string in_data)
	{
		if (in_result == 1)
			Invoke ("Reboot", 0.1f);
		yield return null;
	}

	private void Reboot ()
	{
		SaveManager.DeleteAll ();
		ViewLoad.IsWaitingStartButton = true;
		CommandManager.ReBoot ();
	}

	private void BtnClose ()
	{
		PopupBaseDestroy (false);
	}

	private void OnDestory ()
	{
	}
}
