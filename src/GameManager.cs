using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PokopangProtocols;

/// <summary>
/// Driver of the Game scene. It builds the stage with StageFactory and runs the StageInterface
/// steps in order: start popups, countdown, play, times up, extra seconds, bonus time, spin
/// window, friend power, experience, rank, result send, thank-you clover and the result window.
/// The clock counts down here and nowhere else. The static instance is set in Awake and cleared
/// in OnDestroy, so a null instance means "not in a game".
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GameManager : MonoBehaviour
{
	public static GameManager instance = null;

	/// <summary>
	/// True while a start-of-game item offer is open; the offer popups clear it.
	/// </summary>
	public static bool bShowRandomItem = false;

	public GameObject _objText;
	public TweenPosition _bossTPos;
	public AudioClip _audioBossLand;
	public AudioClip _audioBonusResult;

	public GameObject _meshAll;
	public GameObject _meshGround;
	public GameObject _meshPlant;
	public GameObject _meshMountain;
	public GameObject _meshSky;
	public GameObject _meshTree;
	public GameObject _meshBoss;

	[NonSerialized]
	public GameState _state = GameState.eStart;
	public GameState State {
		get { return _state; }
		set { _state = value; }
	}

	[NonSerialized] public bool _bossFirstHelp = false;
	[NonSerialized] public bool _bossFirstClearHelp = false;
	[NonSerialized] public bool _bossFirstFailHelp = false;

	/// <summary>
	/// 0 while the result reply is pending, 1 on success, 2 on failure.
	/// </summary>
	[NonSerialized] public int state_result = 0;
	[NonSerialized] public int gameStartTimeStamp = 0;
	[NonSerialized] public int gameEndTimeStamp = 0;
	[NonSerialized] public bool endFriendAnimalAttack = false;
	[NonSerialized] public PopupMessage _popup;
	[NonSerialized] public bool sendClover = false;

	StageInterface _stage;
	bool bWaitSendClover = false;

	void Awake()
	{
		instance = this;

		// Per-game statics; Global.Awake resets them only once per run.
		Global.instance.ResetStaticData();
		bShowRandomItem = false;
		state_result = 0;
		endFriendAnimalAttack = false;
		sendClover = false;
		PopupMagicSeconds._state = 0;
		PopupResult._waitNewBestScorePopup = true;
		PopupResult.IsMaxScore = false;
		BlockManager.canSelectBlock = false;

		// The verifier reads these constants back from the first log entry.
		GameLogger.Reset();
		GameLogger.Write(GameLog.LogType.MasterDataLog, new List<object> {
			(float)Global._comboScore,
			(int)Global.pangScore,
			(float)Global.instance.GetBlockPower(),
			(float)Global.starModePower,
			(float)Global.blockAttackScore
		});

		_stage = new StageFactory().Create(gameObject);
		_stage.SetMesh(_meshAll, _meshGround, _meshPlant, _meshMountain, _meshSky, _meshTree, _meshBoss);

		// The tutorial must set the LevelManager flags before BlockManager.Start lays out the board.
		_stage.ShowTutorial();
		_stage.Refresh();
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	IEnumerator Start()
	{
		_stage.ShowStage();

		yield return StartCoroutine(_stage.ShowStartPopup());
		_stage.InitFriendPower();
		yield return StartCoroutine(_stage.StartGame(_objText));

		BlockManager.canSelectBlock = true;
		_state = GameState.ePlay;
		gameStartTimeStamp = Global.GetTime();
		PlayBGM();
		UIManager.instance.OnGameStart();

		while (true)
		{
			// Update counts the clock down and switches to eEnd.
			while (_state != GameState.eEnd) yield return null;

			yield return StartCoroutine(_stage.ShowEndPopup());
			// The credit stage has already loaded the menu; it sends no result.
			if (Global.IsCreditStage()) yield break;

			// Stepped by hand: the stage yields "use magic seconds" when bought time resumes play.
			bool resumed = false;
			IEnumerator magic = _stage.ShowMagicSecondsPopup(_objText);
			while (magic.MoveNext())
			{
				if (magic.Current as string == "use magic seconds")
				{
					resumed = true;
					yield return null;
				}
				else
				{
					yield return magic.Current;
				}
			}
			if (!resumed) break;
		}

		SetDormancy();
		yield return StartCoroutine(_stage.BonusTime());

		// The bonus stage's spin window sends its own result and goes back to the menu.
		if (_stage.ShowSpinWindow()) yield break;

		endFriendAnimalAttack = false;
		yield return StartCoroutine(_stage.FriendPower());
		Global.lastScore = PopupResult.TotalGetScore();
		_stage.CalculateExperience();
		yield return StartCoroutine(_stage.RankUp());

		state_result = 0;
		yield return StartCoroutine(_stage.SendResult());
		yield return StartCoroutine(_stage.ShowSendThanksCloverToFriendPopup());

		// BossStage.ShowResult hides the non-virtual Stage.ShowResult, so it is called through its
		// own type.
		BossStage bossStage = _stage as BossStage;
		if (bossStage != null)
		{
			yield return StartCoroutine(bossStage.ShowResult());
		}
		else
		{
			yield return StartCoroutine(_stage.ShowResult());
		}
	}

	void Update()
	{
		// The clock stops in tutorials (they count down themselves) and in credit stages, which
		// EndCreditGame ends.
		if (_state != GameState.ePlay || LevelManager._tutorial || Global.IsCreditStage()) return;

		if (BlockManager.canSelectBlock) Global._comboTimer -= Global._deltaTime;

		Global._leftGameTime -= Global._deltaTime;
		if (Global._leftGameTime <= 0f)
		{
			Global._leftGameTime = 0f;
			OnTimesUp();
		}
	}

	void OnTimesUp()
	{
		_state = GameState.eEnd;
		gameEndTimeStamp = Global.GetTime();
		_stage.StopBGM();
		BlockManager.instance.CancleBlockSelect();
		UIManager.instance.HideHurryUp();
		UIManager.instance.OnGameEnd();

		if (_bossFirstHelp)
		{
			_bossFirstClearHelp = Global.bossHP <= 0;
			_bossFirstFailHelp = Global.bossHP > 0;
		}
		Global._bossClear = Global.IsBossStage() && Global.bossHP <= 0;
	}

	/// <summary>
	/// Bombs and rainbows left unused at the end rest in eDormancy, which BonusTime sets off.
	/// </summary>
	void SetDormancy()
	{
		foreach (Block bl in BlockManager.instance.randomBlocks)
		{
			if (bl.State == BlockState.eIdle &&
			    (bl.Type == BlockType.blockBomb || bl.Type == BlockType.blockBombSuper ||
			     bl.Type == BlockType.blockRainbow || bl.Type == BlockType.blockRainbowDouble))
			{
				bl.State = BlockState.eDormancy;
			}
		}
	}

	/// <summary>
	/// The game is over once time is up and no block action is still running.
	/// </summary>
	public bool GameEnd()
	{
		return _state == GameState.eEnd && BlockManager.canSelectBlock;
	}

	public void GamePause()
	{
		if (_state == GameState.ePlay)
		{
			_state = GameState.eStop;
			Global._gamePause = true;
			_stage.PauseBGM();
		}
	}

	/// <summary>
	/// Resumes only from eStop, so a second call does nothing.
	/// </summary>
	public void GamePlay()
	{
		if (_state == GameState.eStop)
		{
			_state = GameState.ePlay;
			Global._gamePause = false;
			// Fever and star mode play their own music on BlockManager.
			if (!Global._fever && !Global._starMode && Global.instance._soundBgm)
			{
				audio.Play();
			}
		}
	}

	public void PlayBGM()
	{
		if (Global.instance._soundBgm)
		{
			_stage.PlayBGM();
		}
	}

	public void EndCreditGame()
	{
		Global._leftGameTime = 0f;
		if (_state == GameState.ePlay || _state == GameState.eStop)
		{
			OnTimesUp();
		}
	}

	public IEnumerator FinishGameResponseResult(int in_result, string in_data)
	{
		try
		{
			if (in_result == 1)
			{
				FinishGameResponse res = PokopangJsonWrapper.Deserialize<FinishGameResponse>(in_data);
				if (res.balance != null)
				{
					Global.SetBalance(res.balance);
				}
				if (res.result != null)
				{
					Global.SetMissionInfo(res.result.mission, false);
					PopupResult.IsMaxScore = res.result.isMaxScore != 0;
				}
				Global.instance.spotItem = res.spotItem;
				// The score sent goes to the friends leaderboard too.
				if (_stage is NormalStage)
				{
					PlatformManager.Instance.ReportScore(Global.lastScore);
				}
			}
		}
		finally
		{
			// Set on failure too, or SendResult waits forever.
			state_result = (in_result == 1) ? 1 : 2;
		}
		yield return null;
	}

	public IEnumerator CommandDelegate_Result(int in_result, string in_data)
	{
		if (in_result == 1)
		{
			// The next boss fight resumes from this HP; -1 means a new boss at full HP.
			Global._bossPrevHp = (Global.bossHP > 0) ? Global.bossHP : -1;
		}
		state_result = (in_result == 1) ? 1 : 2;
		yield return null;
	}

	/// <summary>
	/// Yes on the thank-you popup: sends a clover to the friend who helped.
	/// </summary>
	void PopupSendClover(GameObject obj)
	{
		UserProfile profile = PopupItemShopN._selectFriend.userProfile;
		if (DataManager.instance.CanSend_CloverMessage(profile))
		{
			// A second tap on yes while the request is out sends nothing.
			if (!bWaitSendClover)
			{
				bWaitSendClover = true;
				Dictionary<string, object> parameter = new Dictionary<string, object>();
				parameter.Add("fsno", string.Empty + profile.sno);
				List<int> exception = Global.MakeExceptionList(new NetworkException[]{NetworkException.MsgTargetUserNotFound,
				                                                                      NetworkException.MsgRecvDeny,
				                                                                      NetworkException.MsgSendCoolTime});
				CommandManager.instance.AddCommand("friends/sendClover.privilix", parameter, new CommandDelegate(SendCloverResultResponse), true, exception);
			}
		}
		else
		{
			TopUIManager.instance.OpenPopupMessage("알림", Global.instance.GetString(EString.eMessageBox_MessageBlock), BoxType.eAllText_OK, string.Empty, false, "Prefab/PopupMessage", true);
			_popup.ActionEnd();
			sendClover = true;
		}
	}

	IEnumerator SendCloverResultResponse(int in_result, string in_data)
	{
		bWaitSendClover = false;
		try
		{
			_popup.ActionEnd();
			if (in_result == 1)
			{
				SendCloverResponse response = PokopangJsonWrapper.Deserialize<SendCloverResponse>(in_data);
				Global._FPoint = response.balance.fp;
				Global.instance.CloverSet(response.balance.clover);

				// 5 hour cooldown, the same key ItemRank reads.
				SaveManager.SetInt("Clover_" + PopupItemShopN._selectFriend.userProfile.sno, Global.GetTime() + 60 * 60 * 5);
			}
			else if (in_result == 0)
			{
				ResponseErrorMsg errMsg = PokopangJsonWrapper.Deserialize<ResponseErrorMsg>(in_data);
				if (errMsg.code == 33 || errMsg.code == 34 || errMsg.code == 35)
				{
					TopUIManager.instance.OpenPopupMessage("INFO", errMsg.message, BoxType.eImageText_OK, "ERROR", false, "Prefab/PopupMessage", true);
				}
			}
		}
		finally
		{
			// Set on failure too, or the result flow waits forever.
			sendClover = true;
		}
		yield return null;
	}

	/// <summary>
	/// No (or close) on the thank-you popup.
	/// </summary>
	void PopupDontSendClover(GameObject obj)
	{
		sendClover = true;
	}
}
