/*
 * Plays a five-cut prologue. Each cut is a child GameObject shown one at a time. When a cut opens,
 * its textures are loaded from Resources and assigned to NGUI UITexture widgets, and a camera fade
 * and audio clips start. Progress is held in _currCut: the Cut*End and EndPrologue methods raise
 * it and reveal the Next button and description, and BtnNext reads it to choose which cut to open
 * next. Start must run first, because it loads every audio clip and the cut-1 textures that later
 * steps reuse. After the fifth cut, a press loads the "Game" scene asynchronously, and OnDestroy
 * unloads every texture and clip field.
 */
using UnityEngine;
using System.Collections;

public class Prologue : MonoBehaviour {

	/// <summary>
	/// _currCut is kept out of serialization, so it starts at 0 on every run; BtnNext ignores
	/// presses at 0 until Cut1End sets it to 1.
	/// </summary>
	[System.NonSerialized]
	public int _currCut;
	/// <summary>
	/// Cut containers are indexed 0 to 4; Start and BtnNext reach index 4, so at least five entries
	/// are needed.
	/// </summary>
	public GameObject[] _cut;
	public GameObject _btnNext;
	public UILabel _nextButtonLabel;
	public UILabel _descriptionLabel;
	public GameObject _descriptionGO;
	
	//Cut1
	public UITexture[] _cut1;
	private Texture _devil;
	private Texture _proBg1;
	private Texture _c;
	private Texture _eye;
	//Cut2
	public UITexture[] _cut2;
	private Texture _highlight;
	private Texture _proBg2;
	private Texture _s2;
	//Cut3
	public UITexture[] _cut3;
	private Texture _proBg3;
	//Cut4
	public UITexture[] _cut4;
	private Texture _proBg4;
	//Cut5
	public UITexture[] _cut5;
	/// <summary>
	/// The cut-5 textures are loaded only when BtnNext opens the fifth cut, so they stay null until
	/// then.
	/// </summary>
	private Texture _aniBg4;
	private Texture _tt;
	private Texture _d;
	private Texture _t;
	private Texture _block1;
	private Texture _block2;
	private Texture _block3;
	private Texture _block4;
	private Texture _block5;
	private Texture _block6;
	private Texture _block7;
	private Texture _block8;
	private Texture _block9;
	private Texture _root;
	private Texture _obj;

	//Audio
	//p1
	public AudioSource _p1As;
	public AudioSource _p2As_1;
	public AudioSource _p2As_2;
	public AudioSource _p2As_3;
	//p3
	public AudioSource _p3As;
	//p4
	public AudioSource _p4As_1;
	public AudioSource _p4As_2;
	//p5
	public AudioSource _p5As_1;
	public AudioSource _p5As_2;
	public AudioSource _p5As_3;

	/// <summary>
	/// All clips are loaded together in Start and handed to the AudioSources above as each cut or
	/// callback needs them.
	/// </summary>
	private AudioClip _p1;
	private AudioClip _p1_1;
	private AudioClip _p1_rb;
	private AudioClip _p1_rb2;
	private AudioClip _p1_sh;
	private AudioClip _p2;
	private AudioClip _p3_1;
	private AudioClip _p3_2;
	private AudioClip _p4;
	private AudioClip _p5;
	private AudioClip _tree;


	void Awake () {
	}


	/// <summary>
	/// Runs when the opening fade in Start completes, and starts the first cut's main clip.
	/// </summary>
	void OnFadeFinish1 () {
		_p1As.audio.clip = _p1;
		_p1As.Play ();
	}

	/// <summary>
	/// Runs when the cut-2 fade started by BtnNext completes, and plays _p1_rb on the first cut-2
	/// source.
	/// </summary>
	void OnFadeFinish2 () {
		_p2As_1.audio.clip = _p1_rb;
		_p2As_1.PlayDelayed (0.1f);
		_p2As_1.Play ();
	}

	void OnFadeFinish3 () {
	}

