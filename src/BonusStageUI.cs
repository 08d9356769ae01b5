/*
 * Drives one of two bonus-stage scenes, chosen by whether danceAnimal1 is assigned. With it, three
 * dancers share one loaded texture and Update does nothing. Without it, two mirror balls trade two
 * textures back and forth, their lights spin and three spotlights sway. OnDestroy unloads
 * whichever textures Start loaded and uses animalTexture to tell the modes apart.
 */
using UnityEngine;

public class BonusStageUI : MonoBehaviour
{
	public GameObject danceAnimal1;
	public GameObject danceAnimal2;
	public GameObject danceAnimal3;
	public Transform spotLight1;
	public Transform spotLight2;
	public Transform spotLight3;
	public GameObject mirrorBall1;
	public GameObject mirrorBall2;
	public GameObject mirrorBallLight1;
	public GameObject mirrorBallLight2;

	Texture animalTexture;
	Texture[] mirrorBallTexture = new Texture[ 2 ];
	/// <summary>
	/// The flip flag and timer pace the mirror-ball swap, which fires each time the timer passes
	/// 0.1 of Global._deltaTimeNoScale and then restarts from zero.
	/// </summary>
	bool mirrorBallIndex = false;
	float mirrorBallTimer = 0.0f;

	// Use this for initialization
	void Start () 
	{
		if ( danceAnimal1 != null )
		{
			animalTexture = Resources.Load( "Texture/Animal/NightAnimals" ) as Texture;
			danceAnimal1.renderer.material.mainTexture = animalTexture;
			danceAnimal2.renderer.material.mainTexture = animalTexture;
			danceAnimal3.renderer.material.mainTexture = animalTexture;
		}
		else
		{
			mirrorBallTexture[ 0 ] = Resources.Load( "Texture/MirrorBall1" ) as Texture;
			mirrorBallTexture[ 1 ] = Resources.Load( "Texture/MirrorBall2" ) as Texture;
		}
	}

	void OnDestroy()
	{
		if ( animalTexture != null )
		{
			Resources.UnloadAsset( animalTexture );
		}
		else
		{
			for ( int i = 0; i < 2; ++i )
			{
				Resources.UnloadAsset( mirrorBallTexture[ i ] );
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if ( animalTexture != null ) return;
		// Lights turn 40 degrees per unit of Global._deltaTimeNoScale, the same clock that paces
		// the texture swap.
		mirrorBallLight1.transform.Rotate( Vector3.forward * Global._deltaTimeNoScale * 40.0f );
		mirrorBallLight2.transform.Rotate( Vector3.forward * Global._deltaTimeNoScale * 40.0f );
		mirrorBallTimer += Global._deltaTimeNoScale;
		if ( mirrorBallTimer > 0.1f )
		{
			mirrorBallIndex = !mirrorBallIndex;
			if ( mirrorBallIndex )
			{
				mirrorBall1.renderer.material.mainTexture = mirrorBallTexture[ 0 ];
				mirrorBall2.renderer.material.mainTexture = mirrorBallTexture[ 1 ];
			}
			else
			{
				mirrorBall1.renderer.material.mainTexture = mirrorBallTexture[ 1 ];
				mirrorBall2.renderer.material.mainTexture = mirrorBallTexture[ 0 ];
			}
			mirrorBallTimer = 0.0f;
		}
		// Each spotlight sways around its own rest angle at its own speed: spotLight1 between 9
		// and 25 degrees, spotLight2 within 3 degrees of zero, and spotLight3 between 336 and 350.
		spotLight1.rotation = Quaternion.Euler( 0.0f, 0.0f, 17 + Mathf.Sin( Time.time * 10.0f ) * 8.0f );
		spotLight2.rotation = Quaternion.Euler( 0.0f, 0.0f, Mathf.Sin( Time.time * 4.0f ) * 3.0f );
		spotLight3.rotation = Quaternion.Euler( 0.0f, 0.0f, 343 + Mathf.Sin( Time.time * 8.0f ) * 7.0f );
	}
}
