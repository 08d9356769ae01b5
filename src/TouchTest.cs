/*
 * Logs every active touch each frame, giving fingerId, position, tap count and phase between
 * separator lines.
 */
using UnityEngine;

public class TouchTest : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Frames without touches log nothing.
	    if (UnityEngine.Input.touchCount > 0) {

	        Touch[] todos = UnityEngine.Input.touches;


            Debug.Log ("============" + UnityEngine.Input.touchCount + "=================");
	        foreach (Touch todo in todos) {
                Debug.Log (todo.fingerId + " ; " + todo.position + " ; " + todo.tapCount + " ; " + todo.phase);
	        }
            Debug.Log ("=============================");
	    }
	}
}
