/*
 * Runs the in-game tutorial as one Start coroutine that moves through fixed steps in order. Each
 * step shows a tweened message, brightens and unlocks only chosen grid blocks, and animates a
 * finger hint. It then waits for an OK click, for attack effects to start and drain through
 * EffectAttackBase.allCount, or for a block to leave eIdle. One finger beside the top UI is moved
 * by ShowFingerGesture, and its copy under the block panel is moved inline. Awake raises the
 * LevelManager flags, which are cleared at the end and in OnDestroy. It finishes with a countdown
 * into play or a return to Menu.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour
{

	public static Tutorial instance;

	/// <summary>
	/// Parameters for ShowFingerGesture: rot is the z rotation in degrees, speed scales only the
	/// move phase, stopDuration is a hold added after playDuration, and delay is waited after every
	/// full cycle.
	/// </summary>
	struct FingerGestureParam
	{
		public float rot;
		public float speed;
		public float delay;
		public float playDuration;
		public float stopDuration;
		public Vector3 startPos;
		public Vector3 endPos;
		
		public FingerGestureParam(float rot, float speed, float delay, float playDuration, float stopDuration, Vector3 startPos, Vector3 endPos)
		{
			this.rot = rot;
			this.speed = speed;
			this.delay = delay;
			this.playDuration = playDuration;
			this.stopDuration = stopDuration;
			this.startPos = startPos;
			this.endPos = endPos;
		}
	}

	public static int maxBlock = 3;

	public UITexture _spriteFinger;
	/// <summary>
	/// Copy of _spriteFinger made in Awake under "Panel Block"; the inline hint loops in Start
	/// place it at GetBlockPosition results plus an offset.
	/// </summary>
	UITexture _spriteFingerForBlock;
	public UITexture _spriteRabbit;
	public UILabel _textInfo;
	public TweenPosition _twWindowPosition;
	public AudioClip _audio;

	/// <summary>
	/// In the block hint loops, _fingerTexture_ is shown while dragging or in the first tap half,
	/// and _fingerTexture in the pose lowered by 15; ShowFingerGesture uses only _fingerTexture.
	/// </summary>
	Texture _fingerTexture;
	Texture _fingerTexture_;
	Texture _rabbitTexture;
	Texture _okTexture;

	public UIButtonPoko _buttonOk;
	public GameObject _okButtonGO;
	
	/// <summary>
	/// Set just before Start asks TopUIManager to destroy the window, so OnDestroy only makes that
	/// request when the object is destroyed any other way.
	/// </summary>
	bool callDestroy = false;

	/// <summary>
	/// Snapshot of PopupOption.tutorial_play taken in Awake; the end of Start clears that static
	/// before deciding whether to load Menu, so the snapshot is what decides.
	/// </summary>
	bool startOptionTutorial = false;
	
	/// <summary>
	/// Set only by BtnOk and cleared before each OK wait, so an earlier click cannot pass a later
	/// step.
	/// </summary>
	bool btnClick = false;

	void Awake()
	{
		instance = null;
		
		// These stay raised for the whole tutorial; _tutorial is cleared when Start finishes and
		// both are cleared again in OnDestroy.
		LevelManager._tutorial = true;
		LevelManager._tutorialBlock = true;
		
		_twWindowPosition.gameObject.SetActive(false);

		// NGUITools.AddChild instantiates a copy of the finger under "Panel Block", used for hints
		// placed on blocks.
		GameObject go = NGUITools.AddChild(GameObject.Find("Panel Block"), _spriteFinger.gameObject);
		_spriteFingerForBlock = go.GetComponent<UITexture>();

		_spriteFinger.gameObject.SetActive(false);
		_spriteFingerForBlock.gameObject.SetActive(false);

		startOptionTutorial = PopupOption.tutorial_play;
	}
	
	void OnDestroy()
	{
		if (!callDestroy) TopUIManager.instance.DestoryWindow(gameObject, true);
		
		LevelManager._tutorial = false;
		LevelManager._tutorialBlock = false;
		
		// Unloads the textures Start loaded; a null means Start never reached that load.
		if (_fingerTexture != null) Resources.UnloadAsset(_fingerTexture);
		if (_fingerTexture_ != null) Resources.UnloadAsset(_fingerTexture_);
		if (_rabbitTexture != null) Resources.UnloadAsset(_rabbitTexture);
		if (_okTexture != null) Resources.UnloadAsset(_okTexture);
	}

	IEnumerator Start()
	{
		_fingerTexture = Resources.Load("Texture/Tutorial/finger") as Texture;
		_fingerTexture_ = Resources.Load("Texture/Tutorial/finger_") as Texture;
		_rabbitTexture = Resources.Load("Texture/Tutorial/rabbit") as Texture;
		_okTexture = Resources.Load("Texture/Tutorial/btnOk_e") as Texture;

		_spriteRabbit.mainTexture = _rabbitTexture;
		_buttonOk.transform.GetChild(0).GetComponent<UITexture>().mainTexture = _okTexture;
		
		// Waits two frames, then until no PopupRecommend is open, then 2 s of scaled time before
		// the first message.
		yield return null;
		yield return null;
		
		while (true)
		{
			if (PopupRecommend.instance == null) break;
			yield return null;
		}
		
		yield return new WaitForSeconds(2f);
		
		// Step one: all blocks greyed and locked, message one shown, and a looping finger hint
		// near the rainbow bar until OK.
		AllBlockHide();
		_twWindowPosition.gameObject.SetActive(true);
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play(true);
		_textInfo.text = Global.instance.GetString(EString.eToturialGame01);
		
		Global.AudioPlay(_audio);
		
		_buttonOk._scale = 0.08f;
		_buttonOk._scaleSpeed = 10f;
		btnClick = false;

		// The finger is reparented beside the rainbow bar so the bar's local position, with x
		// zeroed, is the hint origin: start is 280 right and 10 down from it, end 60 left and 30
		// down from start.
		GameObject rainbowBarGO = GameObject.Find("UI Root (3D)/Anchor up/Panel UI/pbrRainbow");
		Vector3 topUIPos = rainbowBarGO.transform.localPosition;
		topUIPos.x = 0;
		_spriteFinger.transform.parent = rainbowBarGO.transform.parent;

		Vector3 startPos = topUIPos + new Vector3(280f, -10f);
		Vector3 endPos = startPos + new Vector3(-60f, -30f);

		FingerGestureParam fgp = new FingerGestureParam(120f, 1f, 0f, 1f, 0.5f, startPos, endPos);

		// Started by name because HideFingerGesture uses StopCoroutine(string), which only stops
		// coroutines started by name.
		StartCoroutine("ShowFingerGesture", fgp);

		while (true)
		{
			if (btnClick) break;
			yield return null;
		}

		HideFingerGesture();
		yield return new WaitForSeconds(0.5f);



		// Step two: only slots (0,4), (1,4) and (2,5) are bright and selectable, with maxBlock at
		// 3.
		maxBlock = 3;

		
		for (int i=0; i<BlockManager.instance.randomBlocks.Length; ++i)
		{
			Block block = BlockManager.instance.randomBlocks[i];
			
			if ((block._indexX == 0 && block._indexY == 4) ||
			    (block._indexX == 1 && block._indexY == 4) ||
			    (block._indexX == 2 && block._indexY == 5))
			{
				block._spriteBody.color = Color.white;
				block.canSelect = true;
			}
			else
			{
				block._spriteBody.color = new Color(0.5f, 0.5f, 0.5f);
				block.canSelect = false;
			}
		}


		
		_twWindowPosition.gameObject.SetActive(true);
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play(true);
		_textInfo.text = Global.instance.GetString(EString.eToturialGame02);
		
		Global.AudioPlay(_audio);

		_okButtonGO.SetActive(false);

		_spriteFinger.gameObject.SetActive(true);

		

		_spriteFinger.cachedTransform.localRotation = Quaternion.Euler(Vector3.zero);
		
		float timer = 0f;
		
		Vector2 spriteFingerSize = new Vector2(_spriteFinger.width, _spriteFinger.height);

		Transform tutorialTransform = _spriteFinger.cachedTransform.parent;
		Transform bottomAnchorTransform = tutorialTransform.parent;
		Vector3 currentFingerPos = tutorialTransform.localPosition + bottomAnchorTransform.localPosition;

		Vector3 offset = currentFingerPos + new Vector3(spriteFingerSize.x / 2f, -spriteFingerSize.y) + new Vector3(15f, 15f);
		// Places the finger half its width right and one height down, then 15 back each way; a
		// 100x120 finger gives (65, -105).
		Vector3 offsetForBlock = new Vector3(spriteFingerSize.x / 2f, -spriteFingerSize.y) + new Vector3(15f, 15f);
		
		offset.z = 0f;
		
		_spriteFinger.gameObject.SetActive(false);

		_spriteFingerForBlock.gameObject.SetActive(true);

		Vector3 blockPos00 = BlockManager.instance.GetBlockPosition(0, 4);
		Vector3 blockPos01 = BlockManager.instance.GetBlockPosition(2, 5);

		Vector3 pos00 = blockPos00 + offsetForBlock;
		Vector3 pos01 = blockPos01 + offsetForBlock;

		// Timer 0 to 1 at 0.7 per second (about 1.4 s) drags from (0,4) to (2,5), then 1 to 2 at 2
		// per second (0.5 s) rests 15 below (0,4) before restarting. Timer only moves while the
		// state is ePlay, so pausing freezes the hint.
		while (true)
		{
			if (timer < 1f)
			{
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime * 0.7f;
				
				if (_spriteFingerForBlock.mainTexture != _fingerTexture_)
				{
					_spriteFingerForBlock.mainTexture = _fingerTexture_;
					_spriteFingerForBlock.MakePixelPerfect();
				}
				
				_spriteFingerForBlock.cachedTransform.localPosition = Vector3.Lerp(pos00, pos01, timer);
			}
			else
			{
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime * 2f;
				
				if (_spriteFingerForBlock.mainTexture != _fingerTexture)
				{
					_spriteFingerForBlock.mainTexture = _fingerTexture;
					_spriteFingerForBlock.MakePixelPerfect();
				}

				_spriteFingerForBlock.cachedTransform.localPosition = pos00 - Vector3.up * 15f;

				if (timer > 2f) timer = 0f;
			}
			
			// A nonzero EffectAttackBase.allCount is taken as the chain having been made; the step
			// then greys everything and waits for the count to return to zero.
			if( EffectAttackBase.allCount > 0 )
			{
				break;
			}
			
			yield return null;
		}
		
		_twWindowPosition.gameObject.SetActive(false);
		_spriteFinger.gameObject.SetActive(false);
		_spriteFingerForBlock.gameObject.SetActive(false);
		
		AllBlockHide();
		
		while (true)
		{
			if( EffectAttackBase.allCount == 0 )
			{
				break;
			}
			yield return null;
		}



		_twWindowPosition.gameObject.SetActive(true);
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play(true);
		_textInfo.text = Global.instance.GetString(EString.eToturialGame03);
		
		Global.AudioPlay(_audio);
		
		_spriteFinger.gameObject.SetActive(true);

		_spriteFingerForBlock.gameObject.SetActive(false);

		_okButtonGO.SetActive(false);
		
		// Step three: seven slots are lit, but only (2,3) is selectable at first and is kept as
		// blockList[0]. Entries are stored by fixed index, so every one of the seven slots must be
		// found in randomBlocks for the loop below.
		Block[] blockList = new Block[7];

		maxBlock = 7;
		
		for (int i=0; i<BlockManager.instance.randomBlocks.Length; ++i)
		{
			Block block = BlockManager.instance.randomBlocks[i];
			
			if (block._indexX == 2 && block._indexY == 3)
			{
				block._spriteBody.color = Color.white;
				block.canSelect = true;

				blockList[0] = block;
			}
			else if (block._indexX == 3 && block._indexY == 3)
			{
				block._spriteBody.color = Color.white;

				blockList[1] = block;
			}
			else if (block._indexX == 4 && block._indexY == 4)
			{
				block._spriteBody.color = Color.white;

				blockList[2] = block;
			}
			else if (block._indexX == 5 && block._indexY == 4)
			{
				block._spriteBody.color = Color.white;

				blockList[4] = block;
			}
			else if (block._indexX == 6 && block._indexY == 5)
			{
				block._spriteBody.color = Color.white;

				blockList[3] = block;
			}
			else if (block._indexX == 6 && block._indexY == 4)
			{
				block._spriteBody.color = Color.white;

				blockList[5] = block;
			}
			else if (block._indexX == 6 && block._indexY == 3)
			{
				block._spriteBody.color = Color.white;

				blockList[6] = block;
			}
		}





		_spriteFinger.gameObject.SetActive(false);

		_spriteFingerForBlock.gameObject.SetActive(true);

		Vector3 blockPos10 = BlockManager.instance.GetBlockPosition(2, 3);
		Vector3 blockPos11 = BlockManager.instance.GetBlockPosition(6, 5);
		Vector3 blockPos12 = BlockManager.instance.GetBlockPosition(6, 3);

		Vector3 pos10 = blockPos10 + offsetForBlock;
		Vector3 pos11 = blockPos11 + offsetForBlock;
		Vector3 pos12 = blockPos12 + offsetForBlock;

		// Starting at 1 shows the 0.5 s lowered pose on (2,3) before the first drag.
		timer = 1f;

		while (true)
		{
			// The drag lasts 2 s at 0.5 per second, split in halves: timer 0.25 maps to the
			// midpoint of (2,3)-(6,5), and 0.75 to the midpoint of (6,5)-(6,3).
			if (timer < 1f)
			{
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime * 0.5f;
				
				if (_spriteFingerForBlock.mainTexture != _fingerTexture_)
				{
					_spriteFingerForBlock.mainTexture = _fingerTexture_;
					_spriteFingerForBlock.MakePixelPerfect();
				}

				if (timer < 0.5f)
				{
					_spriteFingerForBlock.cachedTransform.localPosition = Vector3.Lerp(pos10, pos11, timer * 2f);
				}
				else
				{
					_spriteFingerForBlock.cachedTransform.localPosition = Vector3.Lerp(pos11, pos12, timer * 2f - 1f);
				}
			}
			else
			{
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime * 2f;
				
				if (_spriteFingerForBlock.mainTexture != _fingerTexture)
				{
					_spriteFingerForBlock.mainTexture = _fingerTexture;
					_spriteFingerForBlock.MakePixelPerfect();
				}
				
				_spriteFingerForBlock.cachedTransform.localPosition = pos10 - Vector3.up * 15f;


				if (timer > 2f) timer = 0f;
			}


			// Polled each frame: selecting the first block unlocks the other six. If it returns to
			// eIdle, they are locked again and any of them still idle gets RemoveCherry.
			if (blockList[0].State == BlockState.eSelected)
			{
				for (int i=1; i<blockList.Length; ++i)
				{
					blockList[i].canSelect = true;
				}
			}
			else if (blockList[0].State == BlockState.eIdle)
			{
				for (int i=1; i<blockList.Length; ++i)
				{
					blockList[i].canSelect = false;
				}

				for (int i=1; i<blockList.Length; ++i)
				{
					if (blockList[i].State == BlockState.eIdle) blockList[i].RemoveCherry();
				}
			}
			
			if( EffectAttackBase.allCount > 0 )
			{
				break;
			}
			
			yield return null;
		}
		
		_twWindowPosition.gameObject.SetActive(false);
		_spriteFinger.gameObject.SetActive(false);
		_spriteFingerForBlock.gameObject.SetActive(false);

		AllBlockHide();
		
		while (true)
		{
			if( EffectAttackBase.allCount == 0 )
			{
				break;
			}
			yield return null;
		}



		_twWindowPosition.gameObject.SetActive(true);
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play(true);
		_textInfo.text = Global.instance.GetString(EString.eToturialGame04);
		
		Global.AudioPlay(_audio);

		_okButtonGO.SetActive(false);

		_spriteFinger.gameObject.SetActive(false);

		_spriteFingerForBlock.gameObject.SetActive(true);
		
		// Step four: only the first bomb in randomBlocks is brightened and unlocked; the rest stay
		// grey from the earlier AllBlockHide.
		for (int i=0; i<BlockManager.instance.randomBlocks.Length; ++i)
		{
			Block block = BlockManager.instance.randomBlocks[i];
			
			if (block.Type == BlockType.blockBomb)
			{
				block._spriteBody.color = Color.white;
				block.canSelect = true;
				
				break;
			}
		}
		
		timer = 0f;

		// One-second tap cycle at pos12, the (6,3) slot position rather than the found bomb's: 0.5
		// s with _fingerTexture_, then 0.5 s 15 lower with _fingerTexture.
		while (true)
		{
			if (timer < 0.5f)
			{
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime;
				
				if (_spriteFingerForBlock.mainTexture != _fingerTexture_)
				{
					_spriteFingerForBlock.mainTexture = _fingerTexture_;
					_spriteFingerForBlock.MakePixelPerfect();
				}
				
				_spriteFingerForBlock.cachedTransform.localPosition = pos12;
			}
			else
			{
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime;
				
				if (_spriteFingerForBlock.mainTexture != _fingerTexture)
				{
					_spriteFingerForBlock.mainTexture = _fingerTexture;
					_spriteFingerForBlock.MakePixelPerfect();
				}

				_spriteFingerForBlock.cachedTransform.localPosition = pos12 - Vector3.up * 15f;
				
				if (timer > 1f) timer = 0f;
			}
			
			if( EffectAttackBase.allCount > 0 )
			{
				break;
			}
			
			yield return null;
		}
		
		_twWindowPosition.gameObject.SetActive(false);
		_spriteFinger.gameObject.SetActive(false);
		_spriteFingerForBlock.gameObject.SetActive(false);
		
		while (true)
		{
			if( EffectAttackBase.allCount == 0 )
			{
				break;
			}
			yield return null;
		}
		
		// Here blocks are greyed after the effects finish, whereas the earlier steps grey them
		// before waiting.
		AllBlockHide();



		_twWindowPosition.gameObject.SetActive(true);
		_okButtonGO.SetActive(true);
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play(true);
		_textInfo.text = Global.instance.GetString(EString.eToturialGame05);

		// Step five: slot (3,4) is made a rainbow but kept locked while an OK-gated message shows
		// a finger hint below the top UI; blockRainbow keeps that block for the next step.
		Block blockRainbow = null;

		for (int i=0; i<BlockManager.instance.randomBlocks.Length; ++i)
		{
			blockRainbow = BlockManager.instance.randomBlocks[i];
			
			if (blockRainbow._indexX == 3 && blockRainbow._indexY == 4)
			{
				blockRainbow._spriteBody.color = Color.white;
				BlockManager.instance.MakeRainbow(blockRainbow);
				blockRainbow.canSelect = false;
				
				break;
			}
		}


		// Start is at x 230, one finger height plus 15 below the bar, and the hint moves 30 up.
		// Lerp takes the raw timer, so with playDuration 0.6 the finger covers about 60% of that
		// path before holding.
		startPos = new Vector3(230f, topUIPos.y - _spriteFinger.height - 15f);
		endPos = startPos + new Vector3(0f, 30f);
		
		fgp = new FingerGestureParam(0f, 1f, 0f, 0.6f, 0.5f, startPos, endPos);
		
		StartCoroutine("ShowFingerGesture", fgp);
		
		btnClick = false;
		
		while (true)
		{
			if (btnClick) break;
			yield return null;
		}

		HideFingerGesture();
		yield return new WaitForSeconds(0.5f);


		
		// Step six: the rainbow is unlocked and tapped at (3,4) with the same 1 s cycle until its
		// state leaves eIdle.
		_twWindowPosition.gameObject.SetActive(true);
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play(true);

		_spriteFinger.gameObject.SetActive(false);

		_spriteFingerForBlock.gameObject.SetActive(true);
		
		_okButtonGO.SetActive(false);
		
		_textInfo.text = LanguagePack.GetString("eToturialGame06");
		
		
		blockRainbow.canSelect = true;

		timer = 0f;
		blockRainbow.canSelect = true;
		
		Vector3 blockPos13 = BlockManager.instance.GetBlockPosition(3, 4);
		Vector3 pos13 = blockPos13 + offsetForBlock;
		
		while (true)
		{
			if (timer < 0.5f)
			{
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime;
				
				if (_spriteFingerForBlock.mainTexture != _fingerTexture_)
				{
					_spriteFingerForBlock.mainTexture = _fingerTexture_;
					_spriteFingerForBlock.MakePixelPerfect();
				}
				
				_spriteFingerForBlock.cachedTransform.localPosition = pos13;
			}
			else
			{
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime;
				
				if (_spriteFingerForBlock.mainTexture != _fingerTexture)
				{
					_spriteFingerForBlock.mainTexture = _fingerTexture;
					_spriteFingerForBlock.MakePixelPerfect();
				}

				_spriteFingerForBlock.cachedTransform.localPosition = pos13 - Vector3.up * 15f;
				
				if (timer > 1f) timer = 0f;
			}
			
			// Leaving eIdle means the rainbow was used.
			if( blockRainbow.State != BlockState.eIdle )
			{
				break;
			}
			
			yield return null;
		}
		
		// Once the rainbow fires, there is a 1 s pause and a wait for effects to drain, and every
		// block is locked. Then come two PlayAttackTu calls on the first targeted enemy 1 s apart,
		// each guarded against an empty list or a null entry.
		_twWindowPosition.gameObject.SetActive(false);
		_spriteFinger.gameObject.SetActive(false);
		_spriteFingerForBlock.gameObject.SetActive(false);

		yield return new WaitForSeconds(1f);

		while (true)
		{
			if( EffectAttackBase.allCount == 0 )
			{
				break;
			}
			yield return null;
		}
		
		AllBlockCantSelect();

		yield return new WaitForSeconds(0.5f);
		
		
		if (EnemyManager.instance._targetEnemy.Count > 0)
		{
			if (EnemyManager.instance._targetEnemy[0] != null)
			{
				EnemyManager.instance._targetEnemy[0].PlayAttackTu(3, 3);
			}
		}
		
		yield return new WaitForSeconds(1f);
		
		if (EnemyManager.instance._targetEnemy.Count > 0)
		{
			if (EnemyManager.instance._targetEnemy[0] != null)
			{
				EnemyManager.instance._targetEnemy[0].PlayAttackTu(1, 2);
			}
		}
		
		yield return new WaitForSeconds(1.5f);



		// Two OK-gated messages follow; the first repeats the rainbow-bar finger hint, and the
		// second has no hint.
		AllBlockHide();
		
		_twWindowPosition.gameObject.SetActive(true);
		_okButtonGO.SetActive(true);
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play(true);
		_textInfo.text = Global.instance.GetString(EString.eToturialGame06_);



		startPos = topUIPos + new Vector3(280f, -10f);
		endPos = startPos + new Vector3(-60f, -30f);
		
		fgp = new FingerGestureParam(120f, 1f, 0f, 1f, 0.5f, startPos, endPos);
		
		StartCoroutine("ShowFingerGesture", fgp);
		
		btnClick = false;
		
		while (true)
		{
			if (btnClick) break;
			yield return null;
		}
		
		HideFingerGesture();
		yield return new WaitForSeconds(0.5f);



		_twWindowPosition.gameObject.SetActive(true);
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play(true);
		_textInfo.text = Global.instance.GetString(EString.eToturialGame06__);
		
		btnClick = false;
		
		while (true)
		{
			if (btnClick) break;
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);



		// The final text depends on the live PopupOption.tutorial_play, which is still set at this
		// point.
		_twWindowPosition.gameObject.SetActive(true);
		_twWindowPosition.ResetToBeginning();
		_twWindowPosition.Play(true);
		if (PopupOption.tutorial_play)
		{
			_textInfo.text = Global.instance.GetString(EString.eToturialGame07Tu);
		}
		else
		{
			_textInfo.text = Global.instance.GetString(EString.eToturialGame07);
		}

		
		Global.AudioPlay(_audio);
		
		
		// Adds 200 to the cherry count as the closing message appears.
		Global._cherryCount += 200;
		
		timer = 0f;
		
		btnClick = false;
		
		while (true)
		{
			// An OK click counts only while the game state is ePlay.
			if (GameManager.instance.State == GameState.ePlay && btnClick) break;
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);

		// For the in-game tutorial: hide this window's children, stop game audio, and spawn "3",
		// "2", "1" and "GO!" labels 0.5 s apart under the UI panel before starting BGM.
		if (startOptionTutorial == false)
		{
			for (int i=0; i<transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
			
			GameManager.instance.audio.Stop();
			
			Global.AudioPlay(Global.instance._audioStageReady);
			
			{
				GameObject go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, GameManager.instance._objText);
				go.transform.localScale = Vector3.one * 100f;
				go.GetComponent<UILabel>().text = "3";
			}
			
			yield return new WaitForSeconds(0.5f);
			
			{
				GameObject go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, GameManager.instance._objText);
				go.transform.localScale = Vector3.one * 100f;
				go.GetComponent<UILabel>().text = "2";
			}
			
			yield return new WaitForSeconds(0.5f);
			
			{
				GameObject go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, GameManager.instance._objText);
				go.transform.localScale = Vector3.one * 100f;
				go.GetComponent<UILabel>().text = "1";
			}
			
			yield return new WaitForSeconds(0.5f);
			
			Global.AudioPlay(Global.instance._audioStageGO);
			
			{
				GameObject go = NGUITools.AddChild(UIManager.instance._uiPanel.gameObject, GameManager.instance._objText);
				go.transform.localScale = Vector3.one * 100f;
				go.GetComponent<UILabel>().text = "GO!";
			}
			
			GameManager.instance.PlayBGM();
		}
		
		// _tutorialBlock stays set until OnDestroy.
		LevelManager._tutorial = false;
		
		
		// Returns every block to full colour and selectable before the window is destroyed.
		AllBlockShow();
		
		callDestroy = true;
		TopUIManager.instance.DestoryWindow(this.gameObject, true);

		// Cleared here, which is why the Menu check below uses the Awake snapshot.
		PopupOption.tutorial_play = false;


		if (startOptionTutorial)
		{
			Time.timeScale = 1f;

			Global.LoadingScene("Menu");
		}
	}

	/// <summary>
	/// Counterpart of AllBlockHide: full colour and selectable, with the combo timer untouched.
	/// </summary>
	void AllBlockShow()
	{
		for (int i=0; i<BlockManager.instance.randomBlocks.Length; ++i)
		{
			Block block = BlockManager.instance.randomBlocks[i];
			block._spriteBody.color = Color.white;
			block.canSelect = true;
		}
	}
	
	/// <summary>
	/// Locks every block without greying it and sets Global._comboTimer to -1, as AllBlockHide
	/// does.
	/// </summary>
	void AllBlockCantSelect()
	{
		for (int i=0; i<BlockManager.instance.randomBlocks.Length; ++i)
		{
			Block block = BlockManager.instance.randomBlocks[i];
			block.canSelect = false;
		}
		
		Global._comboTimer = -1f;
	}

	/// <summary>
	/// Greys to 0.5 and locks every block; each step then re-enables only the blocks it teaches.
	/// </summary>
	void AllBlockHide()
	{
		for (int i=0; i<BlockManager.instance.randomBlocks.Length; ++i)
		{
			Block block = BlockManager.instance.randomBlocks[i];
			block._spriteBody.color = new Color(0.5f, 0.5f, 0.5f);
			block.canSelect = false;
		}
		
		Global._comboTimer = -1f;
	}
	
	/// <summary>
	/// Only setter of btnClick; the waits in Start poll it each frame.
	/// </summary>
	void BtnOk()
	{
		btnClick = true;
	}

	void Update()
	{
		// The rabbit rocks ±5° about z; sin(2.5t) gives a period of about 2.5 s.
		_spriteRabbit.cachedTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Sin(Time.time * 2.5f) * 5f));

	}

	/// <summary>
	/// Loops until HideFingerGesture stops it. With (120, 1, 0, 1, 0.5): move 1 s from start to
	/// end, hold 0.5 s where it stopped, restart with no delay; time advances only in ePlay.
	/// </summary>
	IEnumerator ShowFingerGesture(FingerGestureParam param)
	{
		_spriteFinger.gameObject.SetActive(true);
		

		float timer = 0f;

		float rot = param.rot;
		float speed = param.speed;
		float delay = param.delay;
		float playDuration = param.playDuration;
		// Absolute time at which the hold ends, such as 1 + 0.5 = 1.5.
		float stopDuration = playDuration + param.stopDuration;
		Vector3 pos00 = param.startPos;
		Vector3 pos01 = param.endPos;

		_spriteFinger.cachedTransform.localRotation = Quaternion.Euler(Vector3.forward * rot);

		while (true)
		{
			if (timer < playDuration)
			{
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime * speed;
				
				if (_spriteFinger.mainTexture != _fingerTexture)
				{
					_spriteFinger.mainTexture = _fingerTexture;
					_spriteFinger.MakePixelPerfect();
				}
				
				_spriteFinger.cachedTransform.localPosition = Vector3.Lerp(pos00, pos01, timer);
			}
			else
			{
				// Hold time advances at rate 1, not speed.
				if (GameManager.instance.State == GameState.ePlay) timer += Global._deltaTime;
				
				if (timer > stopDuration)
				{
					timer = 0f;
					yield return new WaitForSeconds(delay);
				}
			}
			
			yield return null;
		}
	}

	void HideFingerGesture()
	{
		// Stops every ShowFingerGesture started by name, then hides the finger wherever it was
		// left.
		StopCoroutine("ShowFingerGesture");

		_spriteFinger.gameObject.SetActive(false);
	}
}
