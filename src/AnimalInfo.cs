/*
 * Holds one animal's serializable record: plain flags and slot data, plus five integers (power,
 * two property powers and two property counts) whose backing fields are kept XORed with Global.mk.
 * Each setter stores value ^ Global.mk and then calls UpdateChecksum. UpdateChecksum sums the five
 * stored values and XORs that sum with Global.mk. Each getter first calls c() to recompute the sum
 * and compare it before decoding. AnimalInfoComparer sorts records by _order, highest first.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class AnimalInfo
{
	[HideInInspector]
	public int no = 0;
	public int upgrade {get; set;}

	private bool _tempMonster = false;
	
	public bool tempMonster
	{
		get {return _tempMonster;}
		set {_tempMonster = value;}
	}

	private bool _open = false;
	
	public bool open
	{
		get {return _open;}
		set {_open = value;}
	}
	
	private bool _isNew = false;
	
	public bool isNew
	{
		get {return _isNew;}
		set {_isNew = value;}
	}
	
	public BlockType _type;
	private int mPower = 0; 
	
	private int _slot = -1;

	public int slot
	{
		get {return _slot;}
		set {_slot = value;}
	}
	
	private int _classInfo = 1;

	public int classInfo
	{
		get {return _classInfo;}
		set {_classInfo = value;}
	}
	
	private int _checksum;

	public int power
	{
		get
		{
			c();

			return mPower ^ Global.mk;
		}
		set
		{
			mPower = value ^ Global.mk;
			UpdateChecksum();
		}
	}
	
	private void UpdateChecksum()
	{
		// Sums the encoded fields, not the decoded values, so c() must sum exactly the same five
		// fields in the same way for the comparison to hold.
		int pv = mPower + _propertyPower + _propertyPower2 + _propertyCount + _propertyCount2;
		_checksum = pv ^ Global.mk;
	}
	
	/// <summary>
	/// Recomputes the encoded sum and compares it with _checksum only once DataManager exists and
	/// reports master data received. On a mismatch it logs, sets Global.csf and returns false;
	/// otherwise it returns true. The getters ignore the result and still return the decoded value.
	/// </summary>
	public bool c()
	{
       	int pv = mPower + _propertyPower + _propertyPower2 + _propertyCount + _propertyCount2;
        if ((DataManager.instance != null) && DataManager.instance.isMasterDataReceived)
        {        	
        	if(_checksum != (pv ^ Global.mk))
        	{
        		Debug.Log("FAIL");
        		Global.csf = true;
        		return false;
        	}
        }
        return true;
	}

	
	[NonSerialized]
	public AnimalProperty _property;
	
	private int _propertyPower = 0;

	public int propertyPower
	{
		get
		{
			c();
			return _propertyPower ^ Global.mk;
		}
		set
		{
			_propertyPower = value ^ Global.mk;
			UpdateChecksum();
		}
	}
	
	private int _propertyCount = 0;

	public int propertyCount
	{
		get
		{
			c();
			return _propertyCount ^ Global.mk;
		}
		set
		{
			_propertyCount = value ^ Global.mk;
			UpdateChecksum();
		}
	}

	[NonSerialized]
	public AnimalProperty _property2;
	
	
	private int _propertyPower2 = 0;

	public int propertyPower2
	{
		get
		{
			c();
			return _propertyPower2 ^ Global.mk;
		}
		set
		{
			_propertyPower2 = value ^ Global.mk;
			UpdateChecksum();
		}
	}
	
	private int _propertyCount2 = 0;

	public int propertyCount2
	{
		get
		{
			c();
			return _propertyCount2 ^ Global.mk;
		}
		set
		{
			_propertyCount2 = value ^ Global.mk;
			UpdateChecksum();
		}
	}
	
	[NonSerialized]
	public int _offsetX = 0;

	public int _order {get; set;}
	
	public int _orderHelpIndex {get; set;}

	public int _cost {get; set;}
	
	public int temp {get; set;}
	
	public Mesh _mesh;
}

public class AnimalInfoComparer : IComparer<AnimalInfo>
{
	/// <summary>
	/// Returns 1 when a has the lower _order, so sorting puts higher _order first; e.g. orders 2
	/// and 5 end up as 5, 2.
	/// </summary>
	public int Compare(AnimalInfo a, AnimalInfo b)
	{
		if (a._order < b._order)
		{
			return 1;
		}
		else if (a._order > b._order)
		{
			return -1;
		}
		return 0;
	}
}

[Serializable]
public class AnimalSlotData
{
	[NonSerialized]
	public int _index = -1;
}
