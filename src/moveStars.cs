/*
 * Scrolls the texture vertically, with the offset wrapped below 1 so it loops every ten seconds.
 */
using UnityEngine;

public class moveStars : MonoBehaviour {
	
	public float speed = -0.1F;
	private Vector2 offset = Vector2.zero;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		offset = new Vector2(0, (offset.y + speed*Time.deltaTime) % 1);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
	}
}
