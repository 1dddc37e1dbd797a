using UnityEngine;

public class mobile_soundOptions : MonoBehaviour {
	
	private bool isMuted;
	// Use this for initialization
	void Start () {
		// This object survives scene loads. It loads the menu itself and keeps the mute state
		// across scenes.
		DontDestroyOnLoad(this);
		isMuted = false;
		Application.LoadLevel("mobile-menu");
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.M)) {
			isMuted = !(isMuted);
		}
		
		if (isMuted) {
			GetComponent<AudioSource>().volume = 0;
		} else {
			GetComponent<AudioSource>().volume = 1;
		}
	}
}
