/*
 * Fills one attendance reward cell: it writes the localized day label and the quantity into both
 * the active and the received (inactive) variants, then shows only one variant. Within that
 * variant it leaves enabled just the sprite whose array index equals the reward kind's integer
 * value. All state comes from the caller through Initialize.
 */
using UnityEngine;

public class AttendanceRewardItem : MonoBehaviour
{
	public GameObject Active;
	public UILabel attendDays;
	public UILabel rewardQuantity;
	public UISprite[] rewardItems;
	public UISprite Double;

	public GameObject InActive;
	public UILabel attendDays4InActive;
	public UILabel rewardQuantity4InActive;
	public UISprite[] rewardItems4InActive;

	void Start()
	{
	}

	void Update()
	{
	}

	public void Initialize(int days, int quantity, bool received, AttendanceRewardItemEnum rewardItemKind, bool bdouble)
	{
        // The localized template's [0] placeholder is replaced by the localized string looked up
        // with the day number as its key.
        string message = LanguagePack.GetString("PopupAttendDayCount");
        string day = LanguagePack.GetString(days.ToString());
        message = message.Replace("[0]", day);
        attendDays.text = message;
		rewardQuantity.text = quantity.ToString();
        // Quantities of 10 or more have at least two digits, so both quantity labels are moved and
        // shrunk to font size 39 to fit the wider text.
        if (quantity > 9)
        {
            rewardQuantity.transform.localPosition = new Vector3(-2, -27, 0);
            rewardQuantity4InActive.transform.localPosition = new Vector3(-2, -27, 0);
            rewardQuantity.gameObject.GetComponent<UILabel>().fontSize = 39;
            rewardQuantity4InActive.gameObject.GetComponent<UILabel>().fontSize = 39;
        }

		attendDays4InActive.text = message;
		rewardQuantity4InActive.text = quantity.ToString();
		// The double badge is set on its own and does not depend on whether the reward was
		// received.
		Double.gameObject.SetActive(bdouble);
		if(received)
		{
			Active.gameObject.SetActive(false);
			InActive.gameObject.SetActive(true);

			// Only the sprite at the enum's integer value stays enabled. For example, a kind whose
			// value is 2 leaves element 2 on and turns the others off.
			for(int i = 0; i < rewardItems.Length; i++)
			{
				if(i == (int)rewardItemKind)
				{
					rewardItems4InActive[i].enabled = true;
				}
				else
				{
					rewardItems4InActive[i].enabled = false;
				}
				
			}
		}
		else
		{
			Active.gameObject.SetActive(true);
			InActive.gameObject.SetActive(false);
			for(int i = 0; i < rewardItems.Length; i++)
			{
				if(i == (int)rewardItemKind)
				{
					rewardItems[i].enabled = true;
				}
				else
				{
					rewardItems[i].enabled = false;
				}
			}
		}						
	}
}
