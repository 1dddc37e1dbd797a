/*
 * A brick hit by the ball or a bullet adds 10 points. It drops a copy of its powerup prefab when
 * Random.Range(0, 100), which gives 0 to 99, falls below 20. It destroys a hitting bullet and then
 * itself. setBlockType loads the material Materials/<type>.
 */
using UnityEngine;

public class blockScript : MonoBehaviour {

	public enum BlockType {Red, Green, Blue, Yellow, Cyan, Pink, Orange, Gray, White}
	public BlockType blockType;
	public GameObject powerup;
	private int points = 10;
	private int powerupChance = 20; // percent

	public void setBlockType(BlockType type) {
		blockType = type;
		GetComponent<Renderer>().material = (Resources.Load("Materials/" + type) as Material);
	}

	void OnCollisionEnter(Collision target) {
		if (target.transform.tag == "Ball" || target.transform.tag == "Bullet") {
			ScoreScript.Score += points;
			if (Random.Range(0, 100) < powerupChance) {
				Instantiate(powerup, transform.position, Quaternion.identity);
			}
			if (target.transform.tag == "Bullet") {
				Destroy(target.transform.gameObject);
			}
			Destroy(gameObject);
		}
	}
}
