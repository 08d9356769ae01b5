/*
 * Adds an instance of the MenuUIRoot prefab under this object on Awake.
 */
using UnityEngine;

public class M_Script : MonoBehaviour {
	void Awake () {
		GameObject load = Resources.Load("Prefab/MenuUIRoot") as GameObject;
		NGUITools.AddChild(this.gameObject, load);
	}

	void Start () {
		
	}

	void Update () {

	}
}
