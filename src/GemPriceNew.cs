/*
 * Gem purchase offer holding a masked gem count, bonuses, two prices, a product ID and an event
 * flag.
 */
using UnityEngine;

[System.Serializable]
public class GemPriceNew
{
	int 		mGemCount = 106;
	
	/// <summary>
	/// The field holds 106 plus the XOR-masked count.
	/// </summary>
	public int	_gemCount { get { return (mGemCount-106)^Global.mk; } set { mGemCount = 106+(value^Global.mk); } }
	public float _bonus;


	public float _bonus_event;

	public float _priceJ;
	public float _priceE;
	public string		_productID;

	public bool	_event;
}
