/*
 * Score and Lives are static, so every ScoreScript shares them; OnGUI draws both as labels each
 * frame.
 */
using UnityEngine;

public class ScoreScript : MonoBehaviour {

	public static int Score = 0;
	public static int Lives = 3;

	public static void addLife() {
		Lives++;
	}

	void OnGUI() {
		GUI.Label(new Rect(10, 10, 200, 30), "Score: " + Score);
		GUI.Label(new Rect(10, 40, 200, 30), "Lives: " + Lives);
	}
}
