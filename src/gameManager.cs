/*
 * Runs one round of a brick-breaking level as a state machine driven from Update. Start reads the
 * stored level number, spawns a ball on the paddle and builds the brick grid from a text resource.
 * Update then walks the states: the ball rides on the paddle until a mouse release launches it,
 * cleared bricks finish the level, and ballLost spends lives until the game ends. OnGUI shows the
 * canvas that matches the current state. Level progress is kept in PlayerPrefs under
 * "current_level" and "max_level", and the scene-loading buttons rely on those stored values when
 * Start runs again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.UI;

public class gameManager : MonoBehaviour {

	public Button gameTip = null;
	public Canvas gameOverPanel = null;
	public Canvas levelCompeleteCanvas = null;
	public Canvas gamePauseCanvas = null;

	public enum GameStates
	{
		beforeGame = 0,
		waitforPlayer = 1,
		game = 2,
		pause = 3,
		levelComplete = 4,
		gameOver = 5,
	};
	
	public GameStates gameState;
	/// <summary>
	/// Every ball spawned by addBAll is added here. Index 0 is the ball that beforeGame and
	/// waitforPlayer hold on the paddle.
	/// </summary>
	public List<GameObject> ballList = new List<GameObject>();
	/// <summary>
	/// Once Unity destroys a brick, its entry compares equal to null, and the game state prunes
	/// those entries each frame.
	/// </summary>
	private List<GameObject> bricks = new List<GameObject>();
	/// <summary>
	/// This is the grid origin. Column x lands at -16.5 + 1.1x and row y at -6 + y; for example,
	/// x=3, y=17 gives (-13.2, 11).
	/// </summary>
	private float brickX = -16.5f;
	private float brickY = -6.0f;
	private float brickHeight = 1.0f;
	public GameObject ball;
	public GameObject brick;
	/// <summary>
	/// A cleared level past this number wraps back to level 1.
	/// </summary>
	public static int TOTAL_LEVEL = 30;
	
	private int levelCount = 13;
	
	public int level;
	
	WWW request ;
	
	string[] levels ;

	/// <summary>
	/// OnGUI scales the GUI by the screen size divided by this reference size. A 2048x1536 screen
	/// gives a factor of 2 on both axes.
	/// </summary>
	private float nativeWidth = 1024.0f;
	private float nativeHeight = 768.0f;
	
	/// <summary>
	/// initBall needs an object tagged "Player" in the scene. Bricks are cleared before loadLevel
	/// so the list holds only the new level. timeScale is global and persists across scene loads,
	/// so a reload after pausing would otherwise stay frozen.
	/// </summary>
	void Start () {
		ADHelper.getInstance().createAdRequest();
		level=getCurrentLevel();
		initBall();
		clearBricks();
	    loadLevel(level);
		gameState = GameStates.beforeGame;		
		Time.timeScale = 1;
	}

	void initBall(){
		// Iterating backwards keeps RemoveAt from shifting the indices that have not been visited
		// yet.
		for (int i = ballList.Count - 1; i >= 0; i--) {
			Destroy(ballList[i]);//删除球
			ballList.RemoveAt(i);//remove it from arrylist ballList
		}
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		Vector3 vector3;
		vector3=new Vector3();
		vector3.x = player.transform.position.x;
		// The ball spawns 1.81 above the paddle, but the first beforeGame frame snaps it down to
		// 0.81.
		vector3.y = player.transform.position.y + 1.81f; // HARDCODED = Bad Practice !!
		
		// A zero velocity leaves the ball still until a launch gives it speed.
		addBAll (new Vector3(0, 0, 0), vector3);
	}

	/// <summary>
	/// Each pass spawns two balls from an existing ball's position, at (5,5) and (-5,5). The loop
	/// starts from the count taken before any adding, so new balls are not split again in the same
	/// call: 1 ball becomes 3, and 3 become 9. The 200 check runs before each pair, so the total
	/// can reach 201.
	/// </summary>
	public void makeBAllThree ()
	{
		int ballAmount = ballList.Count - 1;
		for (int i = ballAmount; i >= 0; i--) {
			GameObject bAll = ballList [i];
			if (ballList.Count<200) {
				addBAll (new Vector3 (5, 5, 0), bAll.transform.position);
				addBAll (new Vector3 (-5, 5, 0), bAll.transform.position);
			}
		}
		
		
	}
	
	void addBAll(Vector3 vector, Vector3 position) {
		GameObject bBall = Instantiate(ball, new Vector3(0, 0, 0), Quaternion.identity);
		bBall.transform.position = position;
		bBall.GetComponent<Rigidbody>().velocity = vector;
		bBall.GetComponent<ballController> ().setBallSpeed ();
		ballList.Add(bBall);
		// The ball is parented under the manager's object, so it goes away when that object is
		// destroyed.
		bBall.transform.parent = gameObject.transform;
	}

	// Update is called once per frame
	void Update () { 
		switch (gameState) {
		case GameStates.beforeGame:
			GameObject player = GameObject.FindGameObjectWithTag ("Player");
			// If every ball was removed, one is respawned so that ballList[0] exists below.
			if (ballList.Count == 0) { 
					initBall ();
			}
			GameObject ball = ballList [0];
			Vector3 vector3 = ball.transform.position;
			vector3.x = player.transform.position.x;
			vector3.y = player.transform.position.y + 0.81f; // HARDCODED = Bad Practice !!
			ball.transform.position = vector3;
			// Only this launch resets the score to 0 and lives to 3. A launch from waitforPlayer
			// keeps both.
			if (Input.GetMouseButtonUp (0)) {
					gameState = GameStates.game;
					ScoreScript.Score = 0;
					ScoreScript.Lives = 3;
					// HARDCODED = Bad Practice !!

					ball.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 15, 0);
			}
			

			break;
	
		// ballLost enters this state when the last ball is lost and lives remain. Because the list
		// is then empty, a new ball is created here.
		case GameStates.waitforPlayer:
		//假如球落下，要player点击才开始
			GameObject go = GameObject.FindGameObjectWithTag ("Player");
			if (ballList.Count==0) { 
				initBall ();
			}
			GameObject potentialBall = ballList [0];
			Vector3 vc = potentialBall.transform.position;
			vc.x = go.transform.position.x;
			vc.y = go.transform.position.y + 0.81f; // HARDCODED = Bad Practice !!
			potentialBall.transform.position = vc;
			if (Input.GetMouseButtonUp(0))
			{
				gameState = GameStates.game;
			
				potentialBall.GetComponent<Rigidbody>().velocity = new Vector3(0, 15, 0); // HARDCODED = Bad Practice !!
			}
			break;
		case GameStates.game:
			// Reverse order lets RemoveAt drop destroyed bricks without skipping entries.
			for (int i = bricks.Count - 1; i >= 0; i--) {//逆序删去我们之前没搞掉的砖块
				if (bricks [i] == null) {
						bricks.RemoveAt (i);
				}
			}
			// The state changes first, so this branch runs only once. The next level comes from
			// the stored level rather than the level field: stored 30 gives 31, which wraps to 1,
			// and setMaxLevel leaves the maximum unchanged in that case.
			if (bricks.Count==0) {

				gameState=GameStates.levelComplete;
				
				int next_level=getCurrentLevel()+1;
				if (next_level>TOTAL_LEVEL) {
					
					next_level=1;
					
				}
				Debug.Log("next level======<>>>>>>>>>>"+next_level);

				setCurrentLevel(next_level);
                setMaxLevel(next_level);
				ADHelper.getInstance().ShowInterstitial();

			}

			// P freezes time to pause. The pause case below resumes on the next P.
			if (Input.GetKeyUp(KeyCode.P)) {
				Time.timeScale = 0; // time does not move = pause menu
				gameState = GameStates.pause;
			}
			
			// shoot laser when game begins
			if (Input.GetKeyUp(KeyCode.S)) {
				// The S, A and T keys directly trigger the laser, clear the powerup and split the
				// balls.
				playerController.canShoot();
			}
			
			// debug code for clearing the powerup
			if (Input.GetKeyUp(KeyCode.A)) {
				playerController.powerup = playerController.Powerups.none;
			}
			
			// debug code for extra balls
			if (Input.GetKeyUp(KeyCode.T)) {
				makeBAllThree();
			}
			
			break;
		case GameStates.pause:
			if (Input.GetKeyUp(KeyCode.P)) {
				Time.timeScale = 1;
				gameState = GameStates.game;
			}
			break;
			
			
		// Each frame, this branch pins the one ball returned by the tag lookup to the paddle with
		// zero velocity.
		case GameStates.levelComplete:

			player = GameObject.FindGameObjectWithTag("Player");
			ball = GameObject.FindGameObjectWithTag("Ball");
			//make velocity zero				  
			ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			vector3 = ball.transform.position;
			vector3.x = player.transform.position.x;
			vector3.y = player.transform.position.y + 0.81f; // HARDCODED = Bad Practice !!
			ball.transform.position = vector3;			
			break;
			
			
		case GameStates.gameOver:

			player = GameObject.FindGameObjectWithTag("Player");
			ball = GameObject.FindGameObjectWithTag("Ball");
			// The tag lookup returns null when no ball remains, and the branch then leaves
			// everything in place.
			if (ball == null) break; // all balls are lost
			//make velocity zero				  
			ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			vector3 = ball.transform.position;
			vector3.x = player.transform.position.x;
			vector3.y = player.transform.position.y + 0.81f; // HARDCODED = Bad Practice !!
			ball.transform.position = vector3;	
			
			break;
	
	default:
			break;
		}
	}
	
	/// <summary>
	/// This only acts during play. Balls whose ballController reports inactive are removed. When
	/// none remain, one life is spent: with lives left the state moves to waitforPlayer, otherwise
	/// to gameOver and ADHelper's ShowInterstitial is called.
	/// </summary>
	void  ballLost () {
		if (gameState.Equals(GameStates.game)) {
			for (int i = ballList.Count - 1; i >= 0; i--) {
				GameObject Bball = ballList[i];
				if (Bball.GetComponent<ballController>().active == false) {
					Destroy(Bball);//execute next frame
					ballList.Remove (Bball);//immediately exec
				}
			}

			if (ballList.Count <= 0) {
				ScoreScript.Lives--; // remove 1 life
				if (ScoreScript.Lives > 0) {
					gameState = GameStates.waitforPlayer;//wait for the player
				} else {
					gameState = GameStates.gameOver;
                    ADHelper.getInstance().ShowInterstitial();
				}
			}
		}
	}
	
	void clearBricks () {
		for (int i = bricks.Count - 1; i >= 0; i--) {
			Destroy(bricks[i]);
			bricks.RemoveAt(i);
		}
	}
	
	/// <summary>
	/// Cell codes "1" to "9" each choose a block colour. "0", and any other text such as a code
	/// with surrounding spaces, places no brick. The position uses the same formula as the grid
	/// origin fields.
	/// </summary>
	void createBrick(int y, int x, string brickType) {
		GameObject tmpBrick;
		float brickWidth = 1.1f;
		
		// HARDCODED = Bad Practice !!
		switch (brickType)
		{
		case "0":
			break;
		case "1":
			tmpBrick = Instantiate(brick, new Vector3(brickX + (brickWidth * x), brickY + (y * brickHeight), 0), Quaternion.identity);
			tmpBrick.GetComponent<blockScript>().setBlockType(blockScript.BlockType.Red);
			bricks.Add(tmpBrick);
			break;
		case "2":
			tmpBrick = Instantiate(brick, new Vector3(brickX + (brickWidth * x), brickY + (y * brickHeight), 0), Quaternion.identity);
			tmpBrick.GetComponent<blockScript>().setBlockType(blockScript.BlockType.Green);
			bricks.Add(tmpBrick);
			break;
		case "3":
			tmpBrick = Instantiate(brick, new Vector3(brickX + (brickWidth * x), brickY + (y * brickHeight), 0), Quaternion.identity);
			tmpBrick.GetComponent<blockScript>().setBlockType(blockScript.BlockType.Blue);
			bricks.Add(tmpBrick);
			break;
		case "4":
			tmpBrick = Instantiate(brick, new Vector3(brickX + (brickWidth * x), brickY + (y * brickHeight), 0), Quaternion.identity);
			tmpBrick.GetComponent<blockScript>().setBlockType(blockScript.BlockType.Yellow);
			bricks.Add(tmpBrick);
			break;
		case "5":
			tmpBrick = Instantiate(brick, new Vector3(brickX + (brickWidth * x), brickY + (y * brickHeight), 0), Quaternion.identity);
			tmpBrick.GetComponent<blockScript>().setBlockType(blockScript.BlockType.Cyan);
			bricks.Add(tmpBrick);
			break;
		case "6":
			tmpBrick = Instantiate(brick, new Vector3(brickX + (brickWidth * x), brickY + (y * brickHeight), 0), Quaternion.identity);
			tmpBrick.GetComponent<blockScript>().setBlockType(blockScript.BlockType.Pink);
			bricks.Add(tmpBrick);
			break;
		case "7":
			tmpBrick = Instantiate(brick, new Vector3(brickX + (brickWidth * x), brickY + (y * brickHeight), 0), Quaternion.identity);
			tmpBrick.GetComponent<blockScript>().setBlockType(blockScript.BlockType.Orange);
			bricks.Add(tmpBrick);
			break;
		case "8":
			tmpBrick = Instantiate(brick, new Vector3(brickX + (brickWidth * x), brickY + (y * brickHeight), 0), Quaternion.identity);
			tmpBrick.GetComponent<blockScript>().setBlockType(blockScript.BlockType.Gray);
			bricks.Add(tmpBrick);
			break;
		case "9":
			tmpBrick = Instantiate(brick, new Vector3(brickX + (brickWidth * x), brickY + (y * brickHeight), 0), Quaternion.identity);
			tmpBrick.GetComponent<blockScript>().setBlockType(blockScript.BlockType.White);
			bricks.Add(tmpBrick);
			break;
		default:
			break;
		}
	}

	public IEnumerator waitforload (){
		yield return request;
	}
	
	bool loadLevel (int level) {
		try
		{
			int yPos = 17;
			
			string levelText = Resources.Load<TextAsset>("level" + level).text;
			Debug.Log("text===>>>>>>>>>>>"+levelText);
			//batch generation
			StringReader theReader = new StringReader(levelText);
			
			
			using (theReader)
			{
				string rowData;
				do
				{
					rowData = theReader.ReadLine();
					if (rowData != null)
					{
						string[] brickSet = rowData.Split(','); //定义放砖分隔符是','
						// bricks
						
						for (int x = 0; x < brickSet.Length; x++) {
							
							createBrick(yPos, x, brickSet[x]);
						}
					}
					// The row index drops after every read, including the final null read, which
					// has no effect because the loop then exits.
					yPos--;//自上而下构造graph
				}
				while (rowData != null); //直到行数据读取到末尾
				theReader.Close();
				return true;
			}
		}
		catch (IOException e)
		{
            Debug.Log("Da ist ein Fehler beim Lesen des Levels aufgetreten:  " + e.Message);
			return false;
		}
	} // end of loadLevel function
	
	/// <summary>
	/// The GUI matrix maps the 1024x768 layout onto the real screen. The pause and waitforPlayer
	/// states change no canvas, so the canvases keep whatever state they already had.
	/// </summary>
	void OnGUI() {
		float widthRatio = Screen.width / nativeWidth;
		float heightRatio = Screen.height / nativeHeight;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(widthRatio, heightRatio, 1)); 
		
		GUIStyle myStyle = new GUIStyle(GUI.skin.label);
		
		switch (gameState)
		{
		
		case GameStates.beforeGame:
			myStyle.fontSize = 48;
		gameTip.gameObject.SetActive(true);
			gameOverPanel.gameObject.SetActive(false);
			levelCompeleteCanvas.gameObject.SetActive(false);
			break;
		case GameStates.game:

			gameTip.gameObject.SetActive(false);

			break;
		case GameStates.levelComplete:
			myStyle.fontSize = 48;
			
			levelCompeleteCanvas.gameObject.SetActive(true);
			break;
		case GameStates.gameOver:
			myStyle.fontSize = 48;
			gameOverPanel.gameObject.SetActive(true);
			
			break;
		}
	}
	
	public void goToMainMenu ()
	{
		Application.LoadLevel("mobile-menu");
		
	}
	
	
	/// <summary>
	/// retry and nextLevel both reload the same scene. Start then reads current_level, which the
	/// level-cleared branch may already have advanced.
	/// </summary>
	public void retry ()
	{
		Application.LoadLevel("mobile-game");
		
	}
	public void nextLevel ()
	{
        Application.LoadLevel("mobile-game");
	}

    /// <summary>
    /// The value defaults to 1 when the key has never been saved.
    /// </summary>
    public static int getMaxLevel(){
        return PlayerPrefs.GetInt("max_level",1);
    }
    /// <summary>
    /// The stored value only ever rises; a lower or equal value is ignored.
    /// </summary>
    public static void setMaxLevel(int i){
        int maxLevel = getMaxLevel();
        if (i > maxLevel) {
            PlayerPrefs.SetInt("max_level",i);
        }
    }
    public static int getCurrentLevel(){
        return PlayerPrefs.GetInt("current_level",1);

    }
    public static void setCurrentLevel(int i){
         PlayerPrefs.SetInt("current_level",i);
    }
    


	/// <summary>
	/// This toggles only between game and pause, and does nothing in any other state. Pausing also
	/// shows the pause canvas and calls ADHelper's ShowInterstitial.
	/// </summary>
	public void pause(){
		Debug.Log("pause-----");
		if (gameState == GameStates.pause) {
			Debug.Log("pause-----1");
			
			Time.timeScale = 1;
			gameState = GameStates.game;
			gamePauseCanvas.gameObject.SetActive(false);
		} else if(gameState == GameStates.game) {
			Debug.Log("pause-----2");
			
			Time.timeScale = 0; // time does not move = pause menu
			gameState = GameStates.pause;
			gamePauseCanvas.gameObject.SetActive(true);
            ADHelper.getInstance().ShowInterstitial();
		}
	}
	
}
