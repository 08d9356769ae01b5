/*
 * Builds a popup where the player picks a tier (Platinum, Gold or Silver) and fills up to five
 * slots with owned animals of that tier until a target count from Global is met, then pays
 * cherries or gems to combine them. Start creates three tier buttons and five slots, and a tier
 * button calls StateChange, which rebuilds the candidate list in _animalSlotData and auto-fills
 * the slots. SlotSelect and SlotRemove then edit the one slot named by slotSelectIndex, keeping
 * _selectAnimalCount and each candidate's _useCount in step with the slot counts, and
 * RefleshAnimal redraws everything after each change. Confirming runs BtnCombine, then an optional
 * warning, BtnCombineStart's price popup and finally PopupCombine, which hands the slot contents
 * to PopupAniSynthesis.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupSynthesis : PopupBase
{	
	public UIGrid _grid;
	public GameObject _item;
	
	public UILabel _conditionText;
	
	public UIGrid _lvGrid;
	public GameObject _lvItem;
	
	public UIButtonPoko _btnSynthesis;
	
	/// <summary>
	/// Destroyed in Start unless Global._isSynEvent is set.
	/// </summary>
	public UISprite _event;

	[System.NonSerialized]
	private List<SynthesisItem> _itemList = new List<SynthesisItem>();
	[System.NonSerialized]
	private List<SynItem> _lvItemList = new List<SynItem>();
	[System.NonSerialized]
	public List<SynthesisAinmalItem> _animalSlotData = new List<SynthesisAinmalItem>();

	/// <summary>
	/// Static, so Awake resets it to None to start each popup with no tier chosen.
	/// </summary>
	public static LevelTypeN lvType = LevelTypeN.None;
	/// <summary>
	/// Total units placed across all slots.
	/// </summary>
	private int _selectAnimalCount = 0;
	/// <summary>
	/// Units needed for the current tier, taken from Global in StateChange.
	/// </summary>
	private int _targetAnimalCount = 0;
	/// <summary>
	/// Sum of upgrade over all candidates of the tier, i.e. every unit that could be placed.
	/// </summary>
	private int _allAnimalCount = 0;

	[System.NonSerialized]
	public int slotSelectIndex = 0;
	
	public PopupSynthesis()
	{
	}

	private Color deSelectColor = new Color(0.6f, 0.6f, 0.6f);
		
	public static PopupSynthesis instance = null;
	void Awake()
	{
		instance = this;
		lvType = LevelTypeN.None;
	}
		
	// Use this for initialization
	IEnumerator Start()
	{
		if(Global._isSynEvent)
		{
			
		}
		else
			Destroy(_event.gameObject);
			

		// Combine stays off until RefleshAnimal finds the target reached.
		_btnSynthesis.collider.enabled = false;
		_btnSynthesis.color = deSelectColor;

		_conditionText.text = Global.instance.GetString(EString.eSynthesis_SelectAnimal);

		// Both lists must exist before StateChange, which indexes _lvItemList[0..2] and
		// _itemList[0..4].
		AddLvItem();
		AddItem();

		transform.localPosition = new Vector3(0,0,560);
		PopupBaseStart(true);
		// If lvType is still None from Awake, this returns at its first check, so the popup opens
		// with no tier and no slots filled.
		StateChange(lvType);

		yield return null;
	}

	/// <summary>
	/// Creates the three tier buttons; the texture number is i+1, so button 0 shows Lv1 as
	/// Platinum, 1 shows Lv2 as Gold and 2 shows Lv3 as Silver, with a wider icon for Platinum.
	/// </summary>
	void AddLvItem()
	{
		//1,2,3
		for (int i = 0; i < 3; i++)
		{
			SynItem item =  NGUITools.AddChild(_lvGrid.gameObject, _lvItem).GetComponent<SynItem>();
			_lvItemList.Add(item);

			int rand = i+1;
			_lvItemList[i]._texture.mainTexture = Resources.Load("Texture/Public/Lv" + rand) as Texture;

			if(i == 0)
			{
				_lvItemList[i]._texture.SetDimensions(101, 70);
				_lvItemList[i]._lvType = LevelTypeN.Platinum;
				_lvItemList[i]._txt.spriteName = "pt";
			}
			else if(i == 1)
			{
				_lvItemList[i]._texture.SetDimensions(72, 70);
				_lvItemList[i]._lvType = LevelTypeN.Gold;
				_lvItemList[i]._txt.spriteName = "gd";
			}
			else
			{
				_lvItemList[i]._texture.SetDimensions(72, 70);
				_lvItemList[i]._lvType = LevelTypeN.Silver;
				_lvItemList[i]._txt.spriteName = "sv";
			}
			_lvItemList[i]._txt.MakePixelPerfect();
		}

		_lvGrid.Reposition();
	}

	/// <summary>
	/// Picking the tier already shown returns at once and keeps the current slots. Otherwise it
	/// sets the target, lights the chosen button (white, sprite with "_" suffix) and greys the
	/// other two, then empties all five slots and auto-fills them.
	/// </summary>
	public void StateChange(LevelTypeN in_type)
	{
		if(lvType == in_type)
			return;

		lvType = in_type;
		if(lvType == LevelTypeN.None)
			return;

		// Stays 0 for any tier not listed below.
		_targetAnimalCount = 0;
		if(lvType == LevelTypeN.Silver)
			_targetAnimalCount = Global._synthesisS;
		else if(lvType == LevelTypeN.Gold)
			_targetAnimalCount = Global._synthesisG;
		else if(lvType == LevelTypeN.Platinum)
			_targetAnimalCount = Global._synthesisP;


		for(int i = 0;  i < 3; i++)
		{
			if(lvType == LevelTypeN.Platinum)
			{
				_lvItemList[0]._texture.color = new Color(1.0f,1.0f,1.0f);
				_lvItemList[0]._bg.spriteName = "itemSelectBgS_";
				_lvItemList[0]._bg.color = new Color(1.0f,1.0f,1.0f);

				_lvItemList[1]._texture.color = deSelectColor;
				_lvItemList[1]._bg.spriteName = "itemSelectBgS";
				_lvItemList[1]._bg.color = deSelectColor;

				_lvItemList[2]._texture.color = deSelectColor;
				_lvItemList[2]._bg.spriteName = "itemSelectBgS";
				_lvItemList[2]._bg.color = deSelectColor;
			}		
			else if(in_type == LevelTypeN.Gold)
			{
				_lvItemList[1]._texture.color = new Color(1.0f,1.0f,1.0f);
				_lvItemList[1]._bg.spriteName = "itemSelectBgS_";
				_lvItemList[1]._bg.color = new Color(1.0f,1.0f,1.0f);

				_lvItemList[0]._texture.color = deSelectColor;
				_lvItemList[0]._bg.spriteName = "itemSelectBgS";
				_lvItemList[0]._bg.color = deSelectColor;

				_lvItemList[2]._texture.color = deSelectColor;
				_lvItemList[2]._bg.spriteName = "itemSelectBgS";
				_lvItemList[2]._bg.color = deSelectColor;
			}
			else if(in_type == LevelTypeN.Silver)
			{
				_lvItemList[2]._texture.color = new Color(1.0f,1.0f,1.0f);
				_lvItemList[2]._bg.spriteName = "itemSelectBgS_";
				_lvItemList[2]._bg.color = new Color(1.0f,1.0f,1.0f);					

				_lvItemList[0]._texture.color = deSelectColor;
				_lvItemList[0]._bg.spriteName = "itemSelectBgS";
				_lvItemList[0]._bg.color = deSelectColor;

				_lvItemList[1]._texture.color = deSelectColor;
				_lvItemList[1]._bg.spriteName = "itemSelectBgS";
				_lvItemList[1]._bg.color = deSelectColor;
			}
		}

		SynthesisAinmalItemComparer comp = new SynthesisAinmalItemComparer();
		_animalSlotData.Clear();
		for(int i = 0;  i < 5; i++)
		{
			_itemList[i]._count = 0;
			_itemList[i]._type = BlockType.none;
		}

		_selectAnimalCount = 0;
		_allAnimalCount = 0;
		// Candidates are animals of this tier with upgrade above 0; each counts as upgrade units,
		// e.g. two animals with upgrade 3 and 2 give _allAnimalCount 5.
		foreach(AnimalInfo data in  Global.instance._animalLevelDataOrder)
		{
			if(data.upgrade > 0 && data.classInfo == (int)lvType)
			{
				SynthesisAinmalItem addData = new SynthesisAinmalItem();
				addData._info = data;
				_allAnimalCount += data.upgrade;
				_animalSlotData.Add(addData);
			}
		}
		
		// The sort order decides which animals the auto-fill below uses first.
		_animalSlotData.Sort(comp);
		
		// Greedy fill: slot i takes candidate i one unit at a time until its upgrade runs out or
		// the target is met. Example: target 4 and candidates with upgrade 3 and 2 give slot 0
		// three units, slot 1 one unit, slots 2-4 empty. Only the first five candidates are used.
		for(int i = 0;  i < 5; i++)
		{
			if(_selectAnimalCount >= _targetAnimalCount)
				break;

			if(i < _animalSlotData.Count)
			{
				_itemList[i]._count = 0;
				_itemList[i]._type = _animalSlotData[i]._info._type;

				for(int j = 0; j < _animalSlotData[i]._info.upgrade; j++)
				{
					_itemList[i]._count++;
					_selectAnimalCount++;
					_animalSlotData[i]._useCount++;

					if(_selectAnimalCount >= _targetAnimalCount)
						break;
				}
			}
		}

		RefleshAnimal();
	}
	
	/// <summary>
	/// Empties the selected slot: its count leaves the total, and the first candidate with the same
	/// type gets _useCount 0 so it can be chosen again.
	/// </summary>
	public void SlotRemove()
	{
		_selectAnimalCount -= _itemList[slotSelectIndex]._count;

		for(int i =0 ; i < _animalSlotData.Count; i++)
		{
			if(_animalSlotData[i]._info._type == _itemList[slotSelectIndex]._type)
			{
				_animalSlotData[i]._useCount = 0;
				break;
			}
		}
		
		_itemList[slotSelectIndex]._count = 0;
		_itemList[slotSelectIndex]._type = BlockType.none;
		RefleshAnimal();
	}
	
	/// <summary>
	/// Places candidate in_index into the selected slot. If that animal is already in a different
	/// slot, that slot is emptied first; then the selected slot's current animal, if any, is
	/// released; then units are added one by one until the animal runs out or the total reaches the
	/// target. Example: target 5, total 3 with 2 in the selected slot: releasing leaves 1, and an
	/// animal with upgrade 6 then adds 4.
	/// </summary>
	public void SlotSelect(int in_index)
	{
		if(_animalSlotData[in_index]._useCount > 0)
		{
			for(int i = 0; i < 5; i++)
			{
				if(_animalSlotData[in_index]._info._type == _itemList[i]._type)
				{
					if(i != slotSelectIndex)
					{
						_selectAnimalCount -= _itemList[i]._count;
						_animalSlotData[in_index]._useCount = 0;
						_itemList[i]._count = 0;
						_itemList[i]._type = BlockType.none;
						break;
					}
				}
			}
		}

		if(	_itemList[slotSelectIndex]._count > 0)
		{
			_selectAnimalCount -= _itemList[slotSelectIndex]._count;
			for(int j =0 ; j < _animalSlotData.Count; j++)
			{
				if(_animalSlotData[j]._info._type == _itemList[slotSelectIndex]._type)
				{
					_animalSlotData[j]._useCount = 0;
					break;
				}
			}
			_itemList[slotSelectIndex]._count = 0;
			_itemList[slotSelectIndex]._type = BlockType.none;
		}
		
		_itemList[slotSelectIndex]._type = _animalSlotData[in_index]._info._type;
		
		for(int k = 0; k < _animalSlotData[in_index]._info.upgrade; k++)
		{
			_itemList[slotSelectIndex]._count++;
			_selectAnimalCount++;
			_animalSlotData[in_index]._useCount++;

			if(_selectAnimalCount >= _targetAnimalCount)
				break;
		}

		RefleshAnimal();
	}

	/// <summary>
	/// Creates the five slot widgets and tells each its index; while no tier is chosen they start
	/// disabled and grey.
	/// </summary>
	private void AddItem()
	{
		for (int i = 0; i < 5; i++)
		{
			SynthesisItem item =  NGUITools.AddChild(_grid.gameObject, _item).GetComponent<SynthesisItem>();
			_itemList.Add(item);
			item._animalCount.text = string.Empty;

			item._indexBtn = i;

			if(lvType == LevelTypeN.None)
			{
				item._boxCollider.enabled = false;

				item._btnBg.color = deSelectColor;
				item._btnName.color = item._btnBg.color;
			}
		}

		_grid.Reposition();
	}

	/// <summary>
	/// Redraws each slot: the icon is loaded by the slot type's name under AnimalIcon/, and the
	/// count shows as "x" plus the number, or blank when empty. All slots are re-enabled first so
	/// the checks below start from a clean state.
	/// </summary>
	public void RefleshAnimal()
	{
		for(int i = 0 ; i < _itemList.Count; i++)
		{
			_itemList[i]._animalTexture.material = null;
			_itemList[i]._animalTexture.mainTexture = Resources.Load("AnimalIcon/" + _itemList[i]._type.ToString()) as Texture;
			_itemList[i]._animalTexture.MakePixelPerfect();

			_itemList[i]._boxCollider.enabled = true;
			_itemList[i]._btnBg.color = Color.white;
			_itemList[i]._btnName.color = Color.white;
	
			if(_itemList[i]._count > 0)
			{
				_itemList[i]._animalCount.text = "x" + _itemList[i]._count.ToString();
			}
			else
			{
				_itemList[i]._animalCount.text = string.Empty;				
			}
		}

		// When exactly the target is placed and more units are owned than needed, empty slots are
		// disabled so no other animal can be added. Example: target 4, 6 owned, 4 placed greys
		// empty slots; with only 4 owned they stay enabled.
		if(_selectAnimalCount == _targetAnimalCount)
		{
			if(_allAnimalCount > _targetAnimalCount)
			{
				for(int i = 0 ; i < _itemList.Count; i++)
				{
					if(_itemList[i]._count == 0)
					{
						_itemList[i]._boxCollider.enabled = false;
						_itemList[i]._btnBg.color = deSelectColor;
						_itemList[i]._btnName.color = deSelectColor;
					}
				}		
			}
		}

		if(_selectAnimalCount >= _targetAnimalCount)
		{
			_btnSynthesis.collider.enabled = true;
			_btnSynthesis.color = Color.white;
		}
		else
		{
			_btnSynthesis.collider.enabled = false;
			_btnSynthesis.color = deSelectColor;
		}
				
		// One string takes the tier name in [0] and selected and target counts in [1] and [2]; the
		// other takes the tier name in [0], the next lower tier's name in [1] and the counts in
		// [2] and [3].
		if(lvType == LevelTypeN.None)
			_conditionText.text = Global.instance.GetString(EString.eSynthesis_SelectAnimal);
		else
		{
			if(_selectAnimalCount >= _targetAnimalCount)
			{
				string str = Global.instance.GetString(EString.eSynthesis_NeadAnimal);
				if(lvType == LevelTypeN.Gold)
					str = str.Replace("[0]", "골드");
				else if(lvType == LevelTypeN.Silver)
					str = str.Replace("[0]", "실버");
				else if(lvType == LevelTypeN.Platinum)
					str = str.Replace("[0]", "플래티넘");

				str = str.Replace("[1]", _selectAnimalCount.ToString());
				str = str.Replace("[2]", _targetAnimalCount.ToString());

				_conditionText.text = str;
			}
			else
			{
				string str = Global.instance.GetString(EString.eSynthesis_FullAnimal);
				if(lvType == LevelTypeN.Gold)
					str = str.Replace("[0]", "골드");
				else if(lvType == LevelTypeN.Silver)
					str = str.Replace("[0]", "실버");
				else if(lvType == LevelTypeN.Platinum)
					str = str.Replace("[0]", "플래티넘");

				if(lvType == LevelTypeN.Gold)
					str = str.Replace("[1]", "실버");
				else if(lvType == LevelTypeN.Silver)
					str = str.Replace("[1]", "브론즈");
				else if(lvType == LevelTypeN.Platinum)
					str = str.Replace("[1]", "골드");

				str = str.Replace("[2]", _selectAnimalCount.ToString());
				str = str.Replace("[3]", _targetAnimalCount.ToString());

				_conditionText.text = str;
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Shows the price confirmation; Silver and Gold show a cherry cost, Platinum a gem cost, and
	/// Yes sends PopupCombine to this object. Reached directly from BtnCombine or as the Yes of its
	/// warning popup.
	/// </summary>
	void BtnCombineStart()
	{
		if(lvType == LevelTypeN.Silver || lvType == LevelTypeN.Gold) { //lv 1,2
			PopupMessage p = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eSynthesis_Start), BoxType.eImageText_BuyCherry, "animalBox", false);
			p.receiveObj = gameObject;
			p.functionYes = "PopupCombine";
			if(lvType == LevelTypeN.Gold)
				p._textPrice.text = Global._synthesisG_Cost.ToString();
			else
				p._textPrice.text = Global._synthesisS_Cost.ToString();
            p._textPrice.gameObject.transform.localScale *= 0.9f;
		} else {
			PopupMessage p = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eSynthesis_Start), BoxType.eImageText_Buy, "animalBox", false);
			p.receiveObj = gameObject;
			p.functionYes = "PopupCombine";
			p._textPrice.text = Global._synthesisP_Cost.ToString();
		}
	}

	/// <summary>
	/// Checks the tier's currency first and, if short, opens the matching empty-currency popup and
	/// stops. Then if any filled slot holds one of the listed block types, a warning popup whose
	/// Yes calls BtnCombineStart is shown first.
	/// </summary>
	void BtnCombine()
	{
		if(lvType == LevelTypeN.Silver || lvType == LevelTypeN.Gold) { //lv 1,2
			if(lvType == LevelTypeN.Gold) {
				if(Global._allCherryCount < Global._synthesisG_Cost)
				{
					TopUIManager.instance.OpenCherryEmpty();
					return;
				}
			} else {
				if(Global._allCherryCount < Global._synthesisS_Cost)
				{
					TopUIManager.instance.OpenCherryEmpty();
					return;
				}
			}
		} else {
			if(Global._gemCount < Global._synthesisP_Cost)
			{
				TopUIManager.instance.OpenGemEmpty();
				return;
			}
		}

		bool specialWarning = false;
		for(int i = 0; i < 5; i++)
		{
			if(_itemList[i]._count > 0)
			{
				if(	_itemList[i]._type == BlockType.blockEventRabbit1 ||
					_itemList[i]._type == BlockType.blockFPBear1 ||
					_itemList[i]._type == BlockType.blockChrismas2013 ||
					_itemList[i]._type == BlockType.blockYonha ||
					_itemList[i]._type == BlockType.blockDaywhite ||
					_itemList[i]._type == BlockType.block1000 ||
					_itemList[i]._type == BlockType.blockUnicorn ||
					_itemList[i]._type == BlockType.blockWC ) {
					specialWarning = true;
					break;
				}
			}
				
		}

		if(specialWarning) {
			PopupMessage p = TopUIManager.instance.OpenPopupMessage("INFO", Global.instance.GetString(EString.eSynthesis_Warning), BoxType.eAllText_OK);
			p.receiveObj = gameObject;
			p.functionYes = "BtnCombineStart";
		} else {
			BtnCombineStart();
		}
	}

	/// <summary>
	/// Copies all five slots, empty ones included, into PopupAniSynthesis._sListData in slot order.
	/// Only filled slots get _info, found by matching type in _animalLevelDataOrder. Then opens the
	/// synthesis animation popup and closes this one.
	/// </summary>
	void PopupCombine()
	{
		PopupAniSynthesis._sListData.Clear();

		for(int i = 0; i < 5; i++)
		{
			SynthesisAinmalItem item = new SynthesisAinmalItem();
			item._useCount = _itemList[i]._count;

			if(item._useCount > 0)
			{
				foreach(AnimalInfo info  in Global.instance._animalLevelDataOrder)
				{
					if(info._type == _itemList[i]._type)
					{
						item._info = info;
						break;
					}
				}
			}

			PopupAniSynthesis._sListData.Add(item);
		}

		TopUIManager.instance.OpenPopupAniSynthesis();
		BtnClose();
	}
	
	public void BtnClose()
	{
		PopupBaseDestroy(false);
	}
}
