/*
 * Confirmation popup that keeps the confirm control covered until the typed text matches CONFIRM;
 * confirming reboots through CommandManager.
 */
using UnityEngine;

public class PopupUnregister : PopupBase
{
	public const string CONFIRM = "CONFIRM";

	public UILabel _title;
	public UILabel _description;
	public UIInput input;
	public GameObject confirmClipping;

	public static PopupUnregister instance = null;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		transform.localPosition = new Vector3 (0f, 0f, -103f);
		PopupBaseStart(true);
	}

	void BtnClose()
	{
		PopupBaseDestroy(false);
	}

	private void BtnConfirm()
	{
		CommandManager.ReBoot();
	}

	public void OnInputChanged()
	{
		// ToUpper lets "confirm" or "Confirm" match too, while any other text, including empty,
		// covers the control again.
		if (CONFIRM.Equals(input.value.ToUpper())) {
			confirmClipping.SetActive(false);
		} else {
			confirmClipping.SetActive(true);
		}
	}
}
