/*
 * Shows a breakdown of the last game's score next to the player's records. Start fills every label
 * once, taking current values from Global and PopupResult and records from DataManager and
 * Global.loginResponse. The boss section shows this game's boss kill count, then the higher of
 * that count and the stored userinfo.mlev. Show and Hide only toggle _isVisible.
 */
using UnityEngine;

public class PopupDetailScore : PopupBase
{
	public UILabel _lblTotalScore;
	public UILabel _lblMaxCombo;
	
	public UILabel _lblLevelBonus;
	public UILabel _lblAnimalBonus;
	public UILabel _lblExpBonus;
	public UILabel _lblCherryBonus;
	
	public UILabel _lblHighScore;
	public UILabel _lblHighCombo;
	
	public UILabel _lblMonsterName;
	public UILabel _lblMonsterNumber;
	public UITexture _Monster;

	public UILabel _lblHighMonsterName;
	public UILabel _lblHighMonsterNumber;
	public UITexture _HighMonster;
	
	[System.NonSerializedAttribute]
	public bool		_isVisible;

	/// <summary>
	/// Cleared at the top of Start; Update only checks it and returns.
	/// </summary>
	private bool waitUpdate = true;
	
	/// <summary>
	/// Set in Awake so other code can reach the open score popup.
	/// </summary>
	public static PopupDetailScore	_instance = null;
	void  Awake()
	{
		_instance = this;
		_isVisible = false;
	}


	void OnDestroy()
	{
	}

	void Start ()
	{      
        PopupBaseStart(false);

		waitUpdate = false;
	
		_lblTotalScore.text = string.Format("{0:N0}", Global.lastScore);
		_lblMaxCombo.text = Global._maxComboCount.ToString();
		
		_lblLevelBonus.text = string.Format("{0:N0}", PopupResult.GetLevelBunusScore());
		_lblAnimalBonus.text = string.Format("{0:N0}", PopupResult.GetAnimalBonusScore());
		_lblExpBonus.text = Global._exp.ToString();
		_lblCherryBonus.text = Global._cherryCount.ToString();

		// The high score comes from the DataManager profile, while the high combo below comes from
		// the login response.
		_lblHighScore.text = string.Format("{0:N0}", DataManager.instance.userProfile.scoreInfo.recordScore);
		// Shows the larger of this game's combo and the stored best; for example, 12 against a
		// stored 20 shows 20.
		if (Global._maxComboCount < Global.loginResponse.userinfo.maxcombo)
		{
			_lblHighCombo.text = Global.loginResponse.userinfo.maxcombo.ToString();
		}
		else
		{
			_lblHighCombo.text = Global._maxComboCount.ToString();
		}

		
		// 이번에 잡은 몬스터.
		int bossNum = Global._bossKillCount;
		string monsterNum;
		// A kill count of zero or less clears the name, number and texture instead of looking up a
		// boss.
		if (0 < bossNum)
		{
			// Boss count N maps to the string N-1 places after eBossName00 and to texture
			// "Texture/Boss/" plus N as three digits. For example, 7 gives eBossName00 + 6
			// and "Texture/Boss/007".
			_lblMonsterName.text = Global.instance.GetString((EString)(((int)EString.eBossName00) + bossNum - 1));
			monsterNum = string.Format("{0:D3}", bossNum);
			_Monster.mainTexture = Resources.Load("Texture/Boss/" + monsterNum) as Texture;
			_lblMonsterNumber.text = bossNum.ToString();
		}
		else
		{
			_lblMonsterName.text = string.Empty;
			_Monster.mainTexture = null;
			_lblMonsterNumber.text = string.Empty;
		}


		// 기록상 잡은 카운트.
		if (bossNum < Global.loginResponse.userinfo.mlev)
			bossNum = Global.loginResponse.userinfo.mlev;
	
		// bossNum is now the larger of this game's count and userinfo.mlev; for example, 3 against
		// an mlev of 5 gives "Texture/Boss/005".
		if (0 < bossNum)
		{
			_lblHighMonsterName.text = Global.instance.GetString((EString)(((int)EString.eBossName00) + bossNum - 1));
			monsterNum = string.Format("{0:D3}", bossNum);
			_HighMonster.mainTexture = Resources.Load("Texture/Boss/" + monsterNum) as Texture;
			_lblHighMonsterNumber.text = bossNum.ToString();
		}
		else
		{
			_lblHighMonsterName.text = string.Empty;
			_HighMonster.mainTexture = null;
			_lblHighMonsterNumber.text = string.Empty;
		}
	}




	public void	Show()
	{
		_isVisible = true;
	}


	public void	Hide()
	{
		_isVisible = false;
		return;

	}

	void BtnClose()
	{
		PopupBaseDestroy();
	}

    void Update()
    {
        if (waitUpdate)
            return;
    }
}
