/*
 * Shows last week's friend ranking. Start copies and sorts the scores, numbers them by rank, finds
 * the player's position and requests the weekly reward, keeping the popup at zero scale until
 * CommandDelegate_Reward answers. On success it may spawn a particle for a top-three finish,
 * announces any reward and calls Initialize to show the popup; on failure it sets the static _end
 * flag and destroys the popup. Update then builds rank rows lazily as the grid scrolls and
 * reactivates hidden rows that enter a band of world y.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupLastWeekRanking : PopupBase
{
	public UILabel			_title;

	public UIGrid			_grid;
	public Transform		_gridTransform;
	public GameObject		_item;

	/// <summary>
	/// The number of rows built so far, which is also the row index the next one receives.
	/// </summary>
	private int				_showItemCount = 0;

	public AudioClip		_audioLastRanking;
	
	/// <summary>
	/// A sorted copy of last week's scores; Update removes entries from the front as it builds
	/// their rows.
	/// </summary>
	private List<GameScoreInfo>		_scoreList = new List<GameScoreInfo>();
	/// <summary>
	/// Update reactivates rows in this set, and drops them from it, once their world y lies between
	/// -1.9 and 1.9.
	/// </summary>
	public HashSet<GameObject>		_itemHideSet = new HashSet<GameObject>();
	
	public UIButtonPoko		_btnClose;
	
	bool	_receiveReward = false;
	
	/// <summary>
	/// Static flag set when the popup is closed or the reward request fails.
	/// </summary>
	public static bool		_end = false;

	public UILabel _infoText;

	//획득 메달 표시.
	private int gradePlay;

	GameObject particle = null;
	
	public static PopupLastWeekRanking instance = null;
	IEnumerator Start ()
	{
		transform.localScale = Vector3.zero;

		instance = this;
		
		for(int i = 0; i < DataManager.instance.lastWeekScoreList.Count; i++)
		{
			_scoreList.Add (DataManager.instance.lastWeekScoreList[i]);
		}
		
		SortScoreList();
		
		// Ends as the player's 1-based position, e.g. 3 if third; if the player is absent, it ends
		// as the list count.
		int ranking = 0;
		foreach(var score in _scoreList)
		{
			++ranking;
			if(score.userProfile != null &&
				score.userProfile.sno == DataManager.instance.userProfile.sno)
			{
				break;
			}
		}
		
		Dictionary<string, object>	dic = new Dictionary<string, object>();
		dic.Add("ranking", ranking);
		dic.Add("friendCount", DataManager.instance.lastWeekScoreList.Count);
		List<int>		expectedExceptionList = Global.MakeExceptionList(new NetworkException[]{ NetworkException.RewardAlreadyPaid });
		CommandManager.instance.AddCommand("etc/recvWeekRwd.privilix", dic, CommandDelegate_Reward, true, expectedExceptionList);
		
		// Waits frame by frame until the reward delegate sets _receiveReward.
		while(true)
		{
			if(_receiveReward == true)
			{
				break;
			}
			
			yield return null;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Grades run 1, 2, 3 and so on in sorted order, so tied scores still get distinct grades.
	/// Assigning score.grade inside foreach compiles only for a class, so the grades land on the
	/// same objects DataManager.instance.lastWeekScoreList holds, which CommandDelegate_Reward
	/// later searches.
	/// </summary>
	void	SortScoreList()
	{
		// 정렬
		_scoreList.Sort(new GameScoreComparer());
		
		// grade 설정.
		int gradeIndex = 1;
		foreach(var score in _scoreList)
		{
			score.grade = gradeIndex;
			
			++gradeIndex;
		}
	}
	
	/// <summary>
	/// Restores the full scale that Start set to zero, fills the texts, enables the close button
	/// and starts the popup.
	/// </summary>
	public void  Initialize()
	{
		transform.localScale = Vector3.one;
		
		_infoText.text = LanguagePack.GetString("eLastRankInfo");
			
		_title.text = LanguagePack.GetString("LastRanking");
		_btnClose.color = Color.white;
		_btnClose.collider.enabled = true;

		PopupBaseStart(false);
	}

	IEnumerator CommandDelegate_Reward(int in_result, string in_data)
	{
		_receiveReward = true;
		
		if(in_result == 1)
		{
			PokopangProtocols.RecvWeekRwdResponse response = PokopangJsonWrapper.Deserialize<PokopangProtocols.RecvWeekRwdResponse>(in_data);
			
			// The message counter rises only when the reward array is non-empty.
			if(response.reward.Length > 0) {
				Global._messagCount++;
				
				//현재 내 등수 보상 확인
				GameScoreInfo myScoreInfo = DataManager.instance.lastWeekScoreList.Find( (GameScoreInfo gsi) => gsi.userProfile.sno == DataManager.instance.userProfile.sno);
				
				// A grade of 1 to 3 spawns the particle prefab at a fixed world position.
				if(myScoreInfo.grade <= (3))
				{
					//	4주차 스코어 보상으로  이펙트 생성. 보상팝업에 가려지는 문제로 메시지팝업에 출력
					GameObject obj = Resources.Load("Prefab/Particle CherryOne") as GameObject;
						
					particle = null;
					particle = Instantiate(obj) as GameObject;
						
					particle.transform.position = new Vector3(0f, 2.5f, 1.5f);
				}
					
				TopUIManager.instance.OpenPopupMessage("INFO",LanguagePack.GetString("eMessageLastRankGiftGet"), BoxType.eImageText_OK, "Happy2", false, "Prefab/PopupMessage", true);	
			}
			
			Initialize();
		}
		else
		{
			// Any in_result other than 1 ends the popup without showing it.
			_end = true;
			
			GameObject.Destroy(gameObject);
		}
		
		yield return null;
	}
	
	void ActionLoad()
	{
		Global.AudioPlay(_audioLastRanking);
	}
	
	/// <summary>
	/// Rows sit 130 units apart, so index 2 is at y -260. Grades 1 to 3 get their own medal
	/// textures, and grades up to a tenth of the list count get rankReward4. With 45 entries, 45/10
	/// = 4, so only grade 4 gets it; with fewer than 40 entries no grade does.
	/// </summary>
	void	MakeItem(GameScoreInfo in_score, int in_index, bool in_MyRank = false)
	{
		GameObject newObj = null;
		newObj = NGUITools.AddChild(_grid.gameObject, _item);
		LastRankItem item = newObj.GetComponent<LastRankItem>();
		item.transform.localPosition = Vector3.down * 130f * in_index;
		
		if(in_score.grade == (1))
		{
			item._rankMedal.mainTexture = Resources.Load("Texture/rankReward1") as Texture2D;
			item._rankMedal.MakePixelPerfect();
		}
		else if(in_score.grade == 2)
		{
			item._rankMedal.mainTexture = Resources.Load("Texture/rankReward2") as Texture2D;
			item._rankMedal.MakePixelPerfect();
			item.textureMedal.spriteName = "2nd";
		}
		else if(in_score.grade == 3)
		{
			item._rankMedal.mainTexture = Resources.Load("Texture/rankReward3") as Texture2D;
			item._rankMedal.MakePixelPerfect();
			item.textureMedal.spriteName = "3rd";
		}
		else if(in_score.grade <= DataManager.instance.lastWeekScoreList.Count / 10)
		{
			item._rankMedal.mainTexture = Resources.Load("Texture/rankReward4") as Texture2D;
			item._rankMedal.MakePixelPerfect();
			GameObject.Destroy(item.textureMedal.gameObject);
		}
		else
		{
			GameObject.Destroy(item.textureMedal.gameObject);
		}
		
		item.bestAnimal = in_score.lastAnimal;
		item._userName = in_score.userProfile.nickName;
		item.textGrade.text = in_score.grade.ToString();
		// A score of 0 shows NO SCORE, because the #,# format turns 0 into an empty string.
		item.textScore.text = (in_score.bestScore == 0) ?  "NO SCORE" : in_score.bestScore.ToString("#,#");
		item._url = in_score.userProfile._photoURL;
		item._userMessage = in_score.comment;
		
	}

	void Update()
	{
		if(_scoreList.Count > 0)
		{
			// Rows needed to cover the scroll position plus 5 extra: grid y 400 gives ceil(3.08) =
			// 4, plus 5 = 9, so rows up to index 8 are built.
			int pos = Mathf.CeilToInt(_gridTransform.localPosition.y / 130f) + 5;
					
			if(pos > _showItemCount)
			{
				for(int i = 0; i < (pos - _showItemCount); i++)
				{
					if(_scoreList.Count > 0) {
						MakeItem(_scoreList[0], _showItemCount + i);
						_scoreList.RemoveAt(0);
					}
				}
						
				_showItemCount = pos;
			}
		}
		
		
		//아이템 감춤셋에 있는 아이템들 중에 화면 내 영역에 포함되는 아이템을 찾기 
		List<GameObject> removeSet = new List<GameObject>();
		
		foreach(var item in _itemHideSet)
		{
			if(item.transform.position.y <= 1.9f)
			{
				// 반대도 확인해줌.
				if(item.transform.position.y >= -1.9f) {
					removeSet.Add(item);
				}
			}
		}
		
		// 삭제
		foreach(var removeObj in removeSet)
		{
			_itemHideSet.Remove(removeObj);
			removeObj.SetActive(true);
		}
	}

	void	BtnClose()
	{
		PopupBaseDestroy(false);
		
		_end = true;
	}
	
	void OnDestory() {
		
		TopUIManager.instance.HideAll();
		
	}
}
