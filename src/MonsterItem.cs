/*
 * Entry in the monster list; a click (OnBtn) with a non-negative _index opens its detail window
 * with this texture.
 */
using System;
using UnityEngine;

public class MonsterItem : MonoBehaviour {
	public UITexture		_textureUp;
	public UILabel			_animalName;
	[NonSerialized] public int 				_index;
	
	void Start () 
	{
	}
	
	void Update ()
	{
                
	}
	
	void OnBtn()
	{
		if (_index >= 0)
		{
			TopUIManager.instance.OpenMonsterDetailWindow(_index, _textureUp);
		}		
	}
	
	void OnDestroy()
	{
	}
}
