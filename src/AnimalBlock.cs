/*
 * Flies a block from a matched tile along a spline and then starts the current animal's attack. On
 * Start it joins the static _animalBlockList, may spawn bosses, skins its model, and advances on
 * each frame the game is not stopped. At the end it hides the model, calls
 * Animal._currentAnimal.StartAttack and destroys itself, and OnDestroy takes it out of the list.
 * _info must be set before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimalBlock : MonoBehaviour {

	/// <summary>
	/// Blocks currently alive; a block's count when it starts sets how much that block is slowed.
	/// </summary>
	public static List<AnimalBlock> _animalBlockList = new List<AnimalBlock>();

	[System.NonSerialized]public Transform _transform;
	[System.NonSerialized]public AnimalInfo _info;
	[System.NonSerialized]public Vector3 _startPos = Vector3.zero;

	GameObject _blockModel;

	void Awake()
	{
		_transform = transform;
		_blockModel = _transform.FindChild ("block model").gameObject;
	}

	void OnDestroy()
	{
		_animalBlockList.Remove (this);
	}

	// Use this for initialization
	IEnumerator Start () {
		_animalBlockList.Add (this);

		float power = Global.GetAnimalPower (_info, 0);
		float allEnergy = 0;

		foreach (Boss curBoss in EnemyManager.instance._targetEnemy)
			allEnergy += curBoss.energy;
		// Spawns at most four bosses, each only while power covers the running energy total, which
		// then grows by the start energy of _bossData at indexCount-1; e.g. power 100 against 30
		// spawns one, and a further 50 (total 80) still allows another.
		for (int i = 0; i < 4; ++i) {
			if( power >= allEnergy)
			{
				EnemyManager.instance.MakeBoss();

			}
			else break;
			allEnergy += Global.instance._bossData[EnemyManager.instance.indexCount-1].startEnergy;
		}

		Vector3[] path = { _transform.localPosition, new Vector3(-183,612,-323), new Vector3(-362,750,144), new Vector3(-100,679,300), new Vector3(600,679,300), };
		Vector3[] outPath = iTween.PathControlPointGenerator(path);

		float pos = 0.0f;

		if(_info._type == BlockType.eMonsterFriend)
		{
			_blockModel.renderer.material.mainTexture = Resources.Load ("Texture/Block/blockM") as Texture;
			_blockModel.renderer.material.SetTexture("_DecalTex",Resources.Load ("AnimalIcon/" + string.Format("{0:D3}",Global.bossSlot)) as Texture);
		}else{			
			_blockModel.renderer.material.mainTexture = Resources.Load ("Texture/Block/blockL" + _info.classInfo) as Texture;
			_blockModel.renderer.material.SetTexture("_DecalTex",Resources.Load ("AnimalIcon/" + _info._type.ToString()) as Texture);
		}

		// Each block already in flight, up to three, takes 0.1 off the speed; e.g. the third block
		// moves at 0.2 then 0.3 per second.
		float addDelta = Mathf.Min(_animalBlockList.Count-1, 3) * 0.1f;
        
		while (true) {

			if(GameManager.instance.State != GameState.eStop){

				if(pos < 0.4f)
					pos += Global._deltaTimeNoScale * (0.4f - addDelta);
				else
					pos += Global._deltaTimeNoScale * (0.5f - addDelta);
				// Clamping at 0.65 means the last path points are never reached; one final move is
				// made before leaving the loop.
				if (pos > 0.65f){
					pos = 0.65f;
					
					_transform.Rotate(new Vector3(0,-Global._deltaTime*200,0));	
					_transform.localPosition = iTween.Interp(outPath, pos);				
					break;
				}
				_transform.Rotate(new Vector3(0,-Global._deltaTime*200,0));	
				_transform.localPosition = iTween.Interp(outPath, pos);

			}

			yield return null;
		}

		_blockModel.SetActive(false);

		Animal._currentAnimal.StartAttack ();
		Destroy (this.gameObject);

		yield return null;
	}
}
