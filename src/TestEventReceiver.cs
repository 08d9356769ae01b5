using UnityEngine;

public class TestEventReceiver : MonoBehaviour {

	public UICamera		uiCamera;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Test1 () {
		// -1 sets every layer bit, so the UI camera sends events to objects on all layers.
		uiCamera.eventReceiverMask.value = -1;
		Debug.Log ("uiCamera.eventReceiverMask = " + uiCamera.eventReceiverMask.value);
		Debug.Log ("Test1");
	}

	public void Test2 () {
		Debug.Log ("Test2");
	}

	public void Test3 () {
		Debug.Log ("Test3");
	}

	public void Test4 () {
		Debug.Log ("Test4");
	}
}
