/*
 * One entry in the synthesis picker. A negative _indexInfo clears the synthesis slot, and any
 * other value selects entry _indexBtn; either way the picker then closes.
 */
using System;
using UnityEngine;

public class AnimalListMiniItemS : MonoBehaviour
{
	public UITexture _animalTexture;
	public UILabel _powerCount;
	public UISprite _bg;
	public UISprite _used;
	public UILabel _animalName;
	public UISprite _textBg;
	public UILabel _info;
	
	[NonSerialized]
	public int _indexBtn;
	[NonSerialized]
	public int _indexInfo;

	// Use this for initialization
	void Start () {
		
	}
	
	void BtnClick()
	{
		if(_indexInfo < 0)
		{
			PopupSynthesis.instance.SlotRemove();
		}
		else
		{
			PopupSynthesis.instance.SlotSelect(_indexBtn);
		}
		
		PopupAnimalListMiniS._instance.BtnClose();
	}
}
