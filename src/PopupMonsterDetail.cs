/*
 * Shows the name and attack description of the boss at `_index` in Global.instance._bossData; the
 * opener sets `_index` before Start. The background texture is loaded in Start and released in
 * OnDestroy. The description template is chosen by the boss's attack type, then its placeholders
 * are filled from that boss's data.
 */
using UnityEngine;

public class PopupMonsterDetail : PopupBase
{
	public UILabel _description;
	public UITexture _texture;
	public UITexture _textureBg;
	public UILabel _title;
	public UILabel _animalName;
	public UILabel _btnOkText;
	
	[System.NonSerialized]
	public int _index;
	
	Texture _bg;
	
	void OnDestroy()
	{
		Resources.UnloadAsset(_bg);
	}
	
	void Start()
	{
		_bg = (Texture)Resources.Load("Texture/Public/monsterBg");
		
		_textureBg.mainTexture = _bg;
		
		_title.text = LanguagePack.GetString("MonsterDetailTitle");
		_btnOkText.text = LanguagePack.GetString("OK");
		
		// Name string ids are expected to be consecutive from eBossName00. _index is zero-based
		// and also indexes _bossData, so it must be less than _bossData.Count.
		_animalName.text = Global.instance.GetString((EString)((int)EString.eBossName00 + _index)); 
        
        BossData bossData = Global.instance._bossData[_index];

        // Stone is checked before ice, so a boss with both shows only the stone text. The damage
        // ratio becomes a whole percent by truncation, so 0.257 shows as 25.
        if (bossData.attackStone > 0)
        {
            string discription = Global.instance.GetString(EString.eEnemyInfo_Stone);

            discription = discription.Replace("[0]", ((int)(bossData.attackByDamageRatio * 100)).ToString());
            discription = discription.Replace("[1]", bossData.attackStone.ToString());

            _description.text = discription;
        }

        else if (bossData.attackIce > 0)
        {
            string discription = Global.instance.GetString(EString.eEnemyInfo_Ice);
            discription = discription.Replace("[0]", ((int)(bossData.attackByDamageRatio * 100)).ToString());
            discription = discription.Replace("[1]", bossData.attackIce.ToString());

            _description.text = discription;
        }
        else
        {
            string discription = Global.instance.GetString(EString.eEnemyInfo_Normal);

            discription = discription.Replace("[0]", ((int)(bossData.attackByDamageRatio * 100)).ToString());

            _description.text = discription;
        }
		
		PopupBaseStart(false);
	}
	
	void Update()
	{
	}
	
	void BtnClose()
	{
		PopupBaseDestroy(false);
	}
}
