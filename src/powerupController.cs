/*
 * Falls at three units per second while spinning about the world Y axis. On start it picks its
 * powerup type and material from a random roll, and it destroys itself when it touches an object
 * tagged "BallLost".
 */
using UnityEngine;

public class powerupController : MonoBehaviour {
	public enum PowerType { slow, catcher, expand, disrupt, laser, warp, life ,three}
	public PowerType powerType;
	private float rotationSpeed = 3.0f;
	private float fallSpeed = -3.0f;
	// Use this for initialization
	void Start () {
		int x;
		// The roll is 0 to 99. Below 15 gives laser, 15 to 29 gives life, and the remaining 70
		// percent gives three, so the other types are never chosen here.
		x = Random.Range(0, 100);
		if (x < 15) {
			powerType = PowerType.laser;
			GetComponent<Renderer>().material = (Resources.Load("Materials/Laser") as Material);
		}
		if (x >= 15 && x < 30) {
			powerType = PowerType.life;
			GetComponent<Renderer>().material = (Resources.Load("Materials/Player") as Material);
		}

		if (x >=30) {
			powerType = PowerType.three;
			GetComponent<Renderer>().material = (Resources.Load("Materials/Three") as Material);
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0, rotationSpeed, 0), Space.World);
		Vector3 pos = transform.position;
		pos.y += fallSpeed * Time.deltaTime;
		transform.position = pos;
	}
	
	void OnCollisionEnter(Collision target) {
		if (target.transform.tag == "BallLost") {
			Destroy(gameObject);
		}
	}
}
