/*
 * Loads a prefab from a local asset bundle file, logging progress each frame, and parents one
 * instance under this object.
 */
using UnityEngine;
using System.Collections;

public class TestAB : MonoBehaviour {

	IEnumerator Start() {

		WWW www = new WWW( "file://" + Application.dataPath + "/AssetBundles/prefab_both.unity3d");
		// Wait for download to complete
		while ( ! www.isDone) {
			MyDebugLogger.Log("loading: " + www.progress);
			yield return null;
		}
		// The bundle is read only when no error is set; otherwise only the error is logged.
		if (www.error == null) 
		{
			AssetBundle bundle = www.assetBundle;
			GameObject o = Instantiate(bundle.Load("prefab_me")) as GameObject;
			o.transform.parent = gameObject.transform;
		} else {
			MyDebugLogger.LogError("WWW error: " + www.error);
		}
	}

}
