/*
 * Handles a tap in the small slot-picker list. BtnClick sends one server command chosen by the
 * case, and the matching callback updates the shared slot tables, refreshes the upgrade shop and
 * closes the picker. The slot being edited is PopupUpgradeShopN._slotIndex, and the two tables
 * point at each other: _animalSlotData[slot]._index names the animal, and that animal's
 * _animalLevelData slot names the slot back. Each callback closes the picker and plays a sound
 * whether or not the server reported success (result 1).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AnimalListMiniItem : MonoBehaviour
{
  public UITexture _animalTexture;
  public UISprite _textBg;
  public UILabel _powerCount;
  public UISprite _bg;
  public UISprite _used;
  public UILabel _animalName;

  [NonSerialized]
  public int _index;
  [NonSerialized]
  public int _indexAnimal;
  [NonSerialized]
  public bool _select;
  [NonSerialized]
  public bool _monster;

  void BtnClick()
  {
		// _select blocks repeat taps; nothing here resets it, so one item sends at most one
		// request.
		if (_select)
		  return;
		
    _select = true;
    
    Dictionary<string,object> req;
    
    if(_monster)
    {
      req = new Dictionary<string, object>();
		  // The boss list index is sent plus one.
		  req.Add("blabla", "" + (_indexAnimal + 1));
		  
		  CommandManager.instance.AddCommand("shop/slotboss.nhn", 
			  req, 
			  CommandDelegate_Monster, true);
    }
    else
    {
	    // An _indexAnimal of -1 empties the slot: the request names the animal now in it, with
	    // slot -1.
	    if (this._indexAnimal == -1)
	    {
	      req = new Dictionary<string, object>();
	      req.Add("ano", "" + (int)Global.instance._animalLevelData[Global.instance._animalSlotData[PopupUpgradeShopN._slotIndex]._index]._type);
	      req.Add("slot", "-1");
        
        CommandManager.instance.AddCommand("play/equipAni.nhn", 
          req, 
          CommandDelegate_Out, true);
	    }
	    else if (Global.instance._animalSlotData[PopupUpgradeShopN._slotIndex]._index < 0)
	    {
	      req = new Dictionary<string, object>();
	      req.Add("ano", "" + (int)Global.instance._animalLevelData[this._indexAnimal]._type);
	      req.Add("slot", "" + PopupUpgradeShopN._slotIndex);
        
        CommandManager.instance.AddCommand("play/equipAni.nhn", 
          req, 
          CommandDelegate_In, true);
	    }
	    else
	    {
	      req = new Dictionary<string, object>();
	      req.Add("ano", "" + (int)Global.instance._animalLevelData[this._indexAnimal]._type);
	      req.Add("slot", "" + PopupUpgradeShopN._slotIndex);
        
        CommandManager.instance.AddCommand("play/equipAni.nhn", 
          req, 
          CommandDelegate_Change, false);
	    }
		}
  }

  IEnumerator CommandDelegate_Out(int in_result, string in_data)
  {
    if(in_result == 1)
    {
      // The outgoing animal is found through the slot entry, so its slot is cleared before the
      // entry is reset.
      Global.instance._animalLevelData[Global.instance._animalSlotData[PopupUpgradeShopN._slotIndex]._index].slot = -1;
      Global.instance._animalSlotData[PopupUpgradeShopN._slotIndex]._index = -1;
      PopupUpgradeShopN._instance.RefreshAnimal();
    }
    
    PopupAnimalListMini._instance.BtnClose();

    Global.AudioPlay(Global.instance._audioGetCherry);
        
    yield return null;
  }

  IEnumerator CommandDelegate_In(int in_result, string in_data)
  {
    if(in_result == 1)
    {
      Global.instance._animalLevelData[this._indexAnimal].slot = PopupUpgradeShopN._slotIndex;
      Global.instance._animalSlotData[PopupUpgradeShopN._slotIndex]._index = this._indexAnimal;
      PopupUpgradeShopN._instance.RefreshAnimal();
    }
    
    PopupAnimalListMini._instance.BtnClose();

    Global.AudioPlay(Global.instance._audioGetCherry);
        
    yield return null;
  }

  IEnumerator CommandDelegate_Change(int in_result, string in_data)
  {
    if(in_result == 1)
    {
      // The same order applies here. The old occupant is looked up through the slot before the
      // slot is overwritten. For example, if slot 2 holds animal 5 and animal 7 is chosen, animal
      // 5 gets slot -1, animal 7 gets slot 2, and slot 2 gets index 7.
      Global.instance._animalLevelData[Global.instance._animalSlotData[PopupUpgradeShopN._slotIndex]._index].slot = -1;
      Global.instance._animalLevelData[this._indexAnimal].slot = PopupUpgradeShopN._slotIndex;
      Global.instance._animalSlotData[PopupUpgradeShopN._slotIndex]._index = this._indexAnimal;
      PopupUpgradeShopN._instance.RefreshAnimal();
    }
    
    PopupAnimalListMini._instance.BtnClose();

    Global.AudioPlay(Global.instance._audioGetCherry);
        
    yield return null;
  }
  
  IEnumerator CommandDelegate_Monster(int in_result, string in_data)
  {
    if (in_result == 1)
    {
      // Stored plus one, matching the number sent in the request.
      Global.bossSlot = this._indexAnimal + 1;

      PopupUpgradeShopN._instance.RefreshAnimal();
    }

    PopupAnimalListMini._instance.BtnClose();

    Global.AudioPlay(Global.instance._audioGetCherry);

    yield return null;
  }
}
