using UnityEngine;
using System.Collections;

/// <summary>
/// View of the RankUp scene, loaded by PopupResult after a game that raised the player's place
/// in the friend ranking. The rank label counts from beforeRanking to the new place; Share posts
/// a screenshot, Close goes back to the lobby.
/// </summary>
public class ViewRankUp : MonoBehaviour
{
	/// <summary>
	/// Friend-ranking place before the game's best score was stored (Stage.RankUp). Lower is
	/// better; 0 means unranked.
	/// </summary>
	public static int beforeRanking = 0;

	public UILabel _title;
	public UILabel _rank;
	public UILabel _bestScore;
	public AudioClip _audio;

	void Start()
	{
		_title.text = LanguagePack.GetString("RankUp");
		_bestScore.text = string.Format("{0:N0}", DataManager.instance.userProfile.scoreInfo.bestScore);

		// Stage.RankUp stored the new best score; sorting re-numbers every grade from it.
		DataManager.instance.SortRanking();
		int afterRanking = DataManager.instance.userProfile.scoreInfo.grade;

		StartCoroutine(CoRank(beforeRanking, afterRanking));

		Global.AudioPlay(_audio);
	}

	/// <summary>
	/// Steps the place down by one every 0.3 s until it reaches the new place. An unranked start
	/// shows the new place at once.
	/// </summary>
	IEnumerator CoRank(int in_from, int in_to)
	{
		int rank = in_from > in_to ? in_from : in_to;
		_rank.text = rank.ToString();

		while (rank > in_to)
		{
			yield return new WaitForSeconds(0.3f);
			rank--;
			_rank.text = rank.ToString();
		}
	}

	void BtnShare()
	{
		string message = string.Format(LanguagePack.GetString("ViewRankUp_BragMessage"), PlatformManager.DOWNLOAD_URL);
		string screenCaptureName = "screenShot.png";

		Application.CaptureScreenshot(screenCaptureName);

		StartCoroutine(CoShareSNS(message, screenCaptureName));
	}

	// Gives the screenshot at least one frame before sharing reads the file.
	private IEnumerator CoShareSNS(string message, string screenCaptureName)
	{
		yield return null;
		PlatformManager.Instance.ShareSNS(Platform.SINA, message, screenCaptureName);
	}

	/// <summary>
	/// Same way back as PopupResult.BtnClose takes to the lobby, including the special gem offer.
	/// </summary>
	void BtnClose()
	{
		Global.LoadingScene("Menu");
		if (Global.instance.spotItem != null)
		{
			TopUIManager.instance.OpenSpecialGemWindow();
		}
	}
}
