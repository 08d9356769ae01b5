/*
 * Defines the stat records for bosses and monsters, and a singleton that spawns boss enemies into
 * the game panel. MakeBoss picks data by stage. Credit stages walk _creditData in order and end
 * the credit game after the last entry. Boss stages build a single boss from Global's monster and
 * boss tables. Other stages walk _bossData and repeat its last entry once past the end. DeadEnemy
 * drops a boss from _targetEnemy and, when none remain, spawns the next unless stopMakeBoss is
 * set. The list's count at spawn time fixes each boss's position and frontPos.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BossData
{
	private int _score;
	
	public int score
	{
		get{ return _score;}
		set{ _score = value;}
	}
	
	private int _startEnergy;
	public int startEnergy
	{
		get{ return _startEnergy;}
		set{ _startEnergy = value;}
	}
	
	public int cherry
	{
		get;
		set;
	}

	public int upg
	{
		get;
		set;
	}
	
	//잠금해제 여부
	public bool isOpen
	{
		get;
		set;
	}

	public Mesh _mesh;
	public Mesh _meshBoss;
	private float _attackByDamageRatio = 0.5f;
	public float attackByDamageRatio{
		get{ return _attackByDamageRatio;}
		set{ _attackByDamageRatio = value;}
	}
	private float _attackDeltaMin = 3;
	public float attackDeltaMin
	{
		get{ return _attackDeltaMin;}
		set{ _attackDeltaMin = value;}
	}
	private float _attackDeltaMax = 5;
	public float attackDeltaMax
	{
		get{ return _attackDeltaMax;}
		set{ _attackDeltaMax = value;}
	}
	public int attackStone
	{
		get;
		set;
	}
	public int attackIce
	{
		get;
		set;
	}
}



public class MonsterData
{
	public int _local;
	public string _name;
	/// <summary>
	/// In a boss stage, -1 makes the boss use its own _meshBoss and m-prefixed texture. Any other
	/// value picks the _bossData entry whose mesh and numbered texture are used.
	/// </summary>
	public int index = -1;

	private int _energy = 100000;
	public int energy
	{
		get{ return _energy;}
		set{ _energy = value;}
	}
	public int power
	{
		get;
		set;
	}
	public int property
	{
		get;
		set;
	}	
	public float propertyPower
	{
		get;
		set;
	}
	public int property2
	{
		get;
		set;
	}
	public float propertyPower2
	{
		get;
		set;
	}

	private int _key = 5;
	public int key
	{
		get{ return _key;}
		set{ _key = value;}
	}
	public int upgrade
	{
		get;
		set;
	}
	private float _attackByDamageRatio = 0.5f;
	public float attackByDamageRatio{
		get{ return _attackByDamageRatio;}
		set{ _attackByDamageRatio = value;}
	}
	private float _attackDeltaMin = 3;
	public float attackDeltaMin
	{
		get{ return _attackDeltaMin;}
		set{ _attackDeltaMin = value;}
	}
	private float _attackDeltaMax = 5;
	public float attackDeltaMax
	{
		get{ return _attackDeltaMax;}
		set{ _attackDeltaMax = value;}
	}
	public int attackStone
	{
		get;
		set;
	}
	public int attackIce
	{
		get;
		set;
	}
}

public class EnemyManager : MonoBehaviour
{
	public static EnemyManager instance = null;
	public UIPanel _panelGame;
	public Boss objEnemy;
	public AudioClip audioMonsterDown;
	public EffectEnemyAttack _objEffectAttack;
	public EffectEnemyAttack _objEffectAttackB;
	public GameObject _objEffectDamage0;

	[System.NonSerialized]
	public List<Boss> _targetEnemy = new List<Boss> ();
	[System.NonSerialized]
	public Boss _nextEnemy;
	[System.NonSerialized]
	public int indexCount = 0;
	[System.NonSerialized]
	public bool stopMakeBoss;
	public UISlider _enemyGauge;
	public GameObject _effectSmokeBurst;
	public static int _stoneCount;
	public static int _iceCount;

	public UISprite _hpBar;
	public int GetBossBonusScore ()
	{
		int tempScore = 0;
		// Sums each killed boss's score times Global.bossBonusScore over the first
		// Global._bossKillCount entries, truncating each term: scores 100 and 200 at 0.5 give 150.
		for( int i = 0 ; i < Global._bossKillCount; ++i )
		{
			tempScore += (int)( Global.instance._bossData[i].score * Global.bossBonusScore );
		}
		return tempScore;
	}

	void Awake ()
	{
		instance = this;
		_enemyGauge.gameObject.SetActive (false);
	}

	void Start ()
	{
		// The static counters outlive this object, so each new manager zeroes them.
		_stoneCount = 0;
		_iceCount = 0;
	}

	public void DeadEnemy (Boss in_boss)
	{
		_targetEnemy.Remove (in_boss);

		_enemyGauge.gameObject.SetActive (false);

		if (_targetEnemy.Count < 1) {
			if (stopMakeBoss == false) {
				MakeBoss ();
			}
		}
	}

	public void UpdataGauge (float in_gauge)
	{
		_enemyGauge.value = in_gauge;
	}

	public void ShowGauge ()
	{
		if( Global.IsBossStage() == false )
		{
			_hpBar.color = new Color(255f, 255f, 255f, 255f);
		}
		_enemyGauge.value = 1;
		_enemyGauge.gameObject.SetActive (true);
	}

	public void MakeBoss ()
	{
		// In a non-credit boss stage only the first call spawns; once indexCount is 1, later calls
		// return.
		if( Global.IsCreditStage() == false && Global.IsBossStage() )
		{
			if ((indexCount + 1) > 1)
				return;
		}

		bool useBossStage = false;
		if( Global.IsCreditStage() == false && Global.IsBossStage() )
			useBossStage = true;

		// indexCount is 1-based: the entry used is indexCount - 1 and the texture number is
		// indexCount, so 2 gives entry 1 and "002".
		indexCount++;
		if (Global.IsCreditStage ()) {
			// With 3 credit entries, the fourth call ends the credit game without spawning.
			if ((indexCount) > Global.instance._creditData.Length) {
				GameManager.instance.EndCreditGame ();
				return;
			}else {
				indexCount = Math.Min (indexCount, Global.instance._creditData.Length);	
			}
		}else {
			// The cap repeats the last boss: with 5 entries, a sixth call gets 5 again, so entry 4
			// and "005".
			indexCount = Math.Min (indexCount, Global.instance._bossData.Count);	
		}

		Boss obj = Instantiate (objEnemy) as Boss;
		Transform transObj = obj.transform;
		transObj.parent = _panelGame.gameObject.transform;
		transObj.localPosition = Vector3.zero;
		transObj.localRotation = Quaternion.identity;
		transObj.localScale = Vector3.one;

		string str = string.Format ("{0:D3}", (indexCount));

		if( useBossStage )
		{
			// Max HP, attack ratio and block attacks come from monster entry Global.bossAtkTmp,
			// while current HP comes separately from Global.bossHP.
			BossData _bossData = new BossData();
			_bossData.startEnergy = Global.bossHPMax;
			_bossData.attackByDamageRatio = Global.instance._monsterData[Global.bossAtkTmp].attackByDamageRatio;
			_bossData.attackIce = Global.instance._monsterData[Global.bossAtkTmp].attackIce;
			_bossData.attackStone = Global.instance._monsterData[Global.bossAtkTmp].attackStone;

			obj.data = _bossData;
			if( Global.instance._monsterData[Global.bossAtkTmp].index == -1 )
			{
				obj._meshBossBase = Global.instance._bossData[Global.bossAtkTmp]._meshBoss;
			}else
			{
				obj._meshBossBase = Global.instance._bossData[Global.instance._monsterData[Global.bossAtkTmp].index]._mesh;
			}
			obj._meshBossM = Global.instance._bossData[Global.bossAtkTmp]._meshBoss;
			// The texture number is the table index plus one: bossAtkTmp 0 loads
			// Texture/Boss/m001, and index 2 loads Texture/Boss/003.
			obj._textureBossM = Resources.Load ("Texture/Boss/m" + string.Format ("{0:D3}", (Global.bossAtkTmp + 1))) as Texture;
			if( Global.instance._monsterData[Global.bossAtkTmp].index == -1 )
			{
				obj._textureBossBase = Resources.Load ("Texture/Boss/m" + string.Format ("{0:D3}", (Global.bossAtkTmp + 1))) as Texture;
			}else
			{
				obj._textureBossBase = Resources.Load ("Texture/Boss/" + string.Format ("{0:D3}", (Global.instance._monsterData[Global.bossAtkTmp].index + 1))) as Texture;
			}

			// Only the base mesh and texture go on the model here; the m variants are just stored
			// on the boss.
			obj._model.renderer.material.mainTexture = obj._textureBossBase;
			obj._model.GetComponent<MeshFilter> ().mesh = obj._meshBossBase;

			obj.energy = Global.bossHP;
		}else
		{
			BossData _bossData = Global.instance._bossData[indexCount - 1];
			if (Global.IsCreditStage ()) {
				_bossData = Global.instance._creditData[indexCount - 1];
				// Credit textures take a c prefix, for example Texture/Boss/c002.
				str = "c" + str;
			}
			
			obj.data = _bossData;
			obj._model.GetComponent<MeshFilter> ().mesh = _bossData._mesh;
			obj._model.renderer.material.mainTexture = Resources.Load ("Texture/Boss/" + str) as Texture;
			
			obj.energy = _bossData.startEnergy;
		}

		obj.attackStone = obj.data.attackStone;
		obj.attackIce = obj.data.attackIce;

		// Count is read before Add, so the first boss sits at (150, 702, 368) and the second at
		// (280, 717, 398).
		obj._transform.localPosition = new Vector3 (150f + 130 * _targetEnemy.Count, 702 + 15f * _targetEnemy.Count, 368 + 30 * _targetEnemy.Count);

		obj.frontPos = _targetEnemy.Count;

		_targetEnemy.Add (obj);
		obj.OnAppear ();
		if (Global.IsCreditStage ()) {
			// Credit bosses get a damage clip by number, for example Audio/credit/p2.
			obj._audioDamage = Resources.Load ("Audio/credit/p" + indexCount) as AudioClip;
		}
	}

	public void CallFirstBoss ()
	{
		MakeBoss ();
	}
}
