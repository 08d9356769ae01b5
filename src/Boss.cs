/*
 * Runs one boss enemy as a state machine in which each state (appear, idle, attack, damage,
 * move-to-front, dead) is a coroutine. Most transitions stop all coroutines before starting the
 * next one, and each coroutine sets state itself. Projectiles call OnDamage, which lowers energy,
 * updates the shared gauge and picks the reaction. Only the boss at index 0 of
 * EnemyManager._targetEnemy attacks; the others wait in slots given by their list index. Attacks
 * alter board blocks through BlockManager and keep its matchable-move counters in step.
 */
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour 
{
	[System.NonSerialized] public Transform _transform;

	[System.NonSerialized] public Rigidbody _rigidbody;
	[System.NonSerialized] public bool _autoAppear;
	[System.NonSerialized] public AudioClip _audioDamage;

	public TweenPosition _tweenPos;
	public Animation _animation;

	/// <summary>
	/// Budgets of stone and ice conversions this boss may still make; ActionAttack spends one per
	/// conversion.
	/// </summary>
	int _attackStone = 0;
	int _attackIce = 0;

	EnemyState state = EnemyState.eAppear;

	/// <summary>
	/// Starts at 99999 unless set through energy; OnDamage clamps it at zero.
	/// </summary>
	float _energy = 99999.0f;
	/// <summary>
	/// The slot this boss last walked to; RefleshMoveFront compares it with the current list index.
	/// </summary>
	int _frontPos;
	float _attackDelta;
	/// <summary>
	/// Base position for GameManager's _bossTPos tween in the change and disappear sequences.
	/// </summary>
	Vector3 bossPos = new Vector3( -0.33f, 4.3f, 12 );
	/// <summary>
	/// While set, OnDamage still lowers energy and refreshes the gauge but skips death and hit
	/// reactions. Energy emptied during the change therefore only kills the boss on the first hit
	/// after the flag clears.
	/// </summary>
	bool bossChangeing = false;
	/// <summary>
	/// Set when death begins and cleared after the last bonus cherry has spawned.
	/// </summary>
	public bool wait_cherry = false;

	public GameObject _model;
	[System.NonSerialized] public Mesh _meshBossBase;
	[System.NonSerialized] public Mesh _meshBossM;
	[System.NonSerialized] public Texture _textureBossBase;
	[System.NonSerialized] public Texture _textureBossM;
	
	[System.NonSerialized] public BossData data;

	/// <summary>
	/// Number of live Boss instances: raised in Awake, lowered in OnDestroy.
	/// </summary>
	static int bossCount = 0;

	#region property

	public int attackStone
	{
		get
		{
			return _attackStone;
		}
		set
		{
			_attackStone = value;
		}
	}

	public int attackIce
	{
		get
		{
			return _attackIce;
		}
		set
		{
			_attackIce = value;
		}
	}

	public float energy
	{
		get
		{
			return _energy;
		}
		set
		{
			_energy = value;
		}
	}
	
	public int frontPos
	{
		get
		{
			return _frontPos;
		}
		set
		{
			_frontPos = value;
		}
	}

	#endregion


	void Awake()
	{
		bossCount++;
		_transform = transform;
		// Physics and collider bounds come from the child model, not from this object.
		_rigidbody = _model.rigidbody;
	}

	void OnDestroy()
	{
		bossCount--;
	}

	void Start()
	{
		// On a boss stage the transformation sequence runs once the appear action is over.
		if ( Global.IsBossStage() )
		{
			StartCoroutine( ActionIBossChange() );
		}
	}

	public void GetTargetPos( ref Vector3 in_pos )
	{
		// A dead boss leaves in_pos as the caller set it, so homing effects keep their last aim
		// point.
		if ( state == EnemyState.eDead ) return;
		in_pos = _transform.localPosition + Vector3.up * _rigidbody.collider.bounds.max.z * 15.0f;
	}

	public void OnDamage( float in_damage, float in_score )
	{
		if ( state == EnemyState.eDead ) return;
		_energy -= in_damage;
		_energy = Mathf.Max( _energy, 0.0f );
		// Boss stages mirror the remaining energy into Global.bossHP as a whole number.
		if ( Global.IsBossStage() )
		{
			Global.bossHP = (int)energy;
		}

		// UI表示
		UIManager.instance.ShowDamage( Mathf.FloorToInt( in_damage ), _transform.position + new Vector3( Random.Range( -0.3f, 0.3f ), Random.Range( 0.3f, 0.6f ), -0.5f ) );

		// Only the front boss owns the gauge, which shows energy as a fraction of
		// data.startEnergy.
		if ( EnemyManager.instance._targetEnemy.Count > 0 && EnemyManager.instance._targetEnemy[ 0 ] == this )
		{
			EnemyManager.instance.UpdataGauge( energy / data.startEnergy );
		}

		if ( bossChangeing )
		{
			return;
		}

		// 死亡確認
		if ( energy <= 0.1f )
		{
			// Energy of 0.1 or less counts as dead, so a remainder of 0.05 still kills; stopping
			// coroutines before setting eDead keeps a running action from overwriting it, and the
			// other bosses then recompute their slots.
			if ( state != EnemyState.eDead )
			{
				wait_cherry = true;

				StopAllCoroutines();
				state = EnemyState.eDead;
				EnemyManager.instance.DeadEnemy( this );
				StartCoroutine( ActionDead() );

				foreach( Boss boss in EnemyManager.instance._targetEnemy )
				{
					if ( boss != this )
					{
						boss.RefleshMoveFront();
					}
				}

				if ( Global.IsBossStage() )
				{
					// On a boss stage the remaining game time drops to one second after the kill.
					Global._leftGameTime = 1.0f;
				}
			}
			return;
		}

		// Appearing and walking bosses take the damage without any hit reaction.
		if ( state == EnemyState.eAppear )
		{
			return;
		}

		if ( state == EnemyState.eMoveFront )
		{
			return;
		}

		// A first hit starts ActionDamage; further hits during it restart the damage clip at once
		// instead of stacking coroutines.
		if ( state != EnemyState.eDamage )
		{
			StopAllCoroutines();
			StartCoroutine( ActionDamage() );
		}
		else if ( state == EnemyState.eDamage )
		{
			_animation.PlayQueued( "boss damage", QueueMode.PlayNow );
		}
	}

	public void RefleshMoveFront()
	{
		if ( state == EnemyState.eDead ) return;
		if ( state == EnemyState.eAppear ) return;
		if ( state == EnemyState.eMoveFront ) return;
		// front ends as the number of bosses listed before this one, e.g. 2 when it is third, and
		// equals the list count if this boss is absent.
		int front = 0;
		foreach( Boss boss in EnemyManager.instance._targetEnemy )
		{
			if ( boss == this ) break;
			front++;
		}
		// Only a changed slot interrupts the current action with a walk to the new spot.
		if ( frontPos != front )
		{
			frontPos = front;
			StopAllCoroutines();
			state = EnemyState.eMoveFront;
			StartCoroutine( ActionMoveFront() );
		}
	}

	public void OnAppear()
	{
		state = EnemyState.eAppear;
		StartCoroutine( ActionAppear() );
	}

	public void SetColor( Color in_color )
	{
		_model.renderer.material.color = in_color;
	}

	#region ACTION

	IEnumerator ActionMoveFront()
	{
		state = EnemyState.eMoveFront;

		_animation.Play( "boss walk" );

		_tweenPos.from = _transform.localPosition;
		// Each slot further back is offset by (130, 15, 30): slot 0 goes to (150, 702, 368), slot
		// 1 to (280, 717, 398).
		_tweenPos.to = new Vector3( 150.0f + 130.0f * frontPos, 702.0f + 15.0f * frontPos, 368.0f + 30.0f * frontPos );
		_tweenPos.ResetToBeginning();
		_tweenPos.Play( true );

		// Arrival is detected by waiting while the tween component stays enabled.
		while ( _tweenPos.enabled )
		{
			yield return null;
		}

		if ( EnemyManager.instance._targetEnemy.Count > 0 && EnemyManager.instance._targetEnemy[ 0 ] == this )
		{
			EnemyManager.instance.ShowGauge();
			EnemyManager.instance.UpdataGauge( energy / data.startEnergy );
		}

		StartCoroutine( ActionIdle() );

		yield return null;
	}

	IEnumerator ActionAppear()
	{
		state = EnemyState.eAppear;

		_animation.Play( "boss appear" );
		AnimationState animationState = _animation[ "boss appear" ];
		bool smokeMake = false;

		while ( true )
		{
			// When the appear clip ends, control passes to ActionIdle; the gauge is shown only for
			// the front boss, but its value is refreshed either way.
			if ( !_animation.isPlaying )
			{
				// ゲージを表示
				if ( EnemyManager.instance._targetEnemy.Count > 0 && EnemyManager.instance._targetEnemy[ 0 ] == this )
				{
					EnemyManager.instance.ShowGauge();
				}
				EnemyManager.instance.UpdataGauge( energy / data.startEnergy );
				StartCoroutine( ActionIdle() );
				break;
			}
			// 煙が上がる
			if ( smokeMake == false && animationState.time > 0.4f )
			{
				// Once per appearance, 0.4 s into the clip, the landing spawns smoke, shakes both
				// game panels and vibrates the device when enabled.
				Instantiate( EnemyManager.instance._effectSmokeBurst, _transform.position, Quaternion.identity );
				smokeMake = true;

				{
					TweenNoise noise = EnemyManager.instance._panelGame.GetComponent<TweenNoise>();
					noise.ResetToBeginning();
					noise.Play( true );
				}
				{
					TweenNoise noise = BlockManager.instance._panelBlock.GetComponent<TweenNoise>();
					noise.ResetToBeginning();
					noise.Play( true );
				}
				if ( Global._vibrate )
				{
					Handheld.Vibrate();
				}
			}
			yield return null;
		}
	}

	IEnumerator ActionIBossChange()
	{
		bossChangeing = true;
		// The gauge starts from the stage-wide Global.bossHP fraction, not this boss's own energy.
		EnemyManager.instance.UpdataGauge( (float)Global.bossHP / (float)Global.bossHPMax );

		while ( true )
		{
			// Waits for the appear action to end, then a further two seconds.
			if ( state != EnemyState.eAppear )
			{
				break;
			}
			yield return null;
		}
		yield return new WaitForSeconds( 2.0f );

		// SE
		AudioClip au = Resources.Load( "Audio/boss change" ) as AudioClip;
		Global.AudioPlay( au );

		float time = 0.0f;
		Vector3 scale = _transform.localScale;
		// A white flash plus the swap to _meshBossM and _textureBossM mark the transformation.
		CameraFade.StartAlphaFade( new Color( 1.0f, 1.0f, 1.0f, 0.8f ), true, 0.3f, 0.0f, null );
		_model.renderer.material.mainTexture = _textureBossM;
		_model.GetComponent<MeshFilter>().mesh = _meshBossM;
		_model.renderer.material.color = Color.red;

		// Gauge
		Transform gaugeT = EnemyManager.instance._enemyGauge.transform.GetChild( 0 );
		Vector3 gaugeS = gaugeT.localScale;
		Vector3 gaugeST = gaugeT.localScale;
		gaugeST.x = 500.0f;
		Vector3 tempP = EnemyManager.instance._enemyGauge.transform.localPosition;
		tempP.x = -78.0f;
		EnemyManager.instance._enemyGauge.transform.localPosition = tempP;

		// Noise
		TweenNoise noise = EnemyManager.instance._panelGame.GetComponent<TweenNoise>();
		noise.Play( true );
		noise.ResetToBeginning();

		// A 0.15 s looping tween bobs the boss 0.2 units below bossPos while it transforms.
		GameManager.instance._bossTPos.style = UITweener.Style.Loop;
		GameManager.instance._bossTPos.method = UITweener.Method.Linear;
		GameManager.instance._bossTPos.delay = 0.0f;
		GameManager.instance._bossTPos.duration = 0.15f;
		GameManager.instance._bossTPos.from = bossPos;
		GameManager.instance._bossTPos.to = bossPos + Vector3.down*0.2f;
		GameManager.instance._bossTPos.ResetToBeginning();
		GameManager.instance._bossTPos.Play( true );

		// time advances at 1.5 times the delta, so the loop lasts about 0.67 s. The colour is red
		// while (int)(time * 10) is odd (0.15 red, 0.25 white), and scale grows linearly to about
		// 1.2 times.
		while ( true )
		{
			time += Global._deltaTime*1.5f;
			if ( (int)(time*10)%2 == 1 )
			{
				_model.renderer.material.color = Color.red;
			}
			else
			{
				_model.renderer.material.color = Color.white;
			}
			_transform.localScale = scale*( 1.0f + time * 0.2f );
			gaugeT.localScale = Vector3.Lerp( gaugeS, gaugeST, time );
			if ( time > 1.0f ) break;
			yield return null;
		}
		// Stops the bob and restores the colour, then schedules the slide-down 1.5 s later before
		// damage reactions resume.
		GameManager.instance._bossTPos.enabled = false;

		_model.renderer.material.color = Color.white;
		Invoke( "BossDisappear", 1.5f );

		bossChangeing = false;
		
		yield return null;
	}
	
	/// <summary>
	/// One-shot three-second tween lowering the boss two units below bossPos.
	/// </summary>
	void BossDisappear()
	{
		GameManager.instance._bossTPos.style = UITweener.Style.Once;
		GameManager.instance._bossTPos.method = UITweener.Method.Linear;
		GameManager.instance._bossTPos.delay = 0.0f;
		GameManager.instance._bossTPos.duration = 3.0f;
		GameManager.instance._bossTPos.from = bossPos;
		GameManager.instance._bossTPos.to = bossPos + Vector3.down*2.0f;
		GameManager.instance._bossTPos.ResetToBeginning();
		GameManager.instance._bossTPos.Play( true );
	}

	IEnumerator ActionIdle()
	{
		state = EnemyState.eIdle;

		_animation.CrossFade( "boss idle", 0.3f );

		// Countdown to the next attack, drawn between data.attackDeltaMin and data.attackDeltaMax.
		_attackDelta = Random.Range( data.attackDeltaMin, data.attackDeltaMax );

		while ( true )
		{
			// Yielding first means a fresh idle never attacks in the frame it starts; tutorial and
			// non-play states freeze the countdown.
			yield return null;
			if ( LevelManager._tutorial )
			{
				continue;
			}
			if ( GameManager.instance.State != GameState.ePlay ) continue;
			_attackDelta -= Global._deltaTime;
			if ( state == EnemyState.eAttack ) continue;
			// && binds tighter than ||: attack when the countdown is spent, or when no count
			// update is pending and the board has at most one matchable move and six matchable
			// blocks.
			if ( _attackDelta <= 0.0f || BlockManager.instance.call_UpdataCanPangCount == 0 && 
			    BlockManager.instance.canPangCount <= 1 && 
			    BlockManager.instance.canPangAllBlockCount <= 6 )
			{
				// A boss not at the front keeps counting below zero, so it attacks as soon as it
				// reaches the front.
				if ( EnemyManager.instance._targetEnemy.Count > 0 && EnemyManager.instance._targetEnemy[ 0 ] == this )
				{
					StartCoroutine( ActionAttack() );
					break;
				}
			}
		}
	}

	/// <summary>
	/// Scripted attack on the block at (in_x, in_y); it returns to idle when the clip stops.
	/// </summary>
	IEnumerator ActionAttackTu( int in_x, int in_y )
	{
		state = EnemyState.eAttack;

		_animation.CrossFade( "boss attack", 0.2f );
		AnimationState animationState = _animation[ "boss attack" ];
		animationState.speed = 1.3f;

		bool attack = false;
		while ( true )
		{
			if ( !_animation.isPlaying )
			{
				StartCoroutine( ActionIdle() );
				break;
			}
			if ( !attack && animationState.time > 0.6f && GameManager.instance.State == GameState.ePlay )
			{
				Global.AudioPlay( Global.instance._audioEnemyHit0 );

				Block block = BlockManager.instance.blockList[in_x][in_y];
				// Integer Random.Range excludes its upper bound, so the roll is 1 to 4; a roll
				// equal to the current type moves on to the next type, e.g. rolling 2 on a type-2
				// block gives 3.
				BlockType type = (BlockType)Random.Range( 1, 5 );
				if ( type == block.Type )
				{
					int tt = (int)type;
					tt++;
					type = (BlockType)tt;
					if ( tt >= 6 )
					{
						type = (BlockType)Random.Range( 1, 4 );
					}
				}

				block.Type = type;
				attack = true;
				if ( block != null )
				{
					EffectEnemyAttack obj = Instantiate( EnemyManager.instance._objEffectAttack ) as EffectEnemyAttack;
					obj._startEnemy = this;
					obj._targetBlock = block;
				}
			}
			yield return null;
		}
	}

	IEnumerator ActionAttack()
	{
		state = EnemyState.eAttack;

		_animation.CrossFade( "boss attack", 0.2f );
		AnimationState animationState = _animation[ "boss attack" ];
		animationState.speed = 1.3f;

		bool attack = false;
		while ( true )
		{
			// Ends when clip time reaches the clip length, not when isPlaying turns false.
			if ( animationState.time >= animationState.length )
			{
				StartCoroutine( ActionIdle() );
				break;
			}
			// The hit fires once, past 0.6 s of clip time, and only while no count update is
			// pending; if one stays pending, the whole clip passes with no hit.
			if ( BlockManager.instance.call_UpdataCanPangCount == 0 && !attack && animationState.time > 0.6f && GameManager.instance.State == GameState.ePlay )
			{
				Global.AudioPlay( Global.instance._audioEnemyHit0 );

				Block block = null;
				// With at most one matchable move left, the chosen block is counted as one more
				// move of three blocks.
				if ( BlockManager.instance.canPangCount <= 1 )
				{
					block = BlockManager.instance.FindAttaktBlock_forPang();
					if ( block != null )
					{
						BlockManager.instance.canPangCount += 1;
						BlockManager.instance.canPangAllBlockCount += 3;
					}
				}
				else
				{
					// The flag passed to FindAttaktBlock depends on whether the board is still
					// short of moves: at most two moves and six blocks.
					if( BlockManager.instance.canPangCount <= 2 && 
					   BlockManager.instance.canPangAllBlockCount <= 6)
					{
						block = BlockManager.instance.FindAttaktBlock( true );
					}
					else
					{
						block = BlockManager.instance.FindAttaktBlock( false );
					}
					if ( block != null )
					{
						// Stone comes first, then ice, then recolouring; each needs EnemyManager's
						// shared count below 2 and some of this boss's budget left.
						if ( EnemyManager._stoneCount < 2 && attackStone > 0 )
						{
							block.Type = BlockType.blockStone; 
							EnemyManager._stoneCount++;
							
							// A converted block that was part of a matchable move takes one move
							// and three blocks off the counts.
							if ( block.canPangFlag > 0 )
							{
								BlockManager.instance.canPangCount -= 1;
								BlockManager.instance.canPangAllBlockCount -= 3;
							}
							attackStone--;
						}
						else if ( EnemyManager._iceCount < 2 && attackIce > 0 )
						{	
							block.SetIce();
							
							if ( block.canPangFlag > 0 )
							{
								BlockManager.instance.canPangCount -= 1;
								BlockManager.instance.canPangAllBlockCount -= 3;
							}
							attackIce--;
						}
						else
						{
							// Recolouring rolls 1 to 4, or 1 to 3 with _itemRemoveColor or on the
							// credit stage; a roll equal to the current type is bumped to the next
							// type, or to blockA past the limit.
							BlockType type = (BlockType)Random.Range( 1, 5 );
							if ( Global._itemRemoveColor || Global.IsCreditStage() )
							{
								type = (BlockType)Random.Range( 1, 4 );
							}
							if ( type == block.Type )
							{
								int tt = (int)type;
								tt++;
								if ( Global._itemRemoveColor || Global.IsCreditStage() )
								{
									if ( tt >= 5 )
									{
										type = BlockType.blockA;
									}
									else
									{
										type = (BlockType)tt;
									}
								}
								else if ( tt >= 6 )
								{
									type = BlockType.blockA;
								}
								else
								{
									type = (BlockType)tt;
								}
							}
							
							block.Type = type;

							if ( block.canPangFlag > 0 )
							{
								BlockManager.instance.canPangCount -= 1;
								BlockManager.instance.canPangAllBlockCount -= 3;
							}
						}
					}
				}
				if ( block != null )
				{
					EffectEnemyAttack obj = null;
					// Stone or iced targets use _objEffectAttackB, marked through checkHelpStone
					// or checkHelpIce.
					if ( block.Type == BlockType.blockStone || block.blockIce != null ) 
					{
						obj = Instantiate( EnemyManager.instance._objEffectAttackB ) as EffectEnemyAttack;
						if ( block.Type == BlockType.blockStone )
						{
							obj.checkHelpStone = true;
						}
						else if ( block.blockIce != null )
						{
							obj.checkHelpIce = true;
						}
					}
					else
					{
						obj = Instantiate( EnemyManager.instance._objEffectAttack ) as EffectEnemyAttack;
					}
					obj._startEnemy = this;
					obj._targetBlock = block;
				}
				// Set even when no block was found, so each clip makes at most one attempt.
				attack = true;

			}
			yield return null;
		}
	}

	public void PlayAttackTu( int in_x, int in_y )
	{
		StartCoroutine( ActionAttackTu( in_x, in_y ) );
	}

	IEnumerator ActionDamage()
	{
		state = EnemyState.eDamage;

		_animation.Play( "boss damage" );

		while ( true )
		{
			if ( !_animation.isPlaying )
			{
				// After the damage clip, the tutorial returns to idle. Otherwise the boss attacks
				// when a roll falls under data.attackByDamageRatio during play (0.3 gives 30%), or
				// whenever at most one matchable move remains, since || binds looser than the play
				// check.
				if ( LevelManager._tutorial )
				{
					StartCoroutine( ActionIdle() );
				}
				else if ( 
				         GameManager.instance.State == GameState.ePlay && 
				         !LevelManager._tutorial && 
				         data.attackByDamageRatio > Random.value ||
				         BlockManager.instance.canPangCount <= 1
				         )
				{
					StartCoroutine( ActionAttack() );
				}
				else
				{
					StartCoroutine( ActionIdle() );
				}					
				break;
			}
			yield return null;
		}
	}

	IEnumerator ActionDead()
	{
		state = EnemyState.eDead;
		_animation.Stop();
		// The body turns physical and is pushed up and back, spinning with a torque of random sign
		// and size 1 to 2.
		_rigidbody.isKinematic = false;
		if ( _audioDamage != null )
		{
			Global.AudioPlay( _audioDamage );
		}
		if ( Global.instance._soundEffect )
		{
			EnemyManager.instance.audio.Play();
		}

		Global._debugMonsterScore += (int)data.score;

		Global._bossKillCount++;
		// The kill count never exceeds the number of entries in Global.instance._bossData.
		Global._bossKillCount = Mathf.Clamp( Global._bossKillCount, 0, Global.instance._bossData.Count );

		UIManager.instance.AddScore( (int)data.score, _transform.position + new Vector3( -0.3f, -0.4f, -2.2f ), 200.0f );

		if ( Random.value > 0.5f )
		{
			_rigidbody.AddTorque( Vector3.forward*Random.Range( 1.0f, 2.0f ) );
		}
		else
		{
			_rigidbody.AddTorque( -Vector3.forward*Random.Range( 1.0f, 2.0f ) );
		}
		_rigidbody.AddForce( new Vector3( 0.0f, 5.0f, -4.0f ) );

		// The cherry reward starts at data.cherry and can be raised by either property slot of the
		// current animal.
		int makeCherry = data.cherry;
		if ( Animal._currentAnimal != null )
		{
			if ( Animal._currentAnimal._info._property == AnimalProperty.CHERRYPERCENT ) 
			{
				// Adds the original amount times power/100; for 10 cherries and power 20 the
				// result is 10 + 2 = 12.
				makeCherry = makeCherry + (int)( makeCherry*( Animal._currentAnimal._info.propertyPower / 100.0f ) );
			}
			if ( Animal._currentAnimal._info._property2 == AnimalProperty.CHERRYPERCENT ) 
			{
				makeCherry = makeCherry + (int)( makeCherry*( Animal._currentAnimal._info.propertyPower2 / 100.0f ) );
			}
		}

		// チェリー生成
		float timer = 1.0f;

		// Ensures removal after 4 s, once all cherries are out, even if the body never falls below y = -3.
		float destroyTime = Time.time + 4.0f;

		while ( true )
		{
			// The first cherry comes after one unit of _deltaTimeNoScale, then roughly one every
			// 0.1; each spawns under the block panel and calls OnPang on the next frame.
			timer -= Global._deltaTimeNoScale;
			if ( makeCherry > 0 && timer <= 0.0f )
			{
				timer = 0.1f;
				makeCherry--;
				
				ItemCherry item = NGUITools.AddChild( BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemCherry.gameObject ).GetComponent<ItemCherry>();
				item._transform.position = _rigidbody.transform.position + Vector3.up*0.4f;
				item.bigCherry = true;

				yield return null;
				item.OnPang();
			}
			// Removal waits until every cherry is out; the object goes one second later, while
			// wait_cherry clears at once.
			if ( ( _rigidbody.transform.position.y < -3.0f || Time.time >= destroyTime ) && makeCherry <= 0 )
			{
				Destroy( gameObject, 1.0f );
				break;
			}
			yield return null;
		}

		wait_cherry = false;
	} 
	
	#endregion
}