	void OnFadeFinish4 () {

	}
	
	void OnFadeFinish5 () {

	}

	/// <summary>
	/// Plays _p1_rb2 on the third cut-2 source, apart from the two sources BtnNext and
	/// OnFadeFinish2 use, so the sounds can overlap.
	/// </summary>
	void MoveMonster () {
		_p2As_3.audio.clip = _p1_rb2;
		_p2As_3.Play ();
	}

	void Start () {
		// The fade is started before loading so OnFadeFinish1 can play _p1; _p1 is loaded a few
		// lines below, within this same Start call.
		CameraFade.StartAlphaFade(Color.black, true, 1.0f, 0.0f, OnFadeFinish1);

		_p1 = Resources.Load ("Audio/p1") as AudioClip;
		_p1_1 = Resources.Load ("Audio/p1_1") as AudioClip;
		_p1_rb = Resources.Load ("Audio/p1_rb") as AudioClip;
		_p1_rb2 = Resources.Load ("Audio/p1_rb2") as AudioClip;
		_p1_sh = Resources.Load ("Audio/p1_sh") as AudioClip;
		_p2 = Resources.Load ("Audio/p2") as AudioClip;
		_p3_1 = Resources.Load ("Audio/p3_1") as AudioClip;
		_p3_2 = Resources.Load ("Audio/p3_2") as AudioClip;
		_p4 = Resources.Load ("Audio/p4") as AudioClip;
		_p5 = Resources.Load ("Audio/p5") as AudioClip;
		_tree = Resources.Load ("Audio/tree") as AudioClip;
		//Cut1
		_devil = Resources.Load ("Texture/Prologue/devil1") as Texture;
		_proBg1 = Resources.Load ("Texture/Prologue/proBg1") as Texture;
		_c = Resources.Load ("Texture/Prologue/c") as Texture;
		// Materials are cleared before mainTexture is set so the widget draws the texture assigned
		// here. Every branch of BtnNext repeats this pattern.
		_cut1[0].material = null;
		_cut1[1].material = null;
		_cut1[2].material = null;
		_cut1[0].mainTexture = _devil;
		_cut1[1].mainTexture = _proBg1;
		_cut1[2].mainTexture = _c;

		//Cut1
		_eye = Resources.Load ("Texture/Prologue/eye") as Texture;
		// Indices 3 to 6 share the eye texture, so _cut1 needs at least seven widgets.
		for (int i = 3; i < 7; i++) {
			_cut1[i].material = null;
			_cut1[i].mainTexture = _eye;
		}

		// The button, its label and the description stay hidden until Cut1End reveals them.
		_nextButtonLabel.text = LanguagePack.GetString ("Next");
		_btnNext.SetActive (false);
		_nextButtonLabel.gameObject.SetActive(false);
		_descriptionGO.SetActive (false);

		// Only cut 0 starts active; the loop assumes the five containers at indexes 0 to 4.
		for (int i = 0; i < 5; i++) {
			if (i == 0) {
				_cut[i].SetActive (true);
			} else {
				_cut[i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Releases every asset field. Texture fields for cuts that were never reached were never
	/// loaded and still hold null.
	/// </summary>
	void OnDestroy () {
		Resources.UnloadAsset (_devil);
		Resources.UnloadAsset (_proBg1);
		Resources.UnloadAsset (_c);
		Resources.UnloadAsset (_eye);
		Resources.UnloadAsset (_highlight);
		Resources.UnloadAsset (_proBg2);
		Resources.UnloadAsset (_s2);
		Resources.UnloadAsset (_proBg3);
		Resources.UnloadAsset (_proBg4);
		Resources.UnloadAsset (_aniBg4);
		Resources.UnloadAsset (_tt);
		Resources.UnloadAsset (_d);
		Resources.UnloadAsset (_t);
		Resources.UnloadAsset (_block1);
		Resources.UnloadAsset (_block2);
		Resources.UnloadAsset (_block3);
		Resources.UnloadAsset (_block4);
		Resources.UnloadAsset (_block5);
		Resources.UnloadAsset (_block6);
		Resources.UnloadAsset (_block7);
		Resources.UnloadAsset (_block8);
		Resources.UnloadAsset (_block9);
		Resources.UnloadAsset (_root);
		Resources.UnloadAsset (_obj);

		Resources.UnloadAsset (_p1);
		Resources.UnloadAsset (_p1_1);
		Resources.UnloadAsset (_p1_rb);
		Resources.UnloadAsset (_p1_rb2);
		Resources.UnloadAsset (_p1_sh);
		Resources.UnloadAsset (_p2);
		Resources.UnloadAsset (_p3_1);
		Resources.UnloadAsset (_p3_2);
		Resources.UnloadAsset (_p4);
		Resources.UnloadAsset (_p5);
		Resources.UnloadAsset (_tree);

	}

	void Update () {

	}

	/// <summary>
	/// Advances from the cut named by _currCut to the next one. It hides the current container,
	/// button, label and description, shows the next container, starts a fade whose callback is
	/// that cut's OnFadeFinish, then loads the cut's textures and starts its audio. Example: after
	/// Cut2End sets 2, a press hides _cut[1], shows _cut[2] and fades in from black. At 0 or 6, a
	/// press matches no branch and does nothing.
	/// </summary>
	public void BtnNext () {
		if (_currCut == 1) {
			_cut[0].SetActive (false);
			_btnNext.SetActive (false);
			_nextButtonLabel.gameObject.SetActive(false);
			_descriptionGO.SetActive (false);
			_cut[1].SetActive (true);
			CameraFade.StartAlphaFade(Color.black, true, 1.0f, 0.0f, OnFadeFinish2);
			_p2As_2.audio.clip = _p1_sh;
			_p2As_2.Play ();
			_highlight = Resources.Load ("Texture/Prologue/highlight") as Texture;
			_proBg2 = Resources.Load ("Texture/Prologue/proBg2") as Texture;
			_s2 = Resources.Load ("Texture/Prologue/s2") as Texture;
			_cut2[0].material = null;
			_cut2[1].material = null;
			_cut2[2].material = null;
			_cut2[3].material = null;
			_cut2[0].mainTexture = _highlight;
			// _devil was loaded in Start for cut 1 and is reused here.
			_cut2[1].mainTexture = _devil;
			_cut2[2].mainTexture = _proBg2;
			_cut2[3].mainTexture = _s2;
			
		} else if (_currCut == 2) {
			_cut[1].SetActive (false);
			_btnNext.SetActive (false);
			_nextButtonLabel.gameObject.SetActive(false);
			_descriptionGO.SetActive (false);
			_cut[2].SetActive (true);
			CameraFade.StartAlphaFade(Color.black, true, 1.0f, 0.0f, OnFadeFinish3);
			_highlight = Resources.Load ("Texture/Prologue/highlight") as Texture;
			_proBg3 = Resources.Load ("Texture/Prologue/proBg3") as Texture;
			_cut3[0].material = null;
			_cut3[1].material = null;
			_cut3[0].mainTexture = _highlight;
			_cut3[1].mainTexture = _proBg3;

			_p3As.audio.clip = _p2;
			_p3As.Play ();
		} else if (_currCut == 3) {
			_cut[2].SetActive (false);
			_btnNext.SetActive (false);
			_nextButtonLabel.gameObject.SetActive(false);
			_descriptionGO.SetActive (false);
			_cut[3].SetActive (true);
			// This cut fades in from white, unlike the others, which fade from black.
			CameraFade.StartAlphaFade(Color.white, true, 1.0f, 0.0f, OnFadeFinish4);
			_proBg4 = Resources.Load ("Texture/Prologue/proBg4") as Texture;
			_cut4[0].material = null;
			_cut4[1].material = null;
			// _highlight holds the texture loaded in the cut-3 branch, so this branch relies on
			// that press having run first.
			_cut4[0].mainTexture = _highlight;
			_cut4[1].mainTexture = _proBg4;

			_p4As_1.audio.clip = _p3_1;
			_p4As_1.Play ();
			_p4As_2.audio.clip = _p3_2;
			_p4As_2.PlayDelayed (0.2f);
			_p4As_2.Play ();
			// _currCut moves to 4 here, so the next press opens cut 5 even if Cut4End has not yet
			// run; Cut4End sets the same value.
			_currCut = 4;
		} else if (_currCut == 4) {
			_cut[3].SetActive (false);
			_btnNext.SetActive (false);
			_nextButtonLabel.gameObject.SetActive(false);
			_descriptionGO.SetActive (false);
			_cut[4].SetActive (true);
			CameraFade.StartAlphaFade(Color.black, true, 1.0f, 0.0f, OnFadeFinish5);
			_aniBg4 = Resources.Load ("Texture/Prologue/aniBg4") as Texture;
			_tt = Resources.Load ("Texture/Prologue/tt") as Texture;
			_d = Resources.Load ("Texture/Prologue/d") as Texture;
			_t = Resources.Load ("Texture/Prologue/t") as Texture;
			_block1 = Resources.Load ("Texture/Prologue/block1") as Texture;
			_block2 = Resources.Load ("Texture/Prologue/block2") as Texture;
			_block3 = Resources.Load ("Texture/Prologue/block3") as Texture;
			_block4 = Resources.Load ("Texture/Prologue/block4") as Texture;
			_block5 = Resources.Load ("Texture/Prologue/block5") as Texture;
			_block6 = Resources.Load ("Texture/Prologue/block6") as Texture;
			_block7 = Resources.Load ("Texture/Prologue/block7") as Texture;
			_block8 = Resources.Load ("Texture/Prologue/block8") as Texture;
			_block9 = Resources.Load ("Texture/Prologue/block9") as Texture;
			_root = Resources.Load ("Texture/Prologue/root") as Texture;
			_obj = Resources.Load ("Texture/Prologue/obj1") as Texture;
			// _cut5 must hold at least 24 widgets. Indices 0 to 3 take the scene textures, 4 to 21
			// reuse block1 to block8 in a fixed pattern, and 22 and 23 take root and obj.
			_cut5[0].material = null;
			_cut5[1].material = null;
			_cut5[2].material = null;
			_cut5[3].material = null;
			_cut5[4].material = null;
			_cut5[5].material = null;
			_cut5[6].material = null;
			_cut5[7].material = null;
			_cut5[8].material = null;
			_cut5[9].material = null;
			_cut5[10].material = null;
			_cut5[11].material = null;
			_cut5[12].material = null;
			_cut5[13].material = null;
			_cut5[14].material = null;
			_cut5[15].material = null;
			_cut5[16].material = null;
			_cut5[17].material = null;
			_cut5[18].material = null;
			_cut5[19].material = null;
			_cut5[20].material = null;
			_cut5[21].material = null;
			_cut5[22].material = null;
			_cut5[23].material = null;
			_cut5[0].mainTexture = _aniBg4;
			_cut5[1].mainTexture = _tt;
			_cut5[2].mainTexture = _d;
			_cut5[3].mainTexture = _t;
			_cut5[4].mainTexture = _block1;
			_cut5[5].mainTexture = _block2;
			_cut5[6].mainTexture = _block3;
			_cut5[7].mainTexture = _block4;
			_cut5[8].mainTexture = _block5;
			_cut5[9].mainTexture = _block6;
			_cut5[10].mainTexture = _block7;
			_cut5[11].mainTexture = _block8;
			_cut5[12].mainTexture = _block1;
			_cut5[13].mainTexture = _block1;
			_cut5[14].mainTexture = _block8;
			_cut5[15].mainTexture = _block4;
			_cut5[16].mainTexture = _block5;
			_cut5[17].mainTexture = _block6;
			_cut5[18].mainTexture = _block2;
			_cut5[19].mainTexture = _block3;
			_cut5[20].mainTexture = _block1;
			_cut5[21].mainTexture = _block4;
			_cut5[22].mainTexture = _root;
			_cut5[23].mainTexture = _obj;

			_p5As_1.audio.clip = _p4;
			_p5As_1.Play ();
		} else if (_currCut == 5) {
			// _currCut is set to 6 before the load starts, so further presses match no branch
			// while the scene loads.
			_currCut = 6;
			StartCoroutine (end());
		}
	}

	/// <summary>
	/// Plays _p1_1, then sets _currCut to 1 so the next BtnNext press opens cut 2, and reveals Next
	/// with the localized cut-1 description.
	/// </summary>
	void Cut1End () {
		_p1As.audio.clip = _p1_1;
		_p1As.Play ();
		_currCut = 1;
		_btnNext.SetActive (true);

		_nextButtonLabel.gameObject.SetActive(true);
		_descriptionLabel.text = LanguagePack.GetString ("PrologueCut1Description");
		_descriptionGO.SetActive (true);
	}

	/// <summary>
	/// Cut2End, Cut3End and Cut4End follow the same pattern with no audio: each sets _currCut to
	/// its cut number and shows that cut's description.
	/// </summary>
	void Cut2End () {
		_currCut = 2;
		_btnNext.SetActive (true);

		_nextButtonLabel.gameObject.SetActive(true);
		_descriptionLabel.text = LanguagePack.GetString ("PrologueCut2Description");
		_descriptionGO.SetActive (true);
	}

	void Cut3End () {
		_currCut = 3;
		_btnNext.SetActive (true);

		_nextButtonLabel.gameObject.SetActive(true);
		_descriptionLabel.text = LanguagePack.GetString ("PrologueCut3Description");
		_descriptionGO.SetActive (true);
	}

	void Cut4End () {
		_currCut = 4;
		_btnNext.SetActive (true);

		_nextButtonLabel.gameObject.SetActive(true);
		_descriptionLabel.text = LanguagePack.GetString ("PrologueCut4Description");
		_descriptionGO.SetActive (true);
	}

	/// <summary>
	/// Plays the tree clip on the third cut-5 source, leaving the other two cut-5 sources
	/// untouched.
	/// </summary>
	void Cut5AniEnd () {
		_p5As_3.audio.clip = _tree;
		_p5As_3.PlayDelayed (0.5f);
		_p5As_3.Play ();
	}

	/// <summary>
	/// Uses the second cut-5 source, so it does not cut off the _p4 clip that BtnNext started on
	/// the first.
	/// </summary>
	void BlockAudio () {
		_p5As_2.audio.clip = _p5;
		_p5As_2.Play ();
	}

	/// <summary>
	/// Sets _currCut to 5, so the next press loads the game; unlike EndPrologue, it leaves the
	/// description hidden.
	/// </summary>
	void Cut5End () {
		_currCut = 5;
		_btnNext.SetActive (true);

		_nextButtonLabel.gameObject.SetActive(true);
	}

	void OnFadeFinish () {
	
	}

	/// <summary>
	/// Reaches the same state as Cut5End and also shows the cut-5 description text.
	/// </summary>
	void EndPrologue () {
		_currCut = 5;
		_btnNext.SetActive (true);

		_nextButtonLabel.gameObject.SetActive(true);
		_descriptionLabel.text = LanguagePack.GetString ("PrologueCut5Description");
		_descriptionGO.SetActive (true);
	}

	/// <summary>
	/// Starts the "Game" scene load and polls isDone once per frame until it completes, then yields
	/// one more frame before finishing.
	/// </summary>
	IEnumerator end () {
		AsyncOperation async = Application.LoadLevelAsync("Game");
		while(!async.isDone) {
			yield return null;
		}
		yield return null;
	}

}
