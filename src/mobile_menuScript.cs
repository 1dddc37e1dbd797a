using UnityEngine;

public class mobile_menuScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// UI button handlers. Application.Quit has no effect in the editor.
	/// </summary>
	public void startGame ()
	{
		
		Application.LoadLevel("mobile-game");
		
	}
	
	
	public void exitGame ()
	{
		Application.Quit();
		
	}
}
