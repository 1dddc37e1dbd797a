/*
 * Draws no widgets itself. On a mouse press it scales each fixed 1024x768 rectangle by the screen
 * ratios and tests it against Input.mousePosition. The play area loads "game", the exit area
 * quits, and the middle area does nothing. At 2048x768, for example, the play area spans x 730 to
 * 1330.
 */
using UnityEngine;

public class menuScript : MonoBehaviour {
	
	private float nativeWidth = 1024.0f;
	private float nativeHeight = 768.0f;
	
	private Rect playGameRect = new Rect(365,444,300,60);
	private Rect hiScoreRect = new Rect(365,350,300,60);
	private Rect exitRect = new Rect(365,250,300,60);
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI() {
		float widthRatio = Screen.width / nativeWidth;
		float heightRatio = Screen.height / nativeHeight;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(widthRatio, heightRatio, 1)); 
		
		if (Input.GetMouseButtonDown(0)) {
			if (new Rect(playGameRect.x*widthRatio, playGameRect.y*heightRatio, playGameRect.width*widthRatio, playGameRect.height*heightRatio).Contains(Input.mousePosition)) {
				Application.LoadLevel("game");
				
			}
			if (new Rect(hiScoreRect.x*widthRatio, hiScoreRect.y*heightRatio, hiScoreRect.width*widthRatio, hiScoreRect.height*heightRatio).Contains(Input.mousePosition)) {
			
			}
			if (new Rect(exitRect.x*widthRatio, exitRect.y*heightRatio, exitRect.width*widthRatio, exitRect.height*heightRatio).Contains(Input.mousePosition)) {
				Application.Quit();
				
			}
		}
		
	}
	
}
