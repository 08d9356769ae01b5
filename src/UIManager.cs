/*
 * Drives the in-game HUD as a singleton. Start and Reflesh set up the layout for credit, bonus,
 * boss or normal stages by hiding widgets and swapping textures. Update polls Global every frame
 * for score, remaining time, rainbow points and cherries, and animates labels only when a value
 * changes. Other game code calls the Show and Add methods to spawn floating damage, score, combo
 * and lucky popups from prefabs. AddTime shows a single time-bonus balloon that collects further
 * additions until its animation completes.
 */
using UnityEngine;
using System.Collections;

public class UIManager : MonoBehaviour
{
	public static UIManager instance = null;
	
	public UILabel ScoreCount;
	public TweenScale ScoreTweenScale;

	public UILabel SwipeCount;
	public TweenPosition tweenSwipeCount;
	public UITexture _menuBack;
	public UIPanel _panelUI;
	public UILabel _cherryCount;
	public UISlider RainbowBar;
	public UIPanel _uiPanel;
	public UIPanel _panelBlock;
	public UIPanel _panelBlockBack;
	public GameObject _objScore;
	public GameObject _objScoreF;
	public GameObject _objDamage;
	public GameObject _objCombo;
	public GameObject _objLucky;
	public GameObject _objBlueberry;
	public GameObject _uiCherryIcon;
	GameObject _combo;
	public UITexture _hurryUp;
	public UIPanel _panelUIForHurryUp;
	
	public GameObject _objRainbowBar;	
	public GameObject _objMountain;	
	public GameObject _objGrass;	
	public UIPanel _uiPanelTimer;
	public UISlider _timeBar;
	public UISprite _timeBarColor;
	public UISprite _rainbowIcon;
	public Texture[] _hurryRabbit;
	Texture _textureTopUIBgNight;
	public UISprite _eventBlueberry;
	bool showHurryUp;
	int rabbitIndex;
	
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Mountain and grass use queue 2997, below the 3002 that Reflesh gives the UI panel, so
		// they draw before it.
		_objMountain.renderer.material.renderQueue = 2997;
		_objGrass.renderer.material.renderQueue = 2997;
		
		// Without the blueberry event the badge is removed; on bonus stages its tween path is
		// shifted 410 units right instead.
		if(!Global._gameEventBlueberry)
		{
			Object.Destroy(_eventBlueberry.gameObject);
		}
		else if(Global.IsBonusStage())
		{
			TweenPosition t = _eventBlueberry.GetComponent<TweenPosition>();
			t.from += Vector3.right*410;
			t.to += Vector3.right*410;
		}

