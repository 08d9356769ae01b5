/*
 * Shows one boss in the boss list and starts a battle against it. Start sets the upgrade label or
 * dims the image. It shows the HP bar if this boss is Global.bossAtk, or the info and start button
 * if no boss is under attack and this one is within Global._bossCount. BtnStart opens a confirm
 * popup whose OK calls SettingBattle by name on this object. SettingBattle picks the starting HP,
 * checks the key count and sends the start command; its reply updates the balances and loads the
 * Game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossMonsterItem : MonoBehaviour
{
  public UILabel _monsterName;
  public UILabel _upgrade;
  public UILabel _monsterPower;
  public UILabel _keyCount;
  public UITexture _monsterImg;
  public UITexture _bossAlert;
  public UISlider _monsterHp;

  public GameObject _btnStart;
  public GameObject _monsterInfo;
  [System.NonSerialized]
  public int _upg;

  [System.NonSerialized]
  public int _monsterKey;
  [System.NonSerialized]
  public int _index;
  public AudioClip _audio;



  IEnumerator Start()
  {
    Color notUpg = new Color(0,0,0,0.5f);

    // An _upg above 1 shows as "x2" and so on; 1 shows the image in full colour, and 0 or less
    // dims it to half-transparent black.
    if(_upg > 1)
    {
      this._upgrade.text = "x" + _upg.ToString();
    }
    else
    {
      this._upgrade.gameObject.SetActive(false);

      if (_upg == 1)
      {
        this._monsterImg.color = Color.white;
      }
      else
      {
        this._monsterImg.color = notUpg;
      }
    }

    if(Global.bossAtk == this._index)
    {
      // Sets the shared max HP before the bar uses it; the bar shows bossHP over that, e.g. 300 of
      // 1200 gives 0.25.
      Global.bossHPMax  = Global.instance._monsterData[this._index].energy;
      this._monsterHp.value = (float)Global.bossHP / (float)Global.bossHPMax;
    }
    else
    {
      this._bossAlert     .gameObject.SetActive(false);
      this._monsterInfo   .gameObject.SetActive(false);
      this._btnStart      .gameObject.SetActive(false);

      if(Global.bossAtk == -1)
      {
        if (this._index <= Global._bossCount)
        {
          this._monsterHp.gameObject.SetActive(false);
          this._monsterInfo.gameObject.SetActive(true);
          this._btnStart.gameObject.SetActive(true);
        }
      }

    }

    yield return null;
  }

  void BtnStart()
  {
    PopupMessage tempMgs = TopUIManager.instance.OpenPopupMessage("알림", Global.instance.GetString(EString.eMessageBox_BossBattleStart), BoxType.eAllText_OK);
    tempMgs.receiveObj = this.gameObject;
    // The popup calls this method by name, so renaming SettingBattle breaks the confirmation.
    tempMgs.functionYes = "SettingBattle";
  }

  void SettingBattle()
  {
    // HP starts full when bossHP or _bossPrevHp is -1; otherwise the fight resumes from
    // _bossPrevHp.
    if (Global.bossHP == -1)
    {
      Global.bossHP = Global.instance._monsterData[this._index].energy;
    }
    else if(Global._bossPrevHp == -1)
    {
      Global.bossHP = Global.instance._monsterData[this._index].energy;
    }
    else
    {
      Global.bossHP     = Global._bossPrevHp;
    }

    // With too few keys the key-empty popup opens instead, though bossHP has already been set
    // above.
    if(Global._bossKeyCount >= this._monsterKey)
    {
      Global.bossAtkTmp = this._index;
      Global.bossHPMax  = Global.instance._monsterData[this._index].energy;
      StartCoroutine(BossStageStart());
      Global.AudioPlay(this._audio); // Boss Btn Audio
    }
    else
    {
      TopUIManager.instance.OpenKeyEmpty();
    }
  }

  IEnumerator BossStageStart()
  {
    // Locks input while the start request is pending; the reply unlocks it in its success branch.
    UICamera.LockInput();

    Dictionary<string, object> dic = new Dictionary<string, object>();
    CommandManager.instance.AddCommand("play/startgame_boss.nhn", dic, CommandDelegate_GameStart, true);

    yield return null;
  }

  IEnumerator CommandDelegate_GameStart(int in_result, string in_data)
  {
    if(in_result == 1)
    {
      // On success the coin, gem and key counts are replaced with the server's values before the
      // scene loads.
      Protocol_BossBattleStart data = PokopangJsonWrapper.Deserialize<Protocol_BossBattleStart>(in_data);
      Global._allCherryCount      = data.coin;
      Global._gemCount            = data.jewel;
      Global._bossKeyCount        = data.bosskey;

      UICamera.UnlockInput();

      Global.LoadingScene("Game");
      Destroy(this.gameObject);
      TopUIManager.instance.HideAll();
    }

    yield return null;
  }

}
