/*
 * Pairs an AnimalInfo with a use count, and sorts such items by upgrade, highest first, then by
 * _order, lowest first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SynthesisAinmalItem
{
	[System.NonSerialized]
	public AnimalInfo		_info;
	[System.NonSerialized]
	public int				_useCount;

	public SynthesisAinmalItem()
	{
	}
}

public class SynthesisAinmalItemComparer: IComparer<SynthesisAinmalItem>
{
	public SynthesisAinmalItemComparer(){
	}
	
	/// <summary>
	/// For example, upgrade 3 comes before upgrade 1. At equal upgrade, _order 2 comes before 5,
	/// and fully equal pairs return 0.
	/// </summary>
	public int Compare(SynthesisAinmalItem a, SynthesisAinmalItem b)
	{
		if(a._info.upgrade < b._info.upgrade)
			return 1;
		if(a._info.upgrade > b._info.upgrade)
			return -1;
		
		if(a._info.upgrade == b._info.upgrade && a._info._order > b._info._order)
			return 1;
		
		if(a._info.upgrade == b._info.upgrade && a._info._order < b._info._order)
			return -1;
		
		return 0;
	}
}
