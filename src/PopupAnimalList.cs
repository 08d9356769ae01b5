/*
 * Shows every animal that is open or upgraded as pages of up to twelve cells, with a summon button
 * whose price label gives way to a wobbling free icon while a free summon is on. Start positions
 * the popup and calls PopupBaseStart, whose opening fade later triggers ActionLoad by name.
 * ActionLoad builds and fills the cells, applies Reflesh's styling and moves the upgrade shop
 * aside. SetClose puts the shop back where ActionLoad found it before fading this popup out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



// 동물도감
public class PopupAnimalList : PopupBase
{


	public UIGrid _grid;
	public UILabelShadowOutline _title;


	public UILabel _cherryPrice;


	public UISprite _btnText;
	public UISprite _btnEvent;


	public UISprite _summonsCherry;
	UISprite _summonsFreeIcon;

	[NonSerialized]
	public List<AnimalListItem> _itemList_ = new List<AnimalListItem>();


	private Vector3 temp_shop = Vector3.zero;



	public static PopupAnimalList _instance = null;
	void Awake()
	{
		_instance = this;

		_cherryPrice.text = Global._summonsPrice.ToString();
	}


	void OnDestroy()
	{
		_instance = null;
	}


	/// <summary>
	/// Keeps the price area in step with PopupUpgradeShopN.freeSummon. Repeated calls create the
	/// free icon once and remove it once the flag clears.
	/// </summary>
	public void RefleshEventSummon()
	{
		if (PopupUpgradeShopN.freeSummon)
		{
			if (_summonsFreeIcon == null)
			{
				// The free icon is a copy of the cherry sprite under the same parent, placed at x
				// 0 so Update can wobble it around the centre.
				_summonsFreeIcon = ( Instantiate(_summonsCherry.gameObject) as GameObject ).GetComponent<UISprite>();
				_summonsFreeIcon.transform.parent = _summonsCherry.transform.parent;
				Vector3 pos = _summonsCherry.transform.localPosition;
				pos.x = 0f;
				_summonsFreeIcon.transform.localPosition = pos;
				_summonsFreeIcon.spriteName = "free_e";
				_summonsFreeIcon.MakePixelPerfect();
			}
		
			_cherryPrice.text = "";
		}
		else
		{
			if (_summonsFreeIcon != null)
			{
				UnityEngine.Object.Destroy(_summonsFreeIcon.gameObject);
				_summonsFreeIcon = null;
			}
			_cherryPrice.text = Global._summonsPrice.ToString();
		}
	}


	void Start()
	{
		if(!Global._summonsPriceNorEvent && !PopupUpgradeShopN.freeSummon)
			Destroy(_btnEvent.gameObject);


		RefleshEventSummon();

		// Passing true to PopupBaseStart keeps this fixed z of 700 instead of the stacked depth.
		transform.localPosition = new Vector3(0f,0f,700f);
		
		PopupBaseStart(true);	
	}



	/// <summary>
	/// Restyles each cell from the level data at its _index. Unowned animals (upgrade 0 or less)
	/// get a half-transparent black tint, a label such as X3 shows only above level 1, and the new
	/// marker is removed unless the animal is still new and unupgraded.
	/// </summary>
	public void Reflesh()
	{

		foreach (AnimalListItem info in _itemList_)
		{
			
	
			AnimalInfo ani = Global.instance._animalLevelData[info._index];

			if (ani.upgrade <= 0)
			{
				info._animalTexture.color = new Color(0f,0f,0f,0.5f);

			}
			else 
			{
				info._animalTexture.color = Color.white;
	
			}



			if(ani.upgrade > 1)
			{
				info._upgrade.enabled = true;
				info._upgrade.text = "X" + ani.upgrade;
			}
			else info._upgrade.enabled = false;


			
			if (info._gift != null)
			{
				if(ani.isNew && ani.upgrade == 0)
				{
					// 다른 경우의 신규
				}
				else
				{
					DestroyImmediate(info._gift);
					info._gift = null;
				}
			}


		}
		


	}
	

	void ActionLoad()
	{
		GameObject _item = (GameObject)Resources.Load("Prefab/AnimalListItem");


		int animalCount = 0;

		foreach(AnimalInfo info in Global.instance._animalLevelDataOrder)
		{
			if (info.open || info.upgrade  > 0)
			{
				animalCount++;
			}
		}


		int totalAnimalCount = animalCount;



		// At most five pages of twelve cells, so only the first 60 qualifying animals get a cell;
		// the fill loop stops there.
		for( int i = 0 ; i < 5 ; ++i )
		{
			if(totalAnimalCount <= 0) break;

			GameObject node = NGUITools.AddChild(_grid.gameObject,_item);

			AnimalListItem nodeItem = node.transform.FindChild("Line" + 1).GetComponent<AnimalListItem>();


			nodeItem._waitFrame = i;
			
			
			_itemList_.Add(nodeItem);

			totalAnimalCount--;

			for( int j = 1 ; j < 12 ; ++j )
			{
				if(totalAnimalCount <= 0) break;
				AnimalListItem nodeItem2 = NGUITools.AddChild(node.gameObject,nodeItem.gameObject).GetComponent<AnimalListItem>();
				_itemList_.Add(nodeItem2);

				// Clones go four per row: j 5 gives column 1, row 1, so x = -210 + 140 = -70 and y
				// = 240 - 196 = 44. Cell 0 keeps the prefab's position.
				nodeItem2.transform.localPosition = new Vector3((-210f + 140f* (j%4) ),240f - 196f * (j/4),0f);

				nodeItem2._waitFrame = i;


				totalAnimalCount--;
			}
		}



		int ii = 0;
		
		// Same filter and order as the count, so the k-th qualifying animal lands in cell k.
		foreach(AnimalInfo info in Global.instance._animalLevelDataOrder)
		{
			if (info.open || info.upgrade  > 0)
			{
				if (ii >= _itemList_.Count) break;
				_itemList_[ii]._index = info._orderHelpIndex;
				if(info.classInfo == 4)	_itemList_[ii]._bg.spriteName = "animalListBg" + info.classInfo;
				else _itemList_[ii]._bg.spriteName = "animalListBg" + info.classInfo;
				_itemList_[ii]._bg.MakePixelPerfect();
				_itemList_[ii]._animalName.text = LanguagePack.GetString("AnimalName_" + info.no);
		
				if(info._cost <= 0)
					DestroyImmediate(_itemList_[ii]._gem);


				// New, unupgraded animals get a badge bobbing between y 55 and 50 every half
				// second; others lose it.
				if ( info.isNew && info.upgrade == 0)
				{
  					_itemList_[ii]._gift.material = null;
					_itemList_[ii]._gift.mainTexture = (Texture2D)Resources.Load("Texture/new");
					_itemList_[ii]._gift.MakePixelPerfect();

					TweenPosition twp = _itemList_[ii]._gift.GetComponent<TweenPosition>();
					twp.from = new Vector3(35f, 55f, -4f);
					twp.to = new Vector3(35f, 50f, -4f);
					twp.duration = 0.5f;



				}
				else
				{
					DestroyImmediate(_itemList_[ii]._gift);
					_itemList_[ii]._gift = null;
				}

				ii++;
			}
		}


		Reflesh();



		_grid.Reposition();



		// Saved before the shop is moved 3000 units right, since SetClose restores from temp_shop.
		temp_shop = PopupUpgradeShopN._instance.transform.localPosition;
        PopupUpgradeShopN._instance.transform.localPosition = new Vector3(3000f,0f,temp_shop.z);
	}
	



	void Update()
	{
		if (_summonsFreeIcon != null)
		{
			Vector3 pos = _summonsFreeIcon.cachedTransform.localPosition;
			// Swings the icon between x -3 and 3, about 1.6 times per second.
			pos.x = Mathf.Sin(Time.time * 10f) * 3f;
			_summonsFreeIcon.cachedTransform.localPosition = pos;
		}

	}



	public void BtnClose()
	{
		if(PopupAnimalDetail._instance != null) return;
		if(PopupEquip._instance != null) return;



		SetClose();



	}


	public void SetClose()
	{
		
		PopupUpgradeShopN._instance.transform.localPosition = temp_shop;
		
		PopupBaseDestroy(false);
	}


	void BtnSummons()
	{
		// A free summon opens the summon window even without enough cherries.
		if (Global._allCherryCount >= Global._summonsPrice ||  PopupUpgradeShopN.freeSummon)
		{
			TopUIManager.instance.OpenAniSummWindow();
		}
		else
		{
			TopUIManager.instance.OpenCherryEmpty();
		}
	}
}
