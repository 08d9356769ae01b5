/*
 * Shows the new-best-record popup. Start fills the score labels, spawns a separate particle object
 * and loads two-frame textures for three animals; CoAnimal then flips between the frames until the
 * popup is destroyed. The rabbit frames come from two PNG files under Global.localPath when the
 * "_ViewLoad_" preference names a set, and from Resources otherwise. _fromWWW records which source
 * was used so OnDestroy releases the textures the right way. _successSend is the shared post
 * state: CoKakaoStoryPost resets it and waits, while OnPost, called directly or from
 * OnApplicationPause, sets it and restores the buttons.
 */
using UnityEngine;
using System.Collections;
using PokopangProtocols;


public class PopupNewBestRecord : PopupBase
{
    public UITexture _sheep;
    public UITexture _mole;
    public UITexture _rabbit;
    UnityEngine.Texture _ttSheep1;
    UnityEngine.Texture _ttSheep2;
    UnityEngine.Texture _ttMole1;
    UnityEngine.Texture _ttMole2;
    UnityEngine.Texture _ttrabbit1;
    UnityEngine.Texture _ttrabbit2;
    public UIButtonPoko _buttonShare;
    public UIButtonPoko _buttonClose;

    public UILabel _score;
    public UILabel _bestScore;

    public AudioClip _audio;


    GameObject particle;
    bool _fromWWW = false;
    public UserProfile _profile;

    PopupMessage _popup = null;

    const int _postResult_NONE = 0;
    const int _postResult_Success = 1;
    const int _postResult_Failed = -1;
    /// <summary>
    /// Holds one of the three _postResult_ constants and stays NONE until OnPost reports success
    /// (1) or failure (-1).
    /// </summary>
    int _successSend = _postResult_NONE;
	
	IEnumerator Start()
	{

		// The previous best line appears only when a best score exists and Global._maxRecordCnt is
		// zero. The "#,#" format adds group separators, so 1234567 becomes "1,234,567".
		if(Global._myBestScore>0 && Global._maxRecordCnt == 0){
			_bestScore.gameObject.SetActive(true);
			string des = Global.instance.GetString(EString.eMyBestScoreEvent_Score);
			des = des.Replace("[0]",Global._beforeBestScore.ToString("#,#"));
			_bestScore.text = des;
		}

        transform.localPosition = new Vector3(0.0f, 0.0f,-100.0f);

        PopupBaseStart(true);

        // The particle is instantiated without a parent, so it outlives the popup unless BtnClose
        // destroys it.
        GameObject obj = Resources.Load("Prefab/Particle") as GameObject;
        particle = Instantiate(obj) as GameObject;
        particle.transform.position = new Vector3(0.0f, 2.5f, 2.4f);

        _ttSheep1 = Resources.Load("Texture/NewBestRecord/ltSheep1") as Texture;
        _ttSheep2 = Resources.Load("Texture/NewBestRecord/ltSheep2") as Texture;
        _ttMole1 = Resources.Load("Texture/NewBestRecord/ltMole1") as Texture;
        _ttMole2 = Resources.Load("Texture/NewBestRecord/ltMole2") as Texture;
        _sheep.material = null;
        _sheep.mainTexture = _ttSheep1;
        _mole.material = null;
        _mole.mainTexture = _ttMole1;

        string nameLoad = PlayerPrefs.GetString("_ViewLoad_", "none");
        _fromWWW = false;
        if (nameLoad != "none") {

            string path = Global.localPath + nameLoad + "5.png";

            WWW www = new WWW(path);
            yield return www;

            // A frame is accepted only when the request has no error, yields a texture and
            // returned a non-empty body.
            if (www.error == null && www.texture != null && www.text.Length > 0) {
                _ttrabbit1 = www.texture;
            }

            path = Global.localPath + nameLoad + "6.png";

            www = new WWW(path);
            yield return www;

            if (www.error == null && www.texture != null && www.text.Length > 0) {
                _ttrabbit2 = www.texture;
            }

            // Both rabbit frames must load. If either fails, the preference is reset to "none" so
            // later popups skip the download, and both are cleared so the Resources pair below is
            // used instead of a mixed set.
            if(_ttrabbit1 == null || _ttrabbit2 == null){

                PlayerPrefs.SetString("_ViewLoad_", "none");
                _ttrabbit1 = null;
                _ttrabbit2 = null;
            }
            else{
                _fromWWW = true;
            }
		}

		if(_ttrabbit1 == null){
			_ttrabbit1 = Resources.Load("Texture/Result/rabbitBest1") as Texture;
		}
		if(_ttrabbit2 == null){
			_ttrabbit2 = Resources.Load("Texture/Result/rabbitBest2") as Texture;
		}
		_rabbit.material = null;
        _rabbit.mainTexture = _ttrabbit1;

		_score.text = string.Format("{0:N0}", DataManager.instance.userProfile.scoreInfo.recordScore); 

        StartCoroutine(CoAnimal());

		Global.AudioPlay(_audio);
	}

