/*
 * Lists the animals held in PopupSynthesis's slot data so one can be picked for synthesis,
 * followed by a cell that clears the choice. ActionLoad runs by name when PopupBase's opening fade
 * ends. It copies the infos into haveData, makes _itemList one larger, lays out pages of eight
 * cells and fills each from the matching slot entry in order. On a Korean system the title and the
 * clear cell get Korean text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// 합성창에서 동물을 고르는 창
public class PopupAnimalListMiniS : PopupBase
{


	public UIGrid _grid;
	public UILabel _title;
	
	
	
	[NonSerialized]
	public AnimalListMiniItemS[] _itemList;

	/// <summary>
	/// Each ActionLoad appends one entry per slot entry; only its count is read.
	/// </summary>
	List<AnimalInfo> haveData = new List<AnimalInfo>();




	public static PopupAnimalListMiniS _instance = null;
	void Awake()
	{
		_instance = this;
	}



	// Use this for initialization
	void Start()
	{
		PopupBaseStart(false);
		
		// Korean switches the title to the _titleFont_j bitmap font with 2 units of letter
		// spacing.
		if (Global.systemLanguage == SystemLanguage.Korean)
		{
			_title.bitmapFont = Global.instance._titleFont_j;
			
			_title.text = "동물 선택";
			_title.spacingX = 2;
			_title.MakePixelPerfect();
		}
	}

	void OnDestroy()
	{
		_instance = null;
	}



	




	void ActionLoad()
	{


		GameObject _item = (GameObject)Resources.Load("Prefab/AnimalListMiniItemS");


		
		foreach(SynthesisAinmalItem a in PopupSynthesis.instance._animalSlotData)
		{
			haveData.Add(a._info);
		}
		
		
		
		
		
		
		
		// 장착한 동롤이 있는나?
		bool isEquip= true;
		
		// isEquip is always true here, so any non-empty list gets the extra clear cell.
		if (haveData.Count <= 0) return;
		
		
		if(haveData.Count > 0)
		{
			if(isEquip)
			{
				_itemList = new AnimalListMiniItemS[haveData.Count+1];
			}
			else
			{
				_itemList = new AnimalListMiniItemS[haveData.Count];
			}
		}
		
		
		
		
		
		GameObject node = null;
		
		
		
		
		
		float adWidth = 148f - 10f;
		
		
		if(_itemList.Length > 0)
		{
			node = NGUITools.AddChild(_grid.gameObject,_item);
			GameObject lineItem = node.transform.FindChild("Line1").gameObject;
			
			_itemList[0] =NGUITools.AddChild(node.gameObject,lineItem).GetComponent<AnimalListMiniItemS>();
			
			
			
			
			
			_itemList[0].transform.localPosition = new Vector3(adWidth*-1.5f,55f,0f);
			
			
			
			
			lineItem.SetActive(false);
			
			
			for (int ii = 1 ; ii < _itemList.Length ; ii++)
			{
				// Same paging as the equip list: eight cells per page, four per row 138 units
				// apart, with a new page at each multiple of eight.
				int imod = ii % 8;
				if (imod == 0)
				{
					node = NGUITools.AddChild(_grid.gameObject,_item);
					_itemList[ii] = node.transform.FindChild("Line1").GetComponent<AnimalListMiniItemS>();
					
					_itemList[ii].transform.localPosition = new Vector3( adWidth*(-1.5f + (imod % 4)),55f-182f*(imod/4),0f);
				}
				else
				{
					_itemList[ii] = NGUITools.AddChild(node.gameObject,_itemList[0].gameObject).GetComponent<AnimalListMiniItemS>();
					
					_itemList[ii].transform.localPosition = new Vector3( adWidth*(-1.5f + (imod % 4)),55f-182f*(imod/4),0f);
				}
			}
			
		}
		

		int ii2 = 0;


		// Walks the slot data in the order haveData was built, so ii2 matches the cells; entries
		// with _useCount 0 lose their used marker.
		foreach(SynthesisAinmalItem info in PopupSynthesis.instance._animalSlotData)
		{
			if(info._useCount == 0)
			{
				DestroyImmediate(_itemList[ii2]._used.gameObject);
				_itemList[ii2]._used = null;
			}
			else
			{
				_itemList[ii2]._used.spriteName = "synthesisSelect";
			}

			_itemList[ii2]._powerCount.text = "x" + info._info.upgrade;
			
			
			_itemList[ii2]._animalTexture.mainTexture = Resources.Load("Texture/Animal/" + info._info._type.ToString()) as Texture;
			_itemList[ii2]._animalTexture.MakePixelPerfect();
			_itemList[ii2]._animalTexture.cachedTransform.localScale *= 0.55f;
			
			
			_itemList[ii2]._bg.spriteName = "animalListBg" + info._info.classInfo;
			_itemList[ii2]._bg.MakePixelPerfect();
			
			_itemList[ii2]._animalName.text = LanguagePack.GetString("AnimalName_" + info._info.no);
			
			// Both indices equal the cell position, which is the entry's position in
			// _animalSlotData.
			_itemList[ii2]._indexInfo = ii2;
			_itemList[ii2]._indexBtn = ii2;
			
			
			_itemList[ii2]._info.text = PopupUpgradeShopN.GetAnimalInfoString(info._info, false);
			
			
			// With no property, powerCount sits at y -28 and the info text at -60 + 12 = -48. With
			// a first property, yydiff becomes -7, so powerCount moves to -15 and the info text to
			// -53, in a 120 by 34 box.
			float yydiff = -12f;

			if(info._info._property > 0)
			{
				yydiff += 5f;
				_itemList[ii2]._textBg.SetDimensions(120,34);
				_itemList[ii2]._powerCount.transform.localPosition = new Vector3(51,-15,-6f);
			}
			else
			{
				_itemList[ii2]._powerCount.transform.localPosition = new Vector3(51,-28,-6f);
			}
			
			_itemList[ii2]._info.transform.localPosition = new Vector3(-57,-60-yydiff,-6f);



			// A second property shrinks the font to 17, grows the box to 120 by 45 and lifts
			// powerCount to y -5, keeping the info position set above.
			if(info._info._property2 > 0)
			{
				_itemList[ii2]._info.fontSize = 17;
				_itemList[ii2]._textBg.SetDimensions(120,45);
				_itemList[ii2]._powerCount.transform.localPosition = new Vector3(51,-5,-6f);
			}
			
			
			ii2++;
		}
		
		

		
		
		
		
		
		
		
		
		// 해제만들기
		if (_itemList.Length > 0 && isEquip)
		{
			
			
			
			
			
			// _indexInfo -1 marks the clear cell; its count, text box, info and used marker are
			// removed.
			_itemList[_itemList.Length-1]._indexInfo = -1;
			
			_itemList[_itemList.Length-1]._animalTexture.mainTexture = Resources.Load("Texture/UI/x") as Texture;
			_itemList[_itemList.Length-1]._animalTexture.MakePixelPerfect();
			
			_itemList[_itemList.Length-1]._animalTexture.MakePixelPerfect();
			
			if (Global.systemLanguage == SystemLanguage.Korean)
			{
				_itemList[_itemList.Length-1]._animalName.text = "해제";
			}
			else
			{
				_itemList[_itemList.Length-1]._animalName.text ="NONE";
			}
			
			
			_itemList[_itemList.Length-1]._bg.spriteName = "animalListBg";
			_itemList[_itemList.Length-1]._bg.MakePixelPerfect();
			
			
			
			
			Destroy(_itemList[_itemList.Length-1]._powerCount.gameObject);
			Destroy(_itemList[_itemList.Length-1]._textBg.gameObject);
			
			Destroy(_itemList[_itemList.Length-1]._info.gameObject);
			
			
			if(_itemList[_itemList.Length-1]._used != null)
				DestroyImmediate(_itemList[_itemList.Length-1]._used.gameObject);
			
			
			
			
			
			
		}
		





		_grid.Reposition();











	}




	void Update()
	{
		
	}



	public void BtnClose()
	{

		PopupBaseDestroy(false);
	}

	

}
