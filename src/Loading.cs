/*
 * Shows a loading screen that survives scene changes. It first loads the scene named Empty, then
 * Global._stageLoadingName. For Game, it keeps the screen up at least 2.5 s before that load and 3
 * s overall, then fades in and destroys itself. Update animates LOADING with zero to three dots.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	public UILabel _textLoad;
	public UIAnchor _uiAnchorTip;
	void Awake () {
		// The tip panel is kept only for non-bonus Game loads.
		if (Global._stageLoadingName != "Game" || Global.IsBonusStage()){
			DestroyImmediate(_uiAnchorTip.gameObject);
		}
	}

	IEnumerator Start () {
		DontDestroyOnLoad(this.gameObject);

		float _timer = 0.1f;
		yield return new WaitForSeconds(0.1f);

		AsyncOperation async = Application.LoadLevelAsync("Empty");
		while (!async.isDone)
		{
			_timer += Global._deltaTime;
			yield return null;
		}
		
		yield return null;
		yield return null;

		if (Global._stageLoadingName == "Game" && _timer < 2.5f){
			yield return new WaitForSeconds(2.5f - _timer);
			_timer = 2.5f;
		}
		
		async = Application.LoadLevelAsync(Global._stageLoadingName);
		while (!async.isDone)
		{
			_timer += Time.deltaTime;
			yield return null;
		}


		if (Global._stageLoadingName == "Game" && _timer < 3f){
			yield return new WaitForSeconds(3.0f - _timer);
		}

		CameraFade.StartAlphaFade(Color.black, true, 1f, 0f, null);

		
		DestroyImmediate(this.gameObject);
	}
	
	void Update () {
		string str = "LOADING";

		int pingPong = Mathf.RoundToInt( Mathf.PingPong(Time.time*5, 3));
		for (int i=0;i<pingPong;i++){
			str += ".";
		}

		_textLoad.text = str;
	}
}
