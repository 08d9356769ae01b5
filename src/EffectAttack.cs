/*
 * Moves a block-attack projectile from _startPos to the front enemy and re-aims every frame,
 * because the boss's target point moves. On arrival, OnEnd deals damage and adds damage times
 * Global.blockAttackScore to the score. Star-mode projectiles then destroy themselves, while
 * others only stop their particle loop.
 */
using UnityEngine;

public class EffectAttack : EffectAttackBase 
{
	public TweenPosition _tweenPos;
	public AudioClip _audioEnd;

	public UITexture sprite;
	public UITexture spriteBall;

	public Vector3 _size = Vector3.one;
	private float _timerSpeed = 300;
	/// <summary>
	/// Shared across instances, so the end sound plays at most once per 0.05 s however many
	/// projectiles land.
	/// </summary>
	static float audioTimer = 0;
	bool audioFlyPlay = false;

	void Start()
	{
		TweenScale tweenS = GetComponent<TweenScale>();
		if ( !starMode )
		{
			sprite.mainTexture = BlockManager.instance.textureThrow;
		}
		// Reading full scale into tweenS.to before zeroing makes the TweenScale grow the
		// projectile from nothing.
		_transform.localScale = Vector3.one;
		tweenS.to = _transform.localScale;
		_transform.localScale = Vector3.zero;

		_tweenPos.from = _startPos;
		if ( EnemyManager.instance._targetEnemy.Count > 0 )
		{
			EnemyManager.instance._targetEnemy[ 0 ].GetTargetPos( ref _tweenPos.to );
		}
		if ( starMode )
		{
			// Duration scales with distance: 600 units take 0.6 s, or about 0.56 s in star mode.
			_tweenPos.duration = ( _tweenPos.from - _tweenPos.to ).magnitude * 0.00093f;
		}
		else
		{
			_tweenPos.duration = ( _tweenPos.from - _tweenPos.to ).magnitude * 0.001f;
		}
		_tweenPos.eventReceiver = gameObject;
		_tweenPos.callWhenFinished = "OnEnd";
		_tweenPos.ResetToBeginning();
		// Each unit of delayStar adds two seconds on top of the fixed 0.3 s delay.
		_tweenPos.delay = 0.3f + ( delayStar * 2 );
		_tweenPos.Play( true );
		_timerSpeed = Random.Range( 450.0f, 500.0f );

		if ( starMode && starIndex == 0 )
		{
			audioFlyPlay = true;
		}
	}

	void OnEnd()
	{
		if ( _audioEnd != null && Time.time - audioTimer > 0.05f )
		{
			audioTimer = Time.time;
			Global.AudioPlay( _audioEnd );
		}
		
		// Among star projectiles, only index 0 spawns the hit particle.
		if ( starMode && starIndex > 0 )
		{
		}
		else
		{
			GameObject obj = Instantiate( EnemyManager.instance._objEffectDamage0,
			                                    _transform.position +Vector3.forward*-0.2f, Quaternion.identity ) as GameObject;
			obj.GetComponent<ParticleSystem>().Play();
		}
		if ( EnemyManager.instance._targetEnemy.Count > 0 )
		{
			float score = damage*Global.blockAttackScore;

			Global._debugBlockAttackScore += (int)score;
			Global._score += (int)( score );

			EnemyManager.instance._targetEnemy[ 0 ].OnDamage( damage, score );

		}
		sprite.enabled = false;
		if ( !starMode )
		{
			particleSystem.Stop();
			particleSystem.loop = false;
		}
		else
		{
			Destroy( gameObject );
		}
	}

	void Update()
	{
		_tweenPos.cachedTransform.localRotation = Quaternion.Euler( new Vector3( 30.0f, 0.0f, Time.time * _timerSpeed ) );
		if ( EnemyManager.instance._targetEnemy.Count > 0 )
		{
			EnemyManager.instance._targetEnemy[ 0 ].GetTargetPos( ref _tweenPos.to );
			if ( starMode )
			{
				if ( starIndex == 1 )
				{
					// Star paths bow sideways by 450 * sin(pi * factor), zero at both ends and
					// widest halfway; index 1 bends toward negative x, the others toward positive
					// x.
					_tweenPos.to += Vector3.right * Mathf.Sin( _tweenPos.mFactor*Mathf.PI )*-450;
				}
				else
				{
					_tweenPos.to += Vector3.right * Mathf.Sin( _tweenPos.mFactor*Mathf.PI )*450;
				}
			}
		}
		// The index-0 star plays its flight sound once, past 40% of the path.
		if ( audioFlyPlay && _tweenPos.mFactor > 0.4f )
		{
			audioFlyPlay = false;
			Global.AudioPlay( BlockManager.instance.audio_ItemStar );
		}
	}
}
