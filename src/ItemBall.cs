/*
 * Holds an item-ball kind and the texture that displays it. The kind is set at runtime and is not
 * serialized.
 */
using UnityEngine;
using System;

public class ItemBall : MonoBehaviour
{
    public enum EItemBall
    {
        itemball01 = 0,
		itemball11,
		itemball12,
		itemball21,
		itemball22,
		itemball31,
		itemball41,
		itemball51,
		itemball53,
		itemball61,
		itemball63,
		itemball71,
		itemball73,
		
		itemballAnimal01,
		itemballAnimal02
    }
	[System.NonSerialized]
	public EItemBall itemType;
	
	public UITexture texture;	
}
