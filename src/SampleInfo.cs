/*
 * Draws an immediate-mode label describing the tween library and a button that opens its
 * documentation page in the browser.
 */
using UnityEngine;

/***************************************
 * Class used to provide some sample
 * information for the iTween demo package.
 **************************************/

public class SampleInfo : MonoBehaviour {

	void OnGUI () {
		GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		GUILayout.BeginHorizontal();
		GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		// GUILayout.Button returns true only on the click event, so the page opens once per click.
		if(GUILayout.Button("http://itween.pixelplacement.com")) {
			Application.OpenURL("http://itween.pixelplacement.com");
		}
		GUILayout.EndHorizontal();
	}
}
