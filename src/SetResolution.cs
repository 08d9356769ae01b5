using UnityEngine;

public class SetResolution : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Requests 480x800 fullscreen. Unity applies the switch at the end of the frame.
		Screen.SetResolution (480, 800, true);
	}
	
	// Update is called once per frame
	void Update () {
		MyDebugLogger.LogError ("Screen.currentResolution = ("
			+ Screen.currentResolution.width + ", "
			+ Screen.currentResolution.height + ")");
	}
}
