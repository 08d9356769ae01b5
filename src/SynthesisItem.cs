using System;
using UnityEngine;

/// <summary>
/// One of the five material slots of PopupSynthesis. The popup fills and locks the slots; a
/// click opens the animal picker for this slot, whose rows call SlotSelect or SlotRemove.
/// </summary>
public class SynthesisItem : MonoBehaviour
{
	public UILabel _animalCount;
	public UITexture _animalTexture;
	public BoxCollider _boxCollider;
	public UISprite _btnBg;
	public UILabel _btnName;

	[NonSerialized]
	public int _count;
	[NonSerialized]
	public BlockType _type;
	[NonSerialized]
	public int _indexBtn;

	void BtnClick()
	{
		PopupSynthesis.instance.slotSelectIndex = _indexBtn;
		TopUIManager.instance.OpenSynthesisChangeAnimalWindow();
	}
}
