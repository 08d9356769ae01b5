using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Title view of the Load scene. DataManager waits on IsWaitingStartButton (the start button
/// clears it) and on IsReady (the title art is shown). Once DataManager has loaded everything,
/// this view leaves Load: a first-time player goes to the prologue, everyone else to the lobby.
/// </summary>
public class ViewLoad : MonoBehaviour
{
	public static ViewLoad Instance = null;

	/// <summary>
	/// Set true by DataManager.Start and before every reboot; BtnStart sets it false.
	/// </summary>
	public static bool IsWaitingStartButton = false;

	public bool IsReady { get; private set; }

	public UITexture _bg;
	public UITexture _title;
	public UITexture _boni;
	public UITexture _havi;
	public GameObject _btnStart;

	private List<Texture> _wwwTextures = new List<Texture>();
	private List<Texture> _resourceTextures = new List<Texture>();

	void Awake()
	{
		Instance = this;
		IsReady = false;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;

		foreach (Texture t in _wwwTextures)
			Destroy(t);
		foreach (Texture t in _resourceTextures)
			Resources.UnloadAsset(t);
	}

	IEnumerator Start()
	{
		// "_ViewLoad_" names the image set DataManager saved under Global.localPath; "none" means
		// the built-in art. A file that fails to load falls back to the built-in image.
		string nameLoad = PlayerPrefs.GetString("_ViewLoad_", "none");

		UITexture[] widgets = { _bg, _title, _boni, _havi };
		string[] fileName = { "loadingBg", "loadingTitle", "loadingBoni", "loadingHavi" };

		for (int i = 0; i < widgets.Length; i++)
		{
			Texture texture = null;
			if (nameLoad != "none")
			{
				WWW www = new WWW(Global.localPath + nameLoad + fileName[i] + ".png");
				yield return www;

				if (www.error == null && www.texture != null && www.text.Length > 0)
				{
					texture = www.texture;
					_wwwTextures.Add(texture);
				}
				www.Dispose();
			}

			if (texture == null)
			{
				texture = Resources.Load("Texture/5.Loading/" + fileName[i]) as Texture;
				if (texture != null)
					_resourceTextures.Add(texture);
			}

			widgets[i].material = null;
			widgets[i].mainTexture = texture;
		}

		IsReady = true;

		// DataManager is rebuilt on a reboot, so it is looked up every frame.
		while (DataManager.instance == null || !DataManager.instance.dataManagerInfoLoadCompleted)
			yield return null;

		Leave();
	}

	void Update()
	{
		// The start button only shows while DataManager waits for it (not on auto login).
		if (_btnStart.activeSelf != IsWaitingStartButton)
			_btnStart.SetActive(IsWaitingStartButton);
	}

	/// <summary>
	/// A first-time player (the same rule that picks the basic tutorial) sees the prologue, which
	/// itself loads Game; everyone else goes to the lobby.
	/// </summary>
	void Leave()
	{
		if (Global._level == 1 && Global._userExp == 0 && Global.skipTutorial == false)
		{
			Application.LoadLevel("Prologue");
		}
		else
		{
			Global.LoadingScene("Menu");
		}
	}

	void BtnStart()
	{
		IsWaitingStartButton = false;
	}
}