    /// <summary>
    /// The first frame shows for 0.5 s and the second for 1.0 s, with MakePixelPerfect resizing
    /// each widget to its new texture. The loop only ends when Unity stops the coroutine along with
    /// the destroyed object.
    /// </summary>
    IEnumerator CoAnimal() {
        while (true) {
            yield return new WaitForSeconds(0.5f);
            _sheep.mainTexture = _ttSheep2;
            _mole.mainTexture = _ttMole2;
            _rabbit.mainTexture = _ttrabbit2;
            _sheep.MakePixelPerfect();
            _mole.MakePixelPerfect();
            _rabbit.MakePixelPerfect();
            yield return new WaitForSeconds(1.0f);
            _sheep.mainTexture = _ttSheep1;
            _mole.mainTexture = _ttMole1;
            _rabbit.mainTexture = _ttrabbit1;
            _sheep.MakePixelPerfect();
            _mole.MakePixelPerfect();
            _rabbit.MakePixelPerfect();
        }
    }


	void BtnShare()
	{
		string message = string.Format(LanguagePack.GetString("PopupNewBestScore_BragMessage"), PlatformManager.DOWNLOAD_URL);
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
	
	IEnumerator ShowPopupBrag(string msg)
	{
		Application.CaptureScreenshot ("screenShot.png");
		yield return null;
		TopUIManager.instance.OpenPopupBrag (msg, "screenShot.png");
	}

    void PopupSendYes()
    {
    }

    IEnumerator CoKakaoStoryPost()
    {
        DataManager.instance.ShowLoading(2.0f);
        _popup.ActionEnd();
        yield return new WaitForSeconds(0.4f);

        // Reset before waiting so that a result left from an earlier post does not end the loop at
        // once.
        _successSend = _postResult_NONE;

        string message = Global.instance.GetString(EString.eKakaoStory_Bestscore);
        message = message.Replace("[0]", string.Format("{0:N0}", DataManager.instance.userProfile.scoreInfo.recordScore));

        while (true) {
            if (_successSend != _postResult_NONE) {
                break;
            }
            yield return null;
        }
        yield break;
    }

    void OnApplicationPause(bool pause)
    {
        // On resume with no result yet, the post counts as failed, which re-enables sharing and
        // hides the loading indicator.
        if (pause == false) {
            if (_successSend == _postResult_NONE) {
                OnPost(false);
            }
        }
    }

    /// <summary>
    /// Success greys out and disables the share button; failure restores it. In both cases the
    /// close button is re-enabled and loading is hidden.
    /// </summary>
    public void OnPost(bool result)
    {
        if (result)
        {
            _successSend = 1;
            _buttonShare.collider.enabled = false;
            _buttonShare.color = new Color(0.6f, 0.6f, 0.6f); ;
        }
        else
        {
            _buttonShare.collider.enabled = true;
            _buttonShare.color = Color.white;

            _successSend = -1;
        }

        _buttonClose.collider.enabled = true;
        _buttonClose.color = Color.white;
        DataManager.instance.HideLoading();
    }
	
	void OnDestroy()
	{
        // Textures from WWW were created at runtime and are destroyed, while the Resources
        // fallbacks are unloaded as assets.
        if (_fromWWW) {
            Destroy(_ttrabbit1);
            Destroy(_ttrabbit2);
        } else {
		    if (_ttrabbit1 != null) {
			    Resources.UnloadAsset(_ttrabbit1);
		    }
		    if (_ttrabbit2 != null) {
			    Resources.UnloadAsset(_ttrabbit2);
		    }
        }
		if(_ttSheep1 != null){
			Resources.UnloadAsset(_ttSheep1);
		}
		if(_ttSheep2 != null){
			Resources.UnloadAsset(_ttSheep2);
		}
		if(_ttMole1 != null){
			Resources.UnloadAsset(_ttMole1);
		}
		if(_ttMole2 != null){
			Resources.UnloadAsset(_ttMole2);
		}

		PopupResult._waitNewBestScorePopup = false;
	}
	
	void BtnClose()
	{
        PopupBaseDestroy(false);
        

		if(particle != null)
			Destroy(particle);
	}
}
