/*
 * Draws black bars at the top and bottom when the screen is taller than 3:2, and survives scene
 * loads. Each bar is a quarter of the height times the excess ratio; e.g. 640x1136 gives a ratio
 * of 1.775 and bars of about 78 px.
 */
using UnityEngine;

public class BlackBorder : MonoBehaviour {
	public Texture _border;
	float ratio;
	float size;
	
	void Awake(){
		DontDestroyOnLoad(this);
	}
	// Use this for initialization
	void Start () {
		ratio = (float)Screen.height / (float)Screen.width;
		if(ratio == 1.5f) {
			size = 0;
		}
		else {
			size = (Screen.height * (ratio - 1.5f)) * 0.25f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI()
	{
		if(size != 0) {
			GUI.depth = -100;
			GUI.color = Color.black;
			GUI.DrawTexture(new Rect(0,Screen.height- size,Screen.width, size), _border);
			GUI.DrawTexture(new Rect(0,0,Screen.width, size), _border);
		}
		
	}
}