		Reflesh();
	}
		
	/// <summary>
	/// Branches are checked in order: credit, bonus, boss, then normal. Every special stage hides
	/// ScoreCount, and only the final branch shows it.
	/// </summary>
	public void Reflesh()
	{
		_panelUI.startingRenderQueue = 3002;
			
		if(Global.IsCreditStage())
		{
			_uiPanelTimer.gameObject.SetActive(false);
			ScoreCount.gameObject.SetActive(false);
			_objRainbowBar.SetActive(false);
			_cherryCount.gameObject.SetActive(false);
			_uiCherryIcon.gameObject.SetActive(false);
			
			// The loaded texture is kept in _textureTopUIBgNight so OnDestroy can unload it.
			_textureTopUIBgNight = (Texture)Resources.Load("companyLogo");
			_menuBack.mainTexture = _textureTopUIBgNight;
			_menuBack.MakePixelPerfect();
			_menuBack.cachedTransform.localScale *= 0.4f;
			_menuBack.cachedTransform.localPosition = new Vector3(-174, 470, 0);
		}
		else if(Global.IsBonusStage())
		{
			ScoreCount.gameObject.SetActive(false);
			_textureTopUIBgNight = (Texture)Resources.Load("Texture/bonusTopUIBg");
			_menuBack.mainTexture = _textureTopUIBgNight;
			_menuBack.MakePixelPerfect();
			_objRainbowBar.SetActive(false);
			// The 413-unit offset is added to the current position, so each further call on a
			// bonus stage moves the cherry widgets again.
			_uiCherryIcon.transform.localPosition += Vector3.right*413f;
			_cherryCount.transform.localPosition += Vector3.right*413f;
		}
		else if(Global.IsBossStage())
		{
			_bossImg.material = null;
			
			if(Global.systemLanguage == SystemLanguage.Korean)
			{
				_bossImg.mainTexture = Resources.Load("Texture/btnBossBattle") as Texture2D;
			}
			
			_bossImg.gameObject.SetActive(true);
			ScoreCount.gameObject.SetActive(false);
		}
		else
		{
			ScoreCount.gameObject.SetActive(true);
		}
	}
	
	public void HideHurryUp()
	{
		TweenPosition t = _hurryUp.GetComponent<TweenPosition>();
		t.Play(false);
	}

	public void HideByResultPopup()
	{
		_uiPanel.gameObject.SetActive(false);
		_panelBlock.gameObject.SetActive(false);
		_panelBlockBack.gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		if(_textureTopUIBgNight != null){
			Resources.UnloadAsset(_textureTopUIBgNight);
		}
	}

	void Update()
	{
		// Bonus stages skip SetScore because their score label is hidden in Reflesh.
		if(!Global.IsBonusStage())
			SetScore(Global._score);
		SetTimeProgress();
		SetRainbowProgress();
		SetCherry(Global._cherryCount);
			
		
		// In the last five seconds, n flips between 0 and 1 every 0.2 s of Time.time (Time.time*5
		// truncated, then mod 2), alternating two hurry-up textures; _hurryRabbit needs at least
		// two entries.
		if(Global._leftGameTime <= 5.0f){
			int n = (int)(Time.time*5) % 2;
			
			// On the first frame under five seconds, the banner is activated once and its panel is
			// raised to queue 3004, above the HUD's 3002.
			if(!showHurryUp){
				showHurryUp = true;
				_hurryUp.gameObject.SetActive(true);
				
				rabbitIndex = n;
				_hurryUp.mainTexture = _hurryRabbit[n];
				_hurryUp.MakePixelPerfect();
				
				_panelUIForHurryUp.startingRenderQueue = 3004;
			}
			
			if(rabbitIndex != n){
				rabbitIndex = n;
				_hurryUp.mainTexture = _hurryRabbit[n];
				_hurryUp.MakePixelPerfect();
			}
		}
	}
	
	public void ShowDamage(int in_damage, Vector3 in_pos)
	{
		GameObject scoreObj = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, _objDamage);
		scoreObj.transform.position = in_pos;
		scoreObj.GetComponent<UILabel>().text = in_damage.ToString();
		
		TweenPosition tw = scoreObj.GetComponent<TweenPosition>();
		tw.from = scoreObj.transform.localPosition;
		tw.to = tw.from + Vector3.up*30;
	}
	
	GameObject _scoreNow;
	
	/// <summary>
	/// Fades the pending running-score label through its TweenColor and forgets it, so the next
	/// ShowNowScore creates a new label.
	/// </summary>
	public void HideNowScore()
	{
		if(_scoreNow != null)
		{
	      TweenColor tw = _scoreNow.GetComponent<TweenColor>();
	      tw.ResetToBeginning();
	      tw.Play();
		   _scoreNow = null;
		}
	}
		
	/// <summary>
	/// Reuses one label for a running score. Each call moves it to in_pos, rewrites the number and
	/// restarts the size and rise tweens, using height 40 while in progress and 50 on the final
	/// call. Only the final call (in_end) adds in_score to Global._score, fades the label and
	/// clears it, so intermediate values are for display only.
	/// </summary>
	public void ShowNowScore(int in_score, Vector3 in_pos, int in_kind, bool in_end)
	{
		if(Global.IsBonusStage() || Global.IsCreditStage())
			return;

		// 이전 스코어가 없었으면 새로 만들어준다.
		if(_scoreNow == null)
		{
			GameObject t_scoreObj = NGUITools.AddChild(BlockManager.instance._panelGame.gameObject, _objScoreF);
			_scoreNow = t_scoreObj;
		}
		_scoreNow.transform.position = in_pos;
		_scoreNow.GetComponent<UILabel>().text = in_score.ToString();
		
		TweenWidth tw1 = _scoreNow.GetComponent<TweenWidth>();
		TweenHeight tw2 = _scoreNow.GetComponent<TweenHeight>();

		if(!in_end)
		{	
			tw1.from = 40;
			tw1.to = 1000;
			tw2.from = 0;
			tw2.to = 40;
		}
		else
		{
                tw1.from = 50;
                tw1.to = 1000;
                tw2.from = 0;
                tw2.to = 50;

		}
		
		TweenPosition tw3 = _scoreNow.GetComponent<TweenPosition>();
		tw3.from = _scoreNow.transform.localPosition + Vector3.up*90f;
		tw3.to = tw3.from + Vector3.up*30;
		
		tw3.ResetToBeginning();
		tw3.Play();
		
		tw1.ResetToBeginning();
		tw2.ResetToBeginning();
		tw1.Play();
		tw2.Play();
		
		if(in_end)
		{
			Global._score += in_score;
			TweenColor tw4 = _scoreNow.GetComponent<TweenColor>();
			tw4.ResetToBeginning();
			tw4.Play();
			
			_scoreNow = null;
		}
	}
	
	public void AddScore(int in_score, Vector3 in_pos, float in_scale=50f)
	{
		if(Global.IsBonusStage() || Global.IsCreditStage())
			return;
		
		// Unlike ShowNowScore, this adds to Global._score at once; the popup grows in height from
		// 0 to in_scale while its width stays 1000.
		Global._score += in_score;
		
		GameObject scoreObj = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, _objScore);
		scoreObj.transform.position = in_pos;
		scoreObj.GetComponent<UILabel>().text = in_score.ToString();
		
		TweenWidth tw1 = scoreObj.GetComponent<TweenWidth>();
		TweenHeight tw2 = scoreObj.GetComponent<TweenHeight>();
		
		tw1.from = 1000;
		tw1.to = 1000;
		
		tw2.from = 0;
		tw2.to = (int)in_scale;
		
		TweenPosition tw3 = scoreObj.GetComponent<TweenPosition>();
		tw3.from = scoreObj.transform.localPosition;
		tw3.to = tw3.from + Vector3.up*30;
	}
	
	public void ShowCombo()
	{
		if(_combo != null){
			Object.Destroy(_combo);
			_combo = null;
		}
		
		// Only one combo label exists at a time, because the previous one is destroyed first. The
		// [F25802] tag is an NGUI color code applied to the word COMBOS.
		_combo = NGUITools.AddChild(_uiPanel.gameObject, _objCombo);
		_combo.transform.position = new Vector3(-180.5f, 180.0f, 0);
		_combo.transform.localScale = Vector3.one * 52.0f;
		_combo.GetComponent<UILabel>().text = Global._comboCount.ToString() + "[F25802]COMBOS";
	}

	public void ShowLucky(Vector3 in_pos)
	{
		GameObject luckyObj = NGUITools.AddChild(_uiPanel.gameObject, _objLucky);
		luckyObj.transform.position = in_pos;
		
		TweenPosition tw = luckyObj.GetComponent<TweenPosition>();
		tw.from = luckyObj.transform.localPosition;
		tw.to = luckyObj.transform.localPosition + Vector3.up*100.0f;
		
		luckyObj.GetComponent<UITexture>().MakePixelPerfect();
	}
		
	public void ShowBlueberry(Vector3 in_pos)
	{
		NGUITools.AddChild(_uiPanelTimer.gameObject, _objBlueberry);
	}
			
	private void SetScore(int in_score)
	{
		// _tempScore caches the last shown score, so the text and pulse tween update only on
		// change. N0 adds group separators, e.g. 12345 shows as 12,345 under an English culture.
		if(_tempScore != in_score)
		{
			_tempScore = in_score;
			ScoreCount.text = string.Format("{0:N0}", in_score);
			ScoreTweenScale.ResetToBeginning();
			ScoreTweenScale.Play();
		}
	}

	private void SetCherry(int in_count)
	{
		_cherryCount.text = in_count.ToString();
	}

	private void SetRainbowProgress()
	{
		// Fill is current rainbow points over the threshold for the next rainbow: rainbowMakeScore
		// plus rainbowMakeAddScore per rainbow already made. E.g. with a base of 100, 20 added and
		// 2 made, 60 points fill 60/140 ≈ 0.43.
		RainbowBar.value = (float)Global._rainbowPoint / (float)(Global.rainbowMakeScore + Global._rainbowCount*Global.rainbowMakeAddScore);
	}

	private void SetTimeProgress()
	{
		// Seconds are rounded up, so 4.2 s left shows 5. At 5 or fewer, the colors alternate every
		// 0.1 s: 4.2*10 = 42 is even, giving white text on a red bar.
		int cs = Mathf.CeilToInt(Global._leftGameTime);
		
		if(cs <= 5){
			if((int)(Global._leftGameTime*10.0f)%2 == 0){
				SwipeCount.color = Color.white;
				_timeBarColor.color = new Color(1.0f, 0.3f, 0.3f);
			}else{
				SwipeCount.color = new Color(1.0f, 0.3f, 0.3f);
				_timeBarColor.color = new Color(1.0f, 0.84f, 0.1f);
			}
		}
		
		// Like SetScore, only a change of whole second restarts the countdown pulse tween.
		if(_tempSwipeCount != cs){
			_tempSwipeCount = cs;
			SwipeCount.text = cs.ToString();
			tweenSwipeCount.ResetToBeginning();
			tweenSwipeCount.Play();
		}
		
		if(Global.IsBonusStage())
			_timeBar.value = Global._leftGameTime / Global._bonusGameTime;
		else
		{
			_timeBar.value = Global._leftGameTime / Global._gameTime;
		}	
	}

	private int _tempScore;
	private int _tempSwipeCount;
	
	public void OnPause()
	{
		// Pausing is refused outside ePlay and during the final second.
		if(GameManager.instance.State == GameState.ePlay && Global._leftGameTime > 1.0f){
			TopUIManager.instance.OpenPausePopup();
		}
	}
	
	void OnRestart()
	{
		Application.LoadLevel("Game");
	}

	public void OnGameStart()
	{		
	}

	public void OnGameEnd()
	{	
	}

	public UITexture _bossImg;


	public GameObject _timeAddBallonPrefab;

	public TimeAddBallon _currentTimeAddBallon = null;

	/// <summary>
	/// While a balloon exists, further bonuses are added to its Time instead of creating another.
	/// Its completion callback, ResetTimeAddBallon, destroys it and clears the field so the next
	/// call creates a new one. The color flash runs only above five seconds, since the last five
	/// seconds already blink in SetTimeProgress.
	/// </summary>
	public void AddTime(float time)
	{
		if (_currentTimeAddBallon == null)
		{
			GameObject parentObject = NGUITools.FindInParents<UIPanel>(SwipeCount.gameObject).gameObject;

			GameObject gameObject = NGUITools.AddChild(parentObject, _timeAddBallonPrefab);

			TimeAddBallon timeAddBallon = gameObject.GetComponent<TimeAddBallon>();
			timeAddBallon.Time = time;
			timeAddBallon.OnShowAnimationCompleted = ResetTimeAddBallon;
			timeAddBallon.ShowAnimation();
			
			if (Global._leftGameTime > 5)
			{
				StartCoroutine(ChangeLeftTimeColor());
			}
			
			_currentTimeAddBallon = timeAddBallon;
		}
		else
		{
			_currentTimeAddBallon.Time += time;
		}
	}
	
	/// <summary>
	/// Flashes red, then yellow, for half a second each, then sets the text back to white. The bar
	/// stays yellow until SetTimeProgress recolors it.
	/// </summary>
	private IEnumerator ChangeLeftTimeColor()
	{
		SwipeCount.color = new Color(1.0f, 0.3f, 0.3f);
		_timeBarColor.color = new Color(1.0f, 0.3f, 0.3f);
		
		yield return new WaitForSeconds(0.5f);
		SwipeCount.color = new Color(1.0f, 0.84f, 0.1f);
		_timeBarColor.color = new Color(1.0f, 0.84f, 0.1f);
		
		yield return new WaitForSeconds(0.5f);
		SwipeCount.color = Color.white;
	}
	
	private void ResetTimeAddBallon()
	{
		Destroy(_currentTimeAddBallon.gameObject);
		_currentTimeAddBallon = null;
	}
}
