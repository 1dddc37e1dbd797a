using UnityEngine;

/// <summary>
/// Moves this wall to the left screen edge at startup, keeping its own y and z.
/// </summary>
public class LeftWall : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		float width = 0;

		Debug.Log("width is====="+">>>>>"+width);
		// Screen point (0, Screen.height) is the top-left corner; only its world x is kept.
		Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
		position.x -= width;
		position.y = transform.position.y ;
		position.z = transform.position.z ;
		
		transform.position = position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
