/*
 * Drives one entry in an animal or boss-monster list. Start hides the in-use marker and the boss
 * alert as the shared game state dictates, waits out _waitFrame, then loads and scales the
 * portrait. OnDestroy may unload that texture, and BtnClick opens the detail window for this
 * entry. _index and _monster must be set before Start runs, since every step reads them.
 * Global.instance._animalLevelData is indexed by _index even for monsters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AnimalListItem : MonoBehaviour
{
  public UITexture _animalTexture;

  public UISprite _bg;
  public UISprite _used;

  public UILabel _animalName;
  public UILabel _powerCount;
  public UILabel _upgrade;
  public UITexture _gem;
  public UITexture _gift;

  [NonSerialized]
  public bool _monster;
  [NonSerialized]
  public int _index;
  [NonSerialized]
  public float _waitFrame = 0f;

  public Texture animalTexture;
  public UITexture _bossAlert;

  void Awake()
  {
  }

  // Use this for initialization
  IEnumerator Start()
  {
    // A slot below zero means the animal sits in no slot, so the in-use marker is hidden; monsters
    // skip this check.
    if(Global.instance._animalLevelData[this._index].slot < 0 && !_monster)
    {
      _used.gameObject.SetActive(false);
    }

    if(_monster)
    {
      if (Global.bossAtk == -1)
      {
        _bossAlert.gameObject.SetActive(false);
      }
      else
      {
        if (_index == Global.bossAtk)
        {
          _bossAlert.gameObject.SetActive(true);
        }
      }

      // Entries past Global._bossCount lose their collider, so they cannot be clicked.
      if (_index > Global._bossCount)
        gameObject.collider.enabled = false;
    }

    // Counts down by Global._deltaTime once per frame, so a caller can stagger texture loads; e.g.
    // 0.5 at 60 fps waits about 30 frames.
    while(_waitFrame > 0f)
    {
      _waitFrame -= Global._deltaTime;
      yield return null;
    }

    AnimalInfo data = Global.instance._animalLevelData[this._index];

    _animalTexture.material = null;

    if(_monster)
    {
      // An index of -1 loads the "m"-prefixed file named from _index+1, zero-padded to three
      // digits (index 4 gives "m005"); otherwise the name comes from the stored index+1.
      if(Global.instance._monsterData[this._index].index == -1)
      {
        animalTexture = Resources.Load("Texture/Boss/m" + string.Format("{0:D3}", (_index + 1))) as Texture;

        _animalTexture.mainTexture = animalTexture;
        _animalTexture.MakePixelPerfect();
        _animalTexture.cachedTransform.localScale *= 0.8f;
      }
      else
      {
        animalTexture = Resources.Load("Texture/Boss/" + string.Format("{0:D3}", (Global.instance._monsterData[this._index].index + 1))) as Texture;

        _animalTexture.mainTexture = animalTexture;
        _animalTexture.MakePixelPerfect();
        _animalTexture.cachedTransform.localScale *= 0.8f;
      }
    }
    else
    {
      animalTexture = Resources.Load("Texture/Animal/" + data._type) as Texture;

      _animalTexture.mainTexture = animalTexture;
      _animalTexture.MakePixelPerfect();
      _animalTexture.cachedTransform.localScale *= 0.6f;
    }
  }

  void OnDestroy()
  {
    
    // Unloads only when the upgrade value is at most zero and a texture was loaded.
    if (Global.instance._animalLevelData[this._index].upgrade <= 0 && animalTexture != null)
    {   
      Resources.UnloadAsset(animalTexture);
    }
    
  }

  void BtnClick()
  {
    // Clicks are ignored while a detail window is already open or while PopupUpgradeShopN._closeOn
    // is set.
    if(PopupAnimalDetail._instance != null)
    {
      return;
    }

    if (PopupUpgradeShopN._closeOn)
      return;

    // The window reads the selection from these static fields, so they are set before it opens.
    PopupAnimalDetail._selectIndex = _index;
    if(_monster)
    {
      PopupAnimalDetail._isMonster = true;
      TopUIManager.instance.OpenAnimalDetailWindow();
    }
    else
    {
      PopupAnimalDetail._isMonster = false;
      TopUIManager.instance.OpenAnimalDetailWindow();
    }
  }
}
