using UnityEngine;

/// <summary>
/// View of the LevelUp scene, loaded by PopupResult when the finished game raised the player's
/// level. Close goes on to the RankUp scene when the ranking rose as well, else to the lobby.
/// </summary>
public class ViewLevelUp : MonoBehaviour
{
	public UILabel _title;
	public UILabel _level;
	public AudioClip _audio;

	void Start()
	{
		_title.text = LanguagePack.GetString("LevelUpTitle");
		_level.text = "LV." + Global._level;

		Global.AudioPlay(_audio);
	}

	void BtnClose()
	{
		if (Global._rankingUp)
		{
			Global.LoadingScene("RankUp");
		}
		else
		{
			Global.LoadingScene("Menu");
			if (Global.instance.spotItem != null)
			{
				TopUIManager.instance.OpenSpecialGemWindow();
			}
		}
	}
}
