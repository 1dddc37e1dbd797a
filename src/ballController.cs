using UnityEngine;

public class ballController : MonoBehaviour {

	public bool active = true;
	private float ballSpeed = 15.0f;

	// keeps the direction, sets the speed
	public void setBallSpeed() {
		Rigidbody body = GetComponent<Rigidbody>();
		// normalized is zero for a stopped ball, so a stopped ball stays stopped.
		body.velocity = body.velocity.normalized * ballSpeed;
	}

	public void stopBall() {
		GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
	}

	void OnCollisionEnter(Collision target) {
		if (target.transform.tag == "BallLost") {
			active = false;
			SendMessageUpwards("ballLost");
		}

		// the further from the paddle's middle, the more sideways
		if (target.transform.tag == "Player") {
			Rigidbody body = GetComponent<Rigidbody>();
			// Example: 1 unit right of the paddle's middle gives x velocity 5 before rescaling to
			// 15.
			body.velocity = new Vector3((transform.position.x - target.transform.position.x) * 5, body.velocity.y, 0);
			setBallSpeed();
		}
	}
}
