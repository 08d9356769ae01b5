/*
 * Flies a thrown stone from its start position through two fixed control points on an iTween
 * curve, spinning on the way. On the second half of the path it tests each frame for a hit on the
 * front enemy in EnemyManager._targetEnemy. A hit spawns _objEffect, adds Global.stoneScore, deals
 * Global.stoneDamage and destroys the stone. A miss turns it into a physics body that is removed
 * two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockStone : MonoBehaviour
{
	[System.NonSerialized] public Transform _transform;
	public Texture2D _texture;

	private Collider _collider;
	public GameObject _objEffect;

	/// <summary>
	/// Filled in Start and emptied in OnDestroy, so Count includes the stone reading it; it
	/// staggers stones thrown close together.
	/// </summary>
	public static List<BlockStone> _stoneList = new List<BlockStone>();

	void Awake()
	{
		_transform = transform;
		_collider = collider;
	}

	void OnDestroy()
	{
		_stoneList.Remove( this );
	}

	// Use this for initialization
	IEnumerator Start () 
	{
		renderer.material.mainTexture = _texture;

		_stoneList.Add( this );

		Vector3[] path = new Vector3[]{ _transform.localPosition, 
			new Vector3( 183.0f, 612.0f, -323.0f ),
			new Vector3( 154.0f, 811.0f, 451.0f ) };

		Vector3[] outPath = iTween.PathControlPointGenerator( path );

		float pos = 0.0f;
		// Each stone already in flight, up to three, slows the next one by 0.15 per second of progress, so
		// stones thrown together spread out; with three live stones the rate is 0.5 - 0.3 = 0.2.
		float addDelta = Mathf.Min( _stoneList.Count - 1, 3 ) * 0.15f;
		yield return new WaitForSeconds( 0.1f );
		// First half eases out: ratio = sin(pi * pos) * 0.5 climbs from 0 to 0.5 while yaw reaches
		// -180 degrees; at the full rate of 0.5 this takes one second of Global._deltaTime.
		while ( true )
		{
			pos += Global._deltaTime * ( 0.5f - addDelta );
			if ( pos >= 0.5f )
			{
				pos = 0.5f;
				_transform.localPosition = iTween.Interp( outPath, Mathf.Sin( Mathf.PI * pos ) * 0.5f );
				break;
			}
			float ratio = Mathf.Sin( Mathf.PI * pos ) * 0.5f;
			_transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, -360.0f * ratio, 0.0f ) );
			_transform.localPosition = iTween.Interp( outPath, ratio );
			yield return null;
		}
		_transform.localRotation = Quaternion.Euler( new Vector3( 30.0f, 0.0f, 0.0f ) );
		// Second half runs linearly at one path unit per unit of delta time, about 0.5 s, with hit
		// tests.
		while ( true )
		{
			pos += Global._deltaTime;
			if ( pos >= 1.0f )
			{
				pos = 1.0f;
				Vector3 beforePos = _transform.localPosition;
				_transform.localPosition = iTween.Interp( outPath, pos );
				rigidbody.isKinematic = false;
				// The last step's displacement becomes the velocity, so a missed stone keeps
				// moving as it falls.
				rigidbody.velocity = _transform.localPosition - beforePos;
				break;
			}
			if ( EnemyManager.instance._targetEnemy.Count > 0 )
			{
				if ( _collider.bounds.Intersects( EnemyManager.instance._targetEnemy[0]._rigidbody.collider.bounds ) )
				{
			        Instantiate( _objEffect, _transform.position, Quaternion.identity ); 

					float score = Global.stoneScore;
					
					Global._debugAnimalScore += (int)score;
					Global._score += (int)( score );
					
					EnemyManager.instance._targetEnemy[0].OnDamage( Global.stoneDamage, score );

					Global.AudioPlay( Global.instance._audioHitStone );
					
					Destroy( gameObject );
					yield break;
				}
			}
			_transform.localPosition = iTween.Interp( outPath, pos );
			yield return null;
		}
		yield return new WaitForSeconds( 2.0f );
		Destroy( gameObject );
	}
}
