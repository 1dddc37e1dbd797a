/*
 * Moves the paddle by direction times speed, or to the mouse's world x when Setting.getMode()
 * returns 1. The position is clamped to ±clampValue. While the laser powerup is active, each mouse
 * release fires a pair of bullets. Powerups expire after 10 seconds, and the static fields are
 * shared with callers such as gameManager.
 */
using UnityEngine;

public class playerController : MonoBehaviour {
	
	public enum Powerups {none, laser, sticky}
	public static Powerups powerup;
	
	/// <summary>
	/// The direction is multiplied by speed and frame time, so 1 at speed 15 moves the paddle 15
	/// units per second.
	/// </summary>
	public int direction;
	public float speed = 15.0f; 
	private static float elapsedTime;
	private float powerupDuration = 10.0f; // how long last
	public GameObject leftShootPos;
	public GameObject rightShootPos;
	public GameObject bullet;
	public AudioClip pew;
	public static bool ballHitPaddle;
	/// <summary>
	/// This starts wide at 116 and is narrowed by wall contact in OnCollisionEnter.
	/// </summary>
	private float clampValue=116.0f;
	
	// Use this for initialization
	void Start () {
		powerup = Powerups.none;
		ballHitPaddle = false;
	}
	
	
	public static void canShoot()
	{
		powerup = Powerups.laser;
		elapsedTime = 0.0f;
	}
	
	public static void isSticky()
	{
		powerup = Powerups.sticky;
		elapsedTime = 0.0f;
	}
	
	public static void resetPowerup()
	{
		powerup = Powerups.none;
		elapsedTime = 0.0f;
		ballHitPaddle = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// The movement is computed before the timer runs, but is applied only after the mouse
		// override and the clamp.
		float move = direction * speed * Time.deltaTime;
		
		// timer for powerups
		if (powerup != Powerups.none)
		{
			elapsedTime += Time.deltaTime;
			if (elapsedTime > powerupDuration)
			{
				powerup = Powerups.none;
				elapsedTime = 0;
			}
		}
		
		Vector3 pos = transform.position;
		pos.x += move;
		
		if (Setting.getMode() == 1) {
			pos.x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			
		}
		
		// With the laser active, one shot fires per mouse release rather than on a timer.
		if (powerup == Powerups.laser && Input.GetMouseButtonUp(0)) {
			GetComponent<AudioSource>().PlayOneShot(pew);
			
			GameObject bulletLeft = Instantiate(bullet, leftShootPos.transform.position, Quaternion.identity);
			
			GameObject bulletRight = Instantiate(bullet, rightShootPos.transform.position, Quaternion.identity);
			
			bulletLeft.GetComponent<Rigidbody>().velocity = new Vector3(0, 20, 0);
			bulletRight.GetComponent<Rigidbody>().velocity = new Vector3(0, 20, 0);
		}

		pos.x = Mathf.Clamp(pos.x, -clampValue, clampValue); 
		
		transform.position = pos;
		
		// When a sticky catch is pending, the ball is stopped and held 0.81 above the paddle until
		// a mouse release launches it upward at 15.
		if (ballHitPaddle)
		{
			GameObject ball = GameObject.FindGameObjectWithTag("Ball");
			ball.GetComponent<ballController>().stopBall();
			Vector3 vector3 = ball.transform.position;
			vector3.x = transform.position.x;
			vector3.y = transform.position.y + 0.81f; // HARDCODED = Bad Practice !!
			ball.transform.position = vector3;
			
			if (Input.GetMouseButtonUp(0))
			{
				ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 15, 0);
				ballHitPaddle = false;
			}
		}
	}
	
	void OnCollisionEnter(Collision target) {
		if (target.transform.tag == "Wall") {
			// Touching a wall sets the clamp to the paddle's current distance from x=0. A hit at
			// x=-20.3, for example, limits the paddle to ±20.3 in both directions.
			clampValue=Mathf.Abs(transform.position.x);
		}
		
		if (target.transform.tag =="Powerup") {
			if (target.transform.GetComponent<powerupController>().powerType == powerupController.PowerType.laser) {
				canShoot();
			}
			
			if (target.transform.GetComponent<powerupController>().powerType == powerupController.PowerType.life) {
				ScoreScript.addLife();
			}
			
			if (target.transform.GetComponent<powerupController>().powerType == powerupController.PowerType.slow) {
				GameObject.FindGameObjectWithTag("Ball").GetComponent<ballController>().setBallSpeed();
			}
			
			if (target.transform.GetComponent<powerupController>().powerType == powerupController.PowerType.catcher) {
				isSticky();
			}
			if (target.transform.GetComponent<powerupController>().powerType == powerupController.PowerType.three) {
				Debug.Log("three!!!!!!!!!!!!!!!!");
				// This finds the object named "GameManager" and has its gameManager split every
				// ball.
				GameObject.Find ("GameManager").GetComponentInParent<gameManager> ().makeBAllThree ();
			}
			Destroy(target.transform.gameObject);
			
		}
		
		if (target.transform.tag == "Ball" && powerup == Powerups.sticky) {
			ballHitPaddle = true;
		}
		
	}
}
