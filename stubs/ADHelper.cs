// Stand-in for the ad service (not the real ad SDK): it shows no ad and logs each call.
using UnityEngine;

public class ADHelper {
	static ADHelper instance = new ADHelper();

	public static ADHelper getInstance() {
		return instance;
	}

	public void createAdRequest() {
		Debug.Log("ADHelper: ad request (no ad)");
	}

	public void ShowInterstitial() {
		Debug.Log("ADHelper: interstitial (no ad shown)");
	}
}
