/*
 * Menu scene controller reachable through static _instance from Awake until destroyed. Start hides
 * the top UI, waits frame by frame for DataManager to finish loading, then plays this object's
 * audio if BGM is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class M_UIManager : MonoBehaviour {
	public UIRoot _root;

	[System.NonSerialized]
	public bool _isRankViewRotation = false;
	
	public static M_UIManager _instance = null;

	void Awake () {
		_instance = this;
	}

	void OnDestroy () {
		_instance = null;
	}

	IEnumerator Start () {
		TopUIManager.instance.ShowAll2(false);

		while (true){
			if (DataManager.instance.dataManagerInfoLoadCompleted){
				break;
			}
			
			yield return null;
		}
		
		if (Global.instance._soundBgm){
			audio.Play();
		}

		yield return null;
	}
	
	void Update () {
		
	}

	void BtnPowerUp () {
	}

	void BtnCloverShop () {
		TopUIManager.instance.OpenCloverShopWindow();
	}
	
	void BtnClose () {
		_isRankViewRotation = true;
	}
	
	void BtnStart () {
		// Unity looks up this coroutine by name on this component.
		StartCoroutine("StartClick");
	}
}
