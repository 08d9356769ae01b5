/*
 * Lets the player pick what goes into the slot chosen in PopupUpgradeShopN. When _slotIndex is 3
 * it lists boss monsters from Global's monster data; otherwise it lists every animal with an
 * upgrade above 0. ActionLoad, sent by name when PopupBase's opening fade ends, sizes _itemList,
 * lays the cells out as pages of eight, fills each cell and grey-tints the current choice. When
 * something is equipped, an extra last cell becomes an unequip entry. Both branches share this
 * layout and filling order and differ in data source, icons and text box sizes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



// 동물 리스트 (장착용)
public class PopupAnimalListMini : PopupBase
{


	public UIGrid _grid;
	public UILabelShadowOutline _title;
	
	[NonSerialized]
	public AnimalListMiniItem[] _itemList;



	public static PopupAnimalListMini _instance = null;
	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start()
	{
		PopupBaseStart(false);

		_title.text = LanguagePack.GetString("SelectAnimalTitle");
		
		
	}

	void OnDestroy()
	{
		_instance = null;
	}



	void ActionLoad()
	{


		if(PopupUpgradeShopN._slotIndex == 3) // 보스 전용일때
		{

			GameObject _item = (GameObject)Resources.Load("Prefab/AnimalListMiniItem");


			MonsterData selectBoss = null;

			// Global.bossSlot is one-based; 0 or a value past the end of the monster list leaves
			// no selected boss.
			if(Global.bossSlot > 0 && Global.instance._monsterData.Count >= Global.bossSlot)
				selectBoss =  Global.instance._monsterData[Global.bossSlot-1];



			// 장착한 동롤이 있는나?
			bool isEquip = false;
			if(Global.bossSlot >= 1)
				isEquip = true;

			if(selectBoss == null) isEquip = false;



			if(Global._bossCount <= 0) return;



			if(isEquip)
			{
				// The extra element becomes the unequip cell filled in at the end.
				_itemList = new AnimalListMiniItem[Global._bossCount+1];
			}
			else
			{
				_itemList = new AnimalListMiniItem[Global._bossCount];
			}



			GameObject node = null;


			// Cell pitch of 138 units; the four columns sit at -207, -69, 69 and 207.
			float adWidth = 148f - 10f;


			if(_itemList.Length > 0)
			{
				node = NGUITools.AddChild(_grid.gameObject,_item);
				// Line1 is a template: the first cell is cloned from it, and the template is then
				// hidden.
				GameObject lineItem = node.transform.FindChild("Line1").gameObject;

				_itemList[0] =NGUITools.AddChild(node.gameObject,lineItem).GetComponent<AnimalListMiniItem>();



				_itemList[0].transform.localPosition = new Vector3(adWidth*-1.5f,55f,0f);
				_itemList[0]._monster = true;
				_itemList[0].name = "animalItem" + 0;
				
				lineItem.SetActive(false);


				for (int ii = 1 ; ii < _itemList.Length ; ii++)
				{
					// Eight cells per page in two rows of four. For ii 5: imod 5 gives column 1,
					// row 1, so x = 138 * -0.5 = -69 and y = 55 - 182 = -127. At ii 8, 16 and so
					// on, a new page starts and its own Line1 is used directly.
					int imod = ii % 8;
					if (imod == 0)
					{
						node = NGUITools.AddChild(_grid.gameObject,_item);
						_itemList[ii] = node.transform.FindChild("Line1").GetComponent<AnimalListMiniItem>();

						_itemList[ii].transform.localPosition = new Vector3( adWidth*(-1.5f + (imod % 4)),55f-182f*(imod/4),0f);
					}
					else
					{
						// Later cells on a page are copies of cell 0 and carry over whatever cell
						// 0 holds at this point.
						_itemList[ii] = NGUITools.AddChild(node.gameObject,_itemList[0].gameObject).GetComponent<AnimalListMiniItem>();

						_itemList[ii].transform.localPosition = new Vector3( adWidth*(-1.5f + (imod % 4)),55f-182f*(imod/4),0f);
					}

					_itemList[ii]._monster = true;
					_itemList[ii].name = "animalItem" + ii;
				}

			}



			for (int ii = 0 ; ii < Global._bossCount ; ii++)
			{
				// Boss cells map one to one onto _monsterData by position, so _indexAnimal equals
				// the cell number.
				_itemList[ii]._index = ii;
				_itemList[ii]._indexAnimal = ii;
			}



			Color chooseColor = new Color(0.7f,0.7f,0.7f);





			
			// Leaves out the unequip cell, which has no monster behind it.
			int animelListLength = _itemList.Length;


			if(isEquip)
			{
				animelListLength = _itemList.Length-1;

			}

			for (int ii = 0 ; ii < animelListLength ; ii++)
			{
				MonsterData mData = Global.instance._monsterData[_itemList[ii]._indexAnimal];


				// The used marker stays only on the cell at the equipped boss position and is
				// greyed when it is the selected boss.
				if(Global.bossSlot-1 != ii)
				{
					DestroyImmediate(_itemList[ii]._used.gameObject);
					_itemList[ii]._used = null;
				}
				else
				{
					if(mData == selectBoss)
					{
						_itemList[ii]._used.color = chooseColor;
					}
				}


				int bossmonsterIndex = Global.instance._monsterData[ii].index;

				// Named bosses take their texture number from the cell position, others from their
				// own index, both padded to three digits: ii 4 gives m005, and index 11 gives 012.
				if(bossmonsterIndex == -1) // 네임드
				{
					_itemList[ii]._animalTexture.mainTexture = Resources.Load("Texture/Boss/m" + string.Format("{0:D3}", ( ii + 1))) as Texture;
				}
				else
				{
					_itemList[ii]._animalTexture.mainTexture = Resources.Load("Texture/Boss/" + string.Format("{0:D3}", ( bossmonsterIndex + 1))) as Texture;
				}



				_itemList[ii]._animalTexture.MakePixelPerfect();
				_itemList[ii]._animalTexture.cachedTransform.localScale *= 0.8f;

				_itemList[ii]._bg.spriteName = "monsterListBg";
				_itemList[ii]._bg.MakePixelPerfect();

				if(bossmonsterIndex == -1)
				{
					_itemList[ii]._animalName.text = Global.instance._monsterData[ii]._name;
				}
				else
				{
					// Picks the EString value that lies bossmonsterIndex steps after eBossName00.
					_itemList[ii]._animalName.text = Global.instance.GetString(EString.eBossName00 + bossmonsterIndex);
				}



				// A throwaway AnimalInfo flagged tempMonster carries the monster's stats so
				// GetAnimalInfoString can format them like an animal's.
				AnimalInfo info = new AnimalInfo();
				info.tempMonster = true;
				info.power = mData.power;
				info._property = (AnimalProperty)mData.property;
				info.propertyPower =(int) mData.propertyPower;

				info.upgrade = mData.upgrade;
				


				_itemList[ii]._powerCount.text = PopupUpgradeShopN.GetAnimalInfoString(info, false);


				// The current boss is greyed, marked _select, and its text is rebuilt with the
				// second argument true.
				if(mData == selectBoss)
				{

					_itemList[ii]._animalTexture.color = chooseColor;
					_itemList[ii]._animalName.color = chooseColor;
					_itemList[ii]._bg.color = chooseColor;
					_itemList[ii]._powerCount.color = chooseColor;
					
					_itemList[ii]._select = true;
					
					
					
					
					_itemList[ii]._powerCount.text = PopupUpgradeShopN.GetAnimalInfoString(info, true);
	

				}





				if(mData.property > 0)
				{
					// A monster with a property gets a taller 124 by 57 text background.
					_itemList[ii]._textBg.SetDimensions(124,57);
				}
	

			}

			


			// 해제만들기
			if (_itemList.Length > 0 && isEquip)
			{
				// _indexAnimal -1 marks the unequip cell; its stat text, background and used
				// marker are removed.
				_itemList[_itemList.Length-1]._indexAnimal = -1;
                
				_itemList[_itemList.Length-1]._animalTexture.mainTexture = Resources.Load("Texture/UI/x") as Texture;
				_itemList[_itemList.Length-1]._animalTexture.MakePixelPerfect();
				
				_itemList[_itemList.Length-1]._animalTexture.MakePixelPerfect();
	
			
				_itemList[_itemList.Length-1]._animalName.text =LanguagePack.GetString("Unequip");



				_itemList[_itemList.Length-1]._bg.spriteName = "animalListBg";
				_itemList[_itemList.Length-1]._bg.MakePixelPerfect();




				// Destroy takes effect at the end of the frame, while the used marker below is
				// removed at once.
				Destroy(_itemList[_itemList.Length-1]._powerCount.gameObject);
				Destroy(_itemList[_itemList.Length-1]._textBg.gameObject);


				if(_itemList[_itemList.Length-1]._used != null)
					DestroyImmediate(_itemList[_itemList.Length-1]._used.gameObject);





			}

			

			_grid.Reposition();
		
		
		}


		else
		{



			List<AnimalInfo> canUseListData = new List<AnimalInfo>();



			GameObject _item = (GameObject)Resources.Load("Prefab/AnimalListMiniItem");





			BlockType selecttype = BlockType.none;
			// selecttype is the type of the animal in the chosen slot, or none when that slot's
			// index is below 0.
			if(Global.instance._animalSlotData[PopupUpgradeShopN._slotIndex]._index >= 0)
			{

				selecttype = Global.instance._animalLevelData[Global.instance._animalSlotData[PopupUpgradeShopN._slotIndex]._index]._type;
			}





			bool isEquip = false;

			int i = 0;
			foreach(AnimalInfo info in Global.instance._animalLevelDataOrder)
			{
				if(info.upgrade > 0)
				{
					// temp records the animal's position among all ordered animals, including
					// those not listed.
					info.temp = i;
					canUseListData.Add(info);
					

					// isEquip turns on when any listed animal sits in a slot and differs in type
					// from the chosen slot's animal; an empty chosen slot turns it off again
					// below.
					if(info.slot >= 0)	// 장착한 동물이 있으면
					{
						if(info._type != selecttype)
						{
							isEquip = true;

						}
					}



			    }
				i++;
			}





			if(selecttype == BlockType.none)
				isEquip = false;




			if(canUseListData.Count <= 0) return;




			if(canUseListData.Count > 0)
			{
				if(isEquip)
				{
					_itemList = new AnimalListMiniItem[canUseListData.Count+1];
				}
				else
				{
					_itemList = new AnimalListMiniItem[canUseListData.Count];
				}
			}




			GameObject node = null;


			float adWidth = 148f - 10f;


			if(_itemList.Length > 0)
			{
				node = NGUITools.AddChild(_grid.gameObject,_item);
				GameObject lineItem = node.transform.FindChild("Line1").gameObject;

				_itemList[0] =NGUITools.AddChild(node.gameObject,lineItem).GetComponent<AnimalListMiniItem>();

				_itemList[0].transform.localPosition = new Vector3(adWidth*-1.5f,55f,0f);
				_itemList[0].name = "animalItem" + 0;




				
				lineItem.SetActive(false);


				for (int ii = 1 ; ii < _itemList.Length ; ii++)
				{
					int imod = ii % 8;
					if (imod == 0)
					{
						node = NGUITools.AddChild(_grid.gameObject,_item);
						_itemList[ii] = node.transform.FindChild("Line1").GetComponent<AnimalListMiniItem>();

						_itemList[ii].transform.localPosition = new Vector3( adWidth*(-1.5f + (imod % 4)),55f-182f*(imod/4),0f);
					}
					else
					{
						_itemList[ii] = NGUITools.AddChild(node.gameObject,_itemList[0].gameObject).GetComponent<AnimalListMiniItem>();

						_itemList[ii].transform.localPosition = new Vector3( adWidth*(-1.5f + (imod % 4)),55f-182f*(imod/4),0f);
					}

					_itemList[ii].name = "animalItem" + ii;
				}

			}








			 i = 0;
			for (int ii = 0 ; ii < canUseListData.Count ; ii++)
			{
				_itemList[ii]._index = ii;
				// i and ii advance together, so cell ii shows canUseListData[ii].
				_itemList[ii]._indexAnimal = canUseListData[i]._orderHelpIndex;
				i++;
			}







			Color chooseColor = new Color(0.7f,0.7f,0.7f);





			
			int animelListLength = _itemList.Length;


			if(isEquip)
			{
				animelListLength = _itemList.Length-1;

			}

			
			for (int ii = 0 ; ii < animelListLength ; ii++)
			{
				// The used marker is removed for animals in no slot and greyed for the one whose
				// type matches the chosen slot.
				AnimalInfo animalData = Global.instance._animalLevelData[_itemList[ii]._indexAnimal];

				// 사용여부 검사(어느 슬롯에 껴져 있는가?)
				if(animalData.slot < 0)
				{
					DestroyImmediate(_itemList[ii]._used.gameObject);
					_itemList[ii]._used = null;
				}
				else
				{
					if(animalData._type == selecttype)
					{
						_itemList[ii]._used.color = chooseColor;
					}
				}






				
				_itemList[ii]._animalTexture.mainTexture = Resources.Load("Texture/Animal/" + animalData._type.ToString()) as Texture;
				_itemList[ii]._animalTexture.MakePixelPerfect();
				// Animal icons shrink to 0.55 of pixel size, against 0.8 for bosses.
				_itemList[ii]._animalTexture.cachedTransform.localScale *= 0.55f;


				_itemList[ii]._bg.spriteName = "animalListBg" + animalData.classInfo;
				_itemList[ii]._bg.MakePixelPerfect();

				_itemList[ii]._animalName.text = LanguagePack.GetString("AnimalName_" + animalData.no);

				_itemList[ii]._powerCount.text = PopupUpgradeShopN.GetAnimalInfoString(animalData, false);



				if(animalData._type == selecttype)
				{

					_itemList[ii]._animalTexture.color = chooseColor;
					_itemList[ii]._animalName.color = chooseColor;
					_itemList[ii]._bg.color = chooseColor;
					_itemList[ii]._powerCount.color = chooseColor;
					
					_itemList[ii]._select = true;
					
					
					
					
					_itemList[ii]._powerCount.text = PopupUpgradeShopN.GetAnimalInfoString(animalData, true);
	

				}

				





				// A first property sets a 124 by 40 box; a second property overrides it with 124
				// by 57 and a 17-point font.
				if(animalData._property > 0)
				{
					_itemList[ii]._textBg.SetDimensions(124,40);
				}

				if(animalData._property2 > 0)
				{
					_itemList[ii]._powerCount.fontSize = 17;
					_itemList[ii]._textBg.SetDimensions(124,57);
				}
				


			}






			


			// 해제만들기
			if (_itemList.Length > 0 && isEquip)
			{
				// Built the same way as the unequip cell in the boss branch.
				_itemList[_itemList.Length-1]._indexAnimal = -1;
                
				_itemList[_itemList.Length-1]._animalTexture.mainTexture = Resources.Load("Texture/UI/x") as Texture;
				_itemList[_itemList.Length-1]._animalTexture.MakePixelPerfect();
				
				_itemList[_itemList.Length-1]._animalTexture.MakePixelPerfect();
	
			
				_itemList[_itemList.Length-1]._animalName.text =LanguagePack.GetString("Unequip");



				_itemList[_itemList.Length-1]._bg.spriteName = "animalListBg";
				_itemList[_itemList.Length-1]._bg.MakePixelPerfect();




				Destroy(_itemList[_itemList.Length-1]._powerCount.gameObject);
				Destroy(_itemList[_itemList.Length-1]._textBg.gameObject);


				if(_itemList[_itemList.Length-1]._used != null)
					DestroyImmediate(_itemList[_itemList.Length-1]._used.gameObject);





			}





			_grid.Reposition();
		}
	}




	void Update()
	{
		
	}



	public void BtnClose()
	{

		PopupBaseDestroy(false);
	}

	

}
