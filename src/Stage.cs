/*
 * Base component for a game stage. It holds the scene meshes, the tutorial and the friend-power
 * object, and supplies the coroutines that a game run steps through: countdown start, times-up and
 * bonus time, the extra-seconds offer, friend power, rank update, result submission, the thanks
 * popup and the result window. Most coroutines sync with popups and managers by polling static or
 * singleton flags once per frame, such as GameManager.GameEnd(), TimesUp.popupEnd,
 * PopupMagicSeconds._state, state_result and sendClover. Each therefore finishes only after the
 * other side changes its flag. SetMesh must run before Refresh, and SetTutorial before
 * ShowTutorial, because those methods use the stored references without null checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Stage : MonoBehaviour, StageInterface
{
    /// <summary>
    /// Assigned by SetTutorial; ShowTutorial calls through it unchecked.
    /// </summary>
    protected TutorialInterface _tutorial;
    /// <summary>
    /// Scene meshes are supplied together by SetMesh; Refresh reads only the mountain, tree and
    /// boss ones.
    /// </summary>
    protected GameObject _meshAll;
    protected GameObject _meshGround;
    protected GameObject _meshPlant;
    protected GameObject _meshMountain;
    protected GameObject _meshSky;
    protected GameObject _meshTree;
    protected GameObject _meshBoss;
    
    /// <summary>
    /// Filled by a subclass's InitFriendPower; FriendPower() starts it only when it is non-null.
    /// </summary>
    protected FriendPower fpObj;

    /// <summary>
    /// Set once the extra-seconds popup has opened. After that, canShowMagicSecondPopup refuses
    /// every later offer for the life of this component.
    /// </summary>
    bool bMaginScecondsPopupOpened = false;

    public void SetTutorial(TutorialInterface tutorial)
    {
        this._tutorial = tutorial;
    }

    public void ShowTutorial()
    {
        this._tutorial.Show();
    }
    public void SetMesh(GameObject meshAll, GameObject meshGround, GameObject meshPlant,
        GameObject meshMountain, GameObject meshSky, GameObject meshTree, GameObject meshBoss)
    {
        this._meshAll = meshAll;
        this._meshGround = meshGround;
        this._meshPlant = meshPlant;
        this._meshMountain = meshMountain;
        this._meshSky = meshSky;
        this._meshTree = meshTree;
        this._meshBoss = meshBoss;
    }
    public virtual void Refresh()
    {
        // Resets the mountain to a fixed local position and unit scale.
        this._meshMountain.transform.localPosition = new Vector3(0.09849788f, 4.00983f, 11.3823f);
        // Changing sharedMaterial alters the material asset itself, so every renderer that shares
        // it shows the new texture.
        this._meshTree.renderer.sharedMaterial.mainTexture = Resources.Load("Texture/Objects") as Texture;
        this._meshMountain.transform.localScale = Vector3.one;
        // Destroys the boss mesh's object, so _meshBoss no longer refers to a live object after
        // Refresh.
        Destroy(this._meshBoss.gameObject);
    }


    public virtual void ShowStage()
    {
    }
    public virtual IEnumerator ShowStartPopup()
    {
        yield break;
    }

    public virtual void InitFriendPower()
    {
    }

    protected void ShowEnemyAnimation()
    {
        // Takes the TweenPosition on the enemy game panel, plays it forward, then calls
        // ResetToBeginning.
        TweenPosition tempTweenPos = EnemyManager.instance._panelGame.GetComponent<TweenPosition>();
        tempTweenPos.Play(true);
        tempTweenPos.ResetToBeginning();
    }
    protected void ShowBlock()
    {
        BlockManager.instance.BlockStart();
    }

    /// <summary>
    /// Outside the tutorial, spawns a new copy of the given label prefab under the UI panel for
    /// each of 3, 2, 1 and GO!, 0.5 s apart, with ready and go sounds. No reference to the copies
    /// is kept. Both branches take 1.5 s, so the tutorial keeps the same timing without visuals.
    /// </summary>
    protected  IEnumerator Countdown(GameObject text)
    {
		if(!LevelManager._tutorial) {
			Global.AudioPlay(Global.instance._audioStageReady);
			GameObject go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, text);
			go.transform.localScale = Vector3.one*100;
			go.GetComponent<UILabel>().text = "3";
			
			yield return new WaitForSeconds(0.5f);
			go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, text);
			go.transform.localScale = Vector3.one*100;
			go.GetComponent<UILabel>().text = "2";
			
			yield return new WaitForSeconds(0.5f);
			go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, text);
			go.transform.localScale = Vector3.one*100;
			go.GetComponent<UILabel>().text = "1";
			
			yield return new WaitForSeconds(0.5f);
			Global.AudioPlay(Global.instance._audioStageGO);
			go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, text);
			go.transform.localScale = Vector3.one*100;
			go.GetComponent<UILabel>().text = "GO!";
		} else {
			yield return new WaitForSeconds(1.5f);
		}
    }

    protected void ShowCharacter()
    {
        EnemyManager.instance.CallFirstBoss();
        AnimalManager.instance.CallFirstAnimal();
    }

    /// <summary>
    /// Starts the enemy panel tween and the blocks, waits 0.5 s, then runs Countdown to completion
    /// through a nested StartCoroutine. Only then does it enable the boss tween, with a 0.8 s
    /// delay, about 2 s after the call.
    /// </summary>
    public virtual IEnumerator StartGame(GameObject countdownText)
    {
        ShowEnemyAnimation();
        ShowBlock();
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(Countdown(countdownText));
        GameManager.instance._bossTPos.gameObject.SetActive(true);
        GameManager.instance._bossTPos.delay = 0.8f;
    }

    public virtual IEnumerator ShowEndPopup()
    {
        // Opens the times-up popup and plays its sound, then waits for GameEnd(), 1.5 s more, and
        // finally TimesUp.popupEnd.
        GameObject popup = TopUIManager.instance.OpenPopupTimesUp();
        TimesUp timesUp = popup.GetComponent<TimesUp>();

        Global.AudioPlay(Global.instance._audioTimesUp);
        yield return StartCoroutine(WaitForGameEnd());
        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(WaitForEndPopup());
    }

    protected IEnumerator WaitForGameEnd()
    {
        while(true)
        {
            if(GameManager.instance.GameEnd())
            {
                break;
            }
            yield return null;
        }
    }

    protected IEnumerator WaitForEndPopup()
    {
        while(!TimesUp.popupEnd)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Finds the player's entry by matching sno and returns the entry just before it in
    /// gameScoreList. For [A, B, me, C], i stops at 2 and B is returned. If the player is first, i
    /// is 0 and their own entry is returned. If no entry matches, i equals Count and the last entry
    /// is returned. An empty list gives null.
    /// </summary>
    protected GameScoreInfo GetUpperScoreInfoFromSimulating(int score)
    {
        if(DataManager.instance.gameScoreList.Count == 0) return null;
        int i=0;
        foreach(GameScoreInfo gsi in DataManager.instance.gameScoreList)
        {
            if(gsi.userProfile.sno.CompareTo(DataManager.instance.userProfile.sno) == 0)
            {
                break;
            }
            i++;
        }
        return DataManager.instance.gameScoreList[(i > 0) ? i-1 : i];
    }

    /// <summary>
    /// The ref argument is filled before any early return, so the caller receives the upper entry
    /// even when the answer is false.
    /// </summary>
    protected bool canShowMagicSecondPopup(ref GameScoreInfo upperScoreInfo)
    {
        bool simulating = false;
        int nowScore = Global.lastScore;
        int bestScore = DataManager.instance.userProfile.scoreInfo.bestScore;
        upperScoreInfo = GetUpperScoreInfoFromSimulating(nowScore);

        if(bMaginScecondsPopupOpened) return false;
        if (simulating) return true;
        // Checks run in order. Levels 1–3 never qualify, and neither does an empty ranking. A boss
        // stage with HP left always qualifies, skipping the random and score tests.
        if (Global._level <= 3) return false;
        if (upperScoreInfo == null) return false;
        if(Global.IsBossStage() && Global.bossHP > 0) return true;
        // Integer Random.Range(0, n) returns 0 with chance 1/n, so bonusItemPro 1 always passes
        // and 4 passes one time in four.
        if (UnityEngine.Random.Range(0, Global.bonusItemPro) != 0) return false;
        // The score must be below the best but at least the given fraction of it. For example,
        // best 10000 with percentage 0.8 admits scores 8000..9999.
        if (nowScore < bestScore && nowScore >= bestScore * Global.gameEndItemShowPercentage) return true;
        return false;
    }

    public virtual IEnumerator ShowMagicSecondsPopup(GameObject countdownText)
    {
		// lastScore must be set first, because canShowMagicSecondPopup reads it.
		Global.lastScore = PopupResult.TotalGetScore();
        GameScoreInfo upperScoreInfo = null;
        if(canShowMagicSecondPopup(ref upperScoreInfo) == false) yield break;
		// Marked before the popup opens, so a re-entry during the wait cannot open a second one.
		bMaginScecondsPopupOpened = true;

        // Cleared before opening, so the wait below only ends on this popup's answer.
        PopupMagicSeconds._state = 0;
        GameObject popup = TopUIManager.instance.OpenPopupMagicSecondsN();
        PopupMagicSeconds objPop = popup.GetComponent<PopupMagicSeconds>();
        objPop.score = Global.lastScore;
        objPop.setUpperScoreInfo(upperScoreInfo);


		while(PopupMagicSeconds._state == 0) {
			yield return null;
		}

		// States 2 and 3 grant different remaining times (gameEndTime_ItemSecond_Nor and _Pre) and
		// then run the same 3-2-1-GO countdown before returning the game to ePlay with music.
		if(PopupMagicSeconds._state == 2) {
            Global._leftGameTime = LevelManager.instance.gameEndTime_ItemSecond_Nor;
            
            yield return new WaitForSeconds(0.5f);
            Global.AudioPlay(Global.instance._audioStageReady);
	        GameObject go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, countdownText);
	        go.transform.localScale = Vector3.one*100;
	        go.GetComponent<UILabel>().text = "3";

	        yield return new WaitForSeconds(0.5f);
	        go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, countdownText);
	        go.transform.localScale = Vector3.one*100;
	        go.GetComponent<UILabel>().text = "2";

	        yield return new WaitForSeconds(0.5f);
	        go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, countdownText);
	        go.transform.localScale = Vector3.one*100;
	        go.GetComponent<UILabel>().text = "1";

	        yield return new WaitForSeconds(0.5f);
            Global.AudioPlay(Global.instance._audioStageGO);
	        go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, countdownText);
	        go.transform.localScale = Vector3.one*100;
	        go.GetComponent<UILabel>().text = "GO!";


            GameManager.instance.State = GameState.ePlay;
            GameManager.instance.PlayBGM();
            MyDebugLogger.Log("4");

            PopupMagicSeconds._state = 0;
            // Unity treats a yielded string as a one-frame wait, so this marker matters only to a
            // caller that reads the enumerator's Current value directly.
            yield return "use magic seconds";
		} else if(PopupMagicSeconds._state == 3) {
            Global._leftGameTime = LevelManager.instance.gameEndTime_ItemSecond_Pre;
            
            yield return new WaitForSeconds(0.5f);
            Global.AudioPlay(Global.instance._audioStageReady);
	        GameObject go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, countdownText);
	        go.transform.localScale = Vector3.one*100;
	        go.GetComponent<UILabel>().text = "3";

	        yield return new WaitForSeconds(0.5f);
	        go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, countdownText);
	        go.transform.localScale = Vector3.one*100;
	        go.GetComponent<UILabel>().text = "2";

	        yield return new WaitForSeconds(0.5f);
	        go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, countdownText);
	        go.transform.localScale = Vector3.one*100;
	        go.GetComponent<UILabel>().text = "1";

	        yield return new WaitForSeconds(0.5f);
            Global.AudioPlay(Global.instance._audioStageGO);
	        go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, countdownText);
	        go.transform.localScale = Vector3.one*100;
	        go.GetComponent<UILabel>().text = "GO!";


            GameManager.instance.State = GameState.ePlay;
            GameManager.instance.PlayBGM();

            PopupMagicSeconds._state = 0;
            yield return "use magic seconds";
		} else {
			// Any other state resumes nothing; the method waits one frame and resets the state.
			yield return null;
		}

		// Left at 0 so the next popup starts from a clean state.
		PopupMagicSeconds._state = 0;
    }

    public virtual void PlayBGM()
    {
        // Reloads the clip from Resources on each call and plays it through the AudioSource on
        // this object.
        audio.clip = Resources.Load("Audio/stageBgm") as AudioClip;
        audio.Play();
    }

    public void PauseBGM()
    {
        audio.Pause();
    }

    public void StopBGM()
    {
        audio.Stop();
    }

    /// <summary>
    /// Looks for a dormant bomb, super bomb or rainbow block to decide whether bonus time runs. In
    /// every case it ends by waiting for GameEnd().
    /// </summary>
    public IEnumerator BonusTime()
    {
        bool haveBonus = false;
        foreach (Block bl in BlockManager.instance.randomBlocks)
        {
            if (bl.Type == BlockType.blockRainbow || bl.Type == BlockType.blockBomb || bl.Type == BlockType.blockRainbowDouble || bl.Type == BlockType.blockBombSuper)
            {
                if (bl.State == BlockState.eDormancy)
                {
                    haveBonus = true;
                    break;
                }
            }
        }
        yield return null;

        // A defeated boss cancels bonus time even when special blocks remain.
        if (Global.IsBossStage() && Global.bossHP <= 0)
        {
            haveBonus = false;
        }
      
        if (haveBonus)
        {
            // Shows the times-up popup in bonus mode, and marks BlockManager as timed up before
            // blocks are triggered.
            GameObject popup = TopUIManager.instance.OpenPopupTimesUp();
            TimesUp timesUp = popup.GetComponent<TimesUp>();
            timesUp.showBonusTime = true;
            BlockManager.instance.isTimesUp = true;

            Global.AudioPlay(Global.instance._audioBonuseTime);
            yield return new WaitForSeconds(2f);
            // Combo count is reset after the 2 s banner, so bonus detonations start from zero
            // combo.
            Global._comboCount = 0;

            // Each trigger sets one block's state, waits a frame before polling canSelectBlock,
            // and then waits _blockMoveMax plus 0.1 s. Blocks therefore fire one at a time, in
            // order: bombs, super bombs, then rainbows.
            foreach (Block bl in BlockManager.instance.randomBlocks)
            {
                if (bl.Type == BlockType.blockBomb)
                {
                    if (bl.State == BlockState.eDormancy)
                    {
                        bl.State = BlockState.eBomb;
                        yield return null;

                        while (true)
                        {
                            if (BlockManager.canSelectBlock == true)
                            {
                                break;
                            }
                            yield return null;
                        }

                        yield return new WaitForSeconds(Global._blockMoveMax + 0.1f);
                    }
                }
            }

            foreach (Block bl in BlockManager.instance.randomBlocks)
            {
                if (bl.Type == BlockType.blockBombSuper)
                {
                    if (bl.State == BlockState.eDormancy)
                    {
                        bl.State = BlockState.eBombSuper;
                        yield return null;

                        while (true)
                        {
                            if (BlockManager.canSelectBlock == true)
                            {
                                break;
                            }
                            yield return null;
                        }

                        yield return new WaitForSeconds(Global._blockMoveMax + 0.1f);
                    }
                }
            }

            foreach (Block bl in BlockManager.instance.randomBlocks)
            {
                if (bl.Type == BlockType.blockRainbow || bl.Type == BlockType.blockRainbowDouble)
                {
                    if (bl.State == BlockState.eDormancy)
                    {
                        bl.State = BlockState.eRainbow;
                        yield return null;

                        while (true)
                        {
                            if (BlockManager.canSelectBlock == true)
                            {
                                break;
                            }
                            yield return null;
                        }

                        yield return new WaitForSeconds(Global._blockMoveMax + 0.1f);
                    }
                }
            }

            // A second rainbow pass with the same test runs straight after the first.
            foreach (Block bl in BlockManager.instance.randomBlocks)
            {
                if (bl.Type == BlockType.blockRainbow || bl.Type == BlockType.blockRainbowDouble)
                {
                    if (bl.State == BlockState.eDormancy)
                    {
                        bl.State = BlockState.eRainbow;
                        yield return null;

                        while (true)
                        {
                            if (BlockManager.canSelectBlock == true)
                            {
                                break;
                            }
                            yield return null;
                        }

                        yield return new WaitForSeconds(Global._blockMoveMax + 0.1f);
                    }
                }
            }

            // Keeps sweeping the board. A pass that triggered any block always sweeps again, and
            // the loop ends only after a pass that triggers nothing while GameEnd() is true.
            // Inside the loop, plain and double rainbows are swept separately, but both are set to
            // eRainbow.
            while (true)
            {
                bool haveItem = false;
                foreach (Block bl in BlockManager.instance.randomBlocks)
                {
                    if (bl.Type == BlockType.blockBomb)
                    {
                        if (bl.State == BlockState.eDormancy)
                        {
                            haveItem = true;
                            bl.State = BlockState.eBomb;
                            yield return null;

                            while (true)
                            {
                                if (BlockManager.canSelectBlock == true)
                                {
                                    break;
                                }
                                yield return null;
                            }

                            yield return new WaitForSeconds(Global._blockMoveMax + 0.1f);
                        }
                    }
                }
            
                foreach (Block bl in BlockManager.instance.randomBlocks)
                {
                    if (bl.Type == BlockType.blockBombSuper)
                    {
                        if (bl.State == BlockState.eDormancy)
                        {
                            haveItem = true;
                            bl.State = BlockState.eBombSuper;
                            yield return null;

                            while (true)
                            {
                                if (BlockManager.canSelectBlock == true)
                                {
                                    break;
                                }
                                yield return null;
                            }

                            yield return new WaitForSeconds(Global._blockMoveMax + 0.1f);
                        }
                    }
                }
            
                foreach (Block bl in BlockManager.instance.randomBlocks)
                {
                    if (bl.Type == BlockType.blockRainbow)
                    {
                        if (bl.State == BlockState.eDormancy)
                        {
                            haveItem = true;
                            bl.State = BlockState.eRainbow;
                            yield return null;

                            while (true)
                            {
                                if (BlockManager.canSelectBlock == true)
                                {
                                    break;
                                }
                                yield return null;
                            }

                            yield return new WaitForSeconds(Global._blockMoveMax + 0.1f);
                        }
                    }
                }
            
                foreach (Block bl in BlockManager.instance.randomBlocks)
                {
                    if (bl.Type == BlockType.blockRainbowDouble)
                    {
                        if (bl.State == BlockState.eDormancy)
                        {
                            haveItem = true;
                            bl.State = BlockState.eRainbow;
                            yield return null;

                            while (true)
                            {
                                if (BlockManager.canSelectBlock == true)
                                {
                                    break;
                                }
                                yield return null;
                            }

                            yield return new WaitForSeconds(Global._blockMoveMax + 0.1f);
                        }
                    }
                }

                if (haveItem)
                {
                    yield return null;
                }
                else
                {
                    if (GameManager.instance.GameEnd())
                    {
                        break;
                    }
                    yield return null;
                }
            }
            yield return new WaitForSeconds(0.5f);
        }

        while(true)
        {
            if(GameManager.instance.GameEnd())
            {
                break;
            }
            yield return null;
        }
    }

    public virtual bool ShowSpinWindow()
    {
        return false;
    }

    /// <summary>
    /// Only runs with a friend selected. It clears every current animal and icon, waits 1 s, starts
    /// fpObj, stops boss creation and calls the friend's best animal, using blockRabbit1 when that
    /// is none. It then waits for GameEnd() followed by endFriendAnimalAttack, and makes a boss
    /// only if no target enemies remain.
    /// </summary>
    public IEnumerator FriendPower()
    {
        if (PopupItemShopN._selectFriend != null)
        {
            foreach (Animal ani in Animal._animalList)
            {
                ani.AnimalDestroy();
            }
            AnimalManager.instance.RemoveAllICon();

            yield return new WaitForSeconds(1f);

                if(fpObj != null) fpObj.StartCall();

            Global.AudioPlay(Global.instance._audioFriendPower);
            EnemyManager.instance.stopMakeBoss = true;
                BlockType selectAnimal = PopupItemShopN._selectFriend.bestAnimal;
            if (selectAnimal == BlockType.none)
            {
                selectAnimal = BlockType.blockRabbit1;
            }
                AnimalManager.instance.CallFriendAnimal(selectAnimal);

                while (true)
                {
                    if (GameManager.instance.GameEnd())
                    {
                        break;
                    }
                    yield return null;
                }

                while (true)
                {
                    if (GameManager.instance.endFriendAnimalAttack)
                    {
                        break;
                    }
                    yield return null;
                }

                if (EnemyManager.instance._targetEnemy.Count <= 0)
                {
                    EnemyManager.instance.MakeBoss();
                }
        }
    }

	/// <summary>
	/// Experience is score × gameEventEx × (1 + ExpPercent), truncated, integer-divided by 1000,
	/// with a minimum of 1. For example, score 250000, event 1.0 and ExpPercent 0.2 give 300. On
	/// levels 1–2 for a zero-experience player, ExpPercent is not applied and the result is capped
	/// at GetExData() − 1. If GetExData() returned 40, the most would be 39.
	/// </summary>
	public void CalculateExperience() {
		if(Global._level == 1 || Global._level == 2) {
			if(Global._userExp == 0) {
				Global._exp = Mathf.Min(Mathf.Max(1,(int)(Global._score * Global.gameEventEx) / 1000),Global.instance.GetExData()-1);
			} else {
				float fScore = (Global._score * Global.gameEventEx);
				Global._exp = Mathf.Max(1, (int)(fScore * (1f + Global.ExpPercent)) / 1000);
			}
		} else {
			float fScore = (Global._score * Global.gameEventEx);
			Global._exp = Mathf.Max(1, (int)(fScore * (1f + Global.ExpPercent)) / 1000);
		}
	}

    /// <summary>
    /// When logged in, this runs synchronously within a single step. It stores the grade before,
    /// writes the higher of the boss kill count and level, raises bestScore if lastScore beats it,
    /// re-sorts, and reads the grade after. _rankingUp is set only when the grade number drops and
    /// the new grade is not 0; for example, 5 to 3 sets it. When not logged in, it just waits 0.5
    /// s.
    /// </summary>
    public IEnumerator RankUp()
    {
        if(DataManager.instance.isLogin)
        {
            Global._rankingUp = false;

            int beforeRanking = 0;
            int afterRanking = 0;

			beforeRanking = DataManager.instance.userProfile.scoreInfo.grade;
			ViewRankUp.beforeRanking = beforeRanking;

            DataManager.instance.ShowLoading();
            if (Global._bossKillCount > Global._bossKillLevel)
            {
                DataManager.instance.userProfile.scoreInfo.enemyKillCount = Global._bossKillCount;
            }
            else
            {
                DataManager.instance.userProfile.scoreInfo.enemyKillCount = Global._bossKillLevel;
            }
            
            MyDebugLogger.Log("Stage.Rankup, sort ranking");
            if(Global.lastScore > DataManager.instance.userProfile.scoreInfo.bestScore)
            {
                DataManager.instance.userProfile.scoreInfo.bestScore = Global.lastScore;
            }
            DataManager.instance.SortRanking();

            afterRanking = DataManager.instance.userProfile.scoreInfo.grade;
			DataManager.instance.HideLoading();

            if(beforeRanking > afterRanking && afterRanking != 0)
            {
                Global._rankingUp = true;
            }
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    void SavePreviousData()
    {
        // Copies the boss kill level into PopupResult before SendResult builds its request.
        PopupResult.prevBossKillLevel = Global._bossKillLevel;
    }

    /// <summary>
    /// Waits 0.5 s and then for GameEnd() before building the request, so the values sent are
    /// final.
    /// </summary>
    public virtual IEnumerator SendResult()
    {
        yield return new WaitForSeconds(0.5f);
        
        while(true)
        {
            if(GameManager.instance.GameEnd())
            {
                break;
            }
            yield return null;
        }
        
        SavePreviousData();

        Dictionary<string, object> requestParams = new Dictionary<string, object>();
        Dictionary<string, object> gameResult = new Dictionary<string, object>();
        
        requestParams.Add("gameResult", gameResult);
        requestParams.Add("playCode", Global.instance.playCode);

        gameResult.Add("score", Global.lastScore);
        // The scaled count is written back to Global._cherryCount before being sent. For example,
        // 40 cherries with gameEventCherry 1.5 become 60, and the cast truncates fractions toward
        // zero.
        Global._cherryCount = (int)(Global._cherryCount * Global.gameEventCherry);
        gameResult.Add("cherry", Global._cherryCount);

        // exp and mlev are sent as strings, while the other fields are sent as numbers.
        gameResult.Add("exp", "" + Global._exp);

        // mlev is the larger of the stored boss kill level and this game's kill count.
        if (Global._bossKillLevel < Global._bossKillCount)
        {
            gameResult.Add("mlev", "" + Global._bossKillCount);
        }
        else
        {
            gameResult.Add("mlev","" + Global._bossKillLevel);
        }

        gameResult.Add("bossKeyQty", (BlockManager.instance.getBossKey ? 1 : 0));
        gameResult.Add("rainbowBombCnt", Global._rainbowCount);
        
        gameResult.Add("blockCnt", BlockManager.instance.totalPangCount);
        gameResult.Add("superBombCnt", BlockManager.instance.superBombCreatedCount);
        gameResult.Add("playTime", (int)Global.totalPlayTime);
        // totalTime is the difference between GameManager's end and start timestamps, taken as
        // they are.
        gameResult.Add("totalTime", GameManager.instance.gameEndTimeStamp - GameManager.instance.gameStartTimeStamp);
        gameResult.Add("combo", Global._maxComboCount);

		CommandManager.instance.AddCommand("play/finishGame.privilix", requestParams, GameManager.instance.FinishGameResponseResult, true);

        // Polls GameManager.state_result each frame until it leaves 0.
        while(GameManager.instance.state_result == 0)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Checks all direct children by name before descending into each child in order. A deeper
    /// match under an earlier child can therefore win over a shallower match under a later one.
    /// Returns null when no child has the name.
    /// </summary>
    UISprite GetChildUISprite(GameObject in_obj)
    {
        for (int i = 0; i < in_obj.transform.childCount; i++)
        {
            if (in_obj.transform.GetChild(i).name == "Sprite (yes_e)")
            {
                return in_obj.transform.GetChild(i).GetComponent<UISprite>();
            }
        }
        for (int i = 0; i < in_obj.transform.childCount; i++)
        {
            UISprite t_child = GetChildUISprite(in_obj.transform.GetChild(i).gameObject);
            if (t_child != null)
            {
                return t_child;
            }
        }
        return null;
    }

    public IEnumerator ShowSendThanksCloverToFriendPopup()
    {
        if (PopupItemShopN._selectFriend != null)
        {
            // Shown only for a friend that is not virtual and has an sno.
            if (PopupItemShopN._selectFriend.userProfile.isVirtualFriend == false &&
                PopupItemShopN._selectFriend.userProfile.sno != null)
            {
                string column = Global.instance.GetString(EString.eMessageBox_FPThankClover);
                // Substitutes the friend's nickname for the "[0]" placeholder in the localized
                // message.
                column = column.Replace("[0]", PopupItemShopN._selectFriend.userProfile.nickName);
                GameManager.instance._popup = TopUIManager.instance.OpenPopupMessage("INFO", column,
                                                                                     BoxType.eImageText_OK,
                                                                                     "Clover");
                // Yes and close are routed by method name to GameManager's object, and the popup
                // is not destroyed automatically on yes.
                GameManager.instance._popup._autoYesDestroy = false;
                GameManager.instance._popup.receiveObj = GameManager.instance.gameObject;
                GameManager.instance._popup.functionYes = "PopupSendClover";
                GameManager.instance._popup.functionClose = "PopupDontSendClover";
                GameManager.instance._popup._okToYes = true;
                Vector3 vector = GameManager.instance._popup._btnYes.transform.localPosition;
                vector.x = 130f;
                GameManager.instance._popup._btnYes.transform.localPosition = vector;
                // The No button is cloned from Yes, so it inherits its look. Assigning
                // transform.parent keeps world scale, which is why localScale is reset to one
                // afterwards.
                GameObject obj2 = Instantiate(GameManager.instance._popup._btnYes.gameObject) as GameObject;
                obj2.transform.parent = GameManager.instance._popup._btnYes.transform.parent;
                vector.x = -130f;
                obj2.transform.localPosition = vector;
                obj2.transform.localScale = Vector3.one;
                obj2.GetComponent<UIButtonPoko>().target = GameManager.instance._popup.gameObject;
                obj2.GetComponent<UIButtonPoko>().functionName = "BtnClose";
                obj2.GetComponent<UIButtonPoko>().gameObject.SetActive(true);
                // The clone keeps the Yes button's child names, so its label is found by the
                // "Label (yes_e)" name.
                UILabel noLabel = GetChildUILabel(obj2);
                GameManager.instance._popup._buttonYes.text = LanguagePack.GetString("Yes");
                noLabel.text = LanguagePack.GetString("No");

                // Cleared before waiting, so a true value left from earlier cannot end the wait at
                // once.
                GameManager.instance.sendClover = false;
                while (GameManager.instance.sendClover == false)
                {
                    yield return null;
                }
                yield return new WaitForSeconds(0.3f);
            }
        }
    }

    /// <summary>
    /// Uses the same search order as GetChildUISprite: direct children first, then each subtree in
    /// order. Returns null when nothing matches.
    /// </summary>
    private UILabel GetChildUILabel(GameObject in_obj)
    {
        for (int i = 0; i < in_obj.transform.childCount; i++)
        {
            if (in_obj.transform.GetChild(i).name == "Label (yes_e)")
            {
                return in_obj.transform.GetChild(i).GetComponent<UILabel>();
            }
        }
        for (int i = 0; i < in_obj.transform.childCount; i++)
        {
            UILabel t_child = GetChildUILabel(in_obj.transform.GetChild(i).gameObject);
            if (t_child != null)
            {
                return t_child;
            }
        }
        return null;
    }

    public IEnumerator ShowResult()
    {
		// Opens the result window and waits one frame before hiding the in-game UI.
		TopUIManager.instance.OpenResultWindow();
        yield return null;
        UIManager.instance.HideByResultPopup();
    }
}
