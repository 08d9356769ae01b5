using System;
using UnityEngine;

/// <summary>
/// One tier button (Platinum, Gold, Silver) of PopupSynthesis. The popup fills the fields and
/// highlights the chosen tier; a click asks the popup to switch to this tier.
/// </summary>
public class SynItem : MonoBehaviour
{
	public UITexture _texture;
	public UISprite _txt;
	public UISprite _bg;

	[NonSerialized]
	public LevelTypeN _lvType;

	void BtnClick()
	{
		PopupSynthesis.instance.StateChange(_lvType);
	}
}
