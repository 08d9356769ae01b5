/*
 * Shows a shop entry's count and ball price on its labels, copying the values set by the creator
 * when the component starts.
 */
using UnityEngine;
using System;

public class EventItem : MonoBehaviour
{
	[System.NonSerialized]
	public int _idx;
	[System.NonSerialized]
	public int _ballPrice;
	public UILabel _lblCount;
	[System.NonSerialized]
	public int _count;
	
	public UITexture _itemTex;
	public UILabel _price;
	
	public UISprite _bg;
	public UISprite _unit;
	
   	/// <summary>
   	/// The fields must be assigned before the first frame, because Start reads them only once and
   	/// later changes are not shown.
   	/// </summary>
   	void Start()
   	{
		_lblCount.text = _count.ToString();
		_price.text = _ballPrice.ToString();
	}	
		
	void Update ()
	{
	}
}
