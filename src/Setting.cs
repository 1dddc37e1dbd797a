using UnityEngine;

public class Setting {

	// 1: the paddle follows the mouse
	public static int getMode() {
		// Gives 1 while the key was never saved.
		return PlayerPrefs.GetInt("mode", 1);
	}
}
