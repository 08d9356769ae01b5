/*
 * Holds the state common to attack effects: a cached transform and start position, plus damage and
 * star settings that subclasses such as EffectAttack read when aiming and hitting.
 */
using UnityEngine;

public abstract class EffectAttackBase : MonoBehaviour 
{
	[System.NonSerialized] public Transform _transform;
	[System.NonSerialized] public Vector3 _startPos;
	
	/// <summary>
	/// Raised in Awake and lowered in OnDestroy, so it counts effects currently alive.
	/// </summary>
	private static int _allCount = 0;
	float _damage;
	bool _starMode;
	float _delayStar;
	int _starIndex;
	
	#region property

	public static int allCount
	{
		get
		{
		   return _allCount;
		}
		set
		{
		   _allCount = value;
		}
	}

	public float damage
	{
		get
		{
		   return _damage;
		}
		set
		{
		   _damage = value;
		}
	}
	
	public bool starMode
	{
		get
		{
		   return _starMode;
		}
		set
		{
		   _starMode = value;
		}
	}

	public float delayStar
	{
		get
		{
		   return _delayStar;
		}
		set
		{
		   _delayStar = value;
		}
	}
	
	public int starIndex
	{
		get
		{
		   return _starIndex;
		}
		set
		{
		   _starIndex = value;
		}
	}
	#endregion

	void Awake()
	{
		allCount++;
		_transform = transform;
	}

	void Start()
	{
	}
	
	void OnDestroy()
	{
		allCount--;
	}
}
