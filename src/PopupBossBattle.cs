/*
 * Boss battle popup that fills a grid with one BossMonsterItem per entry in
 * Global.instance._monsterData, showing each monster's image, power text, name and key count, then
 * repositions the grid and calls PopupBaseStart(false).
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PopupBossBattle : PopupBase
{
    public static PopupBossBattle instance = null;

    public UILabel _title;
    public UILabel _userkey;//보유한 key
    public UILabel _lblDescription;
    
    public GameObject _monsterItem;
    public UIGrid _grid;
    public UITexture _bg;

    private void Awake()
    {
        instance = this;
    }

	private IEnumerator Start()
	{
        _lblDescription.text = Global.instance.GetString(EString.eBossBattleDescription);
        _bg.mainTexture = Resources.Load("Texture/bossbattleBg") as Texture;

        // The key count is shown against a fixed 30; for example, 12 keys shows 12/30.
        _userkey.text = Global._bossKeyCount+"/30";
        int count = 0;
        foreach(var mInfo in Global.instance._monsterData)
        {
            GameObject obj = NGUITools.AddChild(_grid.gameObject, _monsterItem);
            BossMonsterItem item = obj.GetComponent<BossMonsterItem>();

            // count is the zero-based loop position. An index of -1 loads m plus position + 1 (the
            // first entry loads m001); any other index loads its own value + 1 (index 4 loads
            // 005).
            int i = Global.instance._monsterData[count].index;
            if (i == -1)
            {
                item._monsterImg.mainTexture = Resources.Load("Texture/Boss/m" + string.Format("{0:D3}", count + 1)) as Texture;
            }
            else
            {
                item._monsterImg.mainTexture = Resources.Load("Texture/Boss/" + string.Format("{0:D3}", i + 1)) as Texture;
            }

            // A temporary AnimalInfo is filled from the monster entry only to build the power text
            // through PopupUpgradeShopN.GetAnimalInfoString.
            AnimalInfo info = new AnimalInfo();
            info.tempMonster = true;
            info.power = mInfo.power;
            info._property = (AnimalProperty)mInfo.property;
            info.propertyPower = (int)mInfo.propertyPower;
            info.upgrade = mInfo.upgrade;

            item._monsterPower.text = PopupUpgradeShopN.GetAnimalInfoString(info, false);
            item._monsterName.text = mInfo._name;

            item._upg = mInfo.upgrade;
            item._monsterKey = mInfo.key;
            item._keyCount.text = mInfo.key.ToString();

            // _index keeps the entry's position in _monsterData.
            item._index = count;
            
            count++;
        }

        // Reposition runs once after all children are added so the grid lays them out together.
        _grid.Reposition();

        PopupBaseStart(false);
        yield return null;
    }

	void Update()
	{
	}

    private void OnDestroy()
    {
        instance = null;
    }

    private void BtnClose()
    {
        PopupBaseDestroy(false);
    }
}
