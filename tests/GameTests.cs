/*
 * Plays the example's scenes through Program.Start and Program.Play lines, then checks Engine's
 * objects, so every assertion follows whole frames of the game scripts. Engine, Input, Screen,
 * ScoreScript and PlayerPrefs.txt are shared state, which is why parallel runs are off and the
 * constructor deletes the prefs file before each test. Game writes current_level and max_level
 * before starting a scene, then runs one frame so the scene's scripts have started.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static powerupController.PowerType;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes on the stand-in, from a clean PlayerPrefs file.
public class GameTests {

	public GameTests() => File.Delete("PlayerPrefs.txt");

	static void Run(params string[] lines) {
		foreach (string line in lines) Program.Play(line);
	}

	static List<GameObject> Named(string name) => Engine.objects.FindAll(g => g.name == name);
	static Transform Of(string name) => GameObject.Find(name).transform;
	static gameManager Manager => GameObject.Find("GameManager").GetComponent<gameManager>();

	static void Game(string scene = "mobile-game", int level = 1) {
		PlayerPrefs.SetInt("current_level", level);
		PlayerPrefs.SetInt("max_level", level);
		Program.Start(scene);
		Run("wait 1");
	}

	[Fact]
	public void BootKeepsMusicOpensMenuAndMutes() {
		Program.Start("boot");
		Run("wait 1");
		Assert.NotNull(GameObject.Find("Start"));
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		Run("key M");
		Assert.Equal(0, music.volume);
		Run("key M");
		Assert.Equal(1, music.volume);
	}

	[Fact]
	public void MobileMenuStartsGameAndExits() {
		Program.Start("mobile-menu");
		Run("press Start", "wait 1");
		Assert.Equal(62, Named("Brick").Count);
		Program.Start("mobile-menu");
		Run("press Exit");
		Assert.False(Engine.running);
	}

	[Fact]
	public void DesktopMenuPlaysAndExitsByRectangle() {
		Program.Start("menu");
		Run("mouse 500 380", "click", "mouse 500 470", "click");
		Assert.NotNull(GameObject.Find("GameManager"));
		Program.Start("menu");
		// The exit rectangle is hit at 500, 280 on 1024 by 768 and at 1000, 560 on 2048 by 1536,
		// so the menu scales its rectangles with Screen; finally restores the size for later
		// tests.
		Run("mouse 500 280", "click");
		Assert.False(Engine.running);
		(Screen.width, Screen.height) = (2048, 1536);
		try {
			Program.Start("menu");
			Run("mouse 1000 560", "click");
			Assert.False(Engine.running);
		} finally {
			(Screen.width, Screen.height) = (1024, 768);
		}
	}

	[Fact]
	public void LevelIsLaidOutFromItsFile() {
		Game(level: 7);
		string[] rows = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "level7.txt"));
		// Each nonzero digit in column x, row y becomes a brick at x -16.5 + 1.1x and y 11 - y,
		// with BlockType digit - 1: a 1 in the top-left cell gives -16.50 11.00 Red.
		var expected = rows.SelectMany((row, y) => row.Split(',').Select((digit, x) => (digit, x, y)))
			.Where(b => b.digit != "0").Select(b => $"{-16.5 + 1.1 * b.x:F2} {11 - b.y:F2} {(blockScript.BlockType)(b.digit[0] - '1')}");
		var laid = Named("Brick").Select(b => $"{b.transform.position.x:F2} {b.transform.position.y:F2} {b.GetComponent<Renderer>().material.name}");
		Assert.Equal(expected, laid);
	}

	[Fact]
	public void ClickLaunchesBallThatBreaksBricksScoresAndBouncesOffThePaddle() {
		Game();
		Run("click", "wait 100");
		Assert.Equal(61, Named("Brick").Count);
		Assert.Equal(10, ScoreScript.Score);
		// Pointer 540 puts the paddle at (540/1024 - 0.5) * 48 = 1.31, so a ball landing left of
		// its middle gets (ball x - paddle x) * 5 < 0 sideways, and setBallSpeed rescales it to
		// 15.
		Run("mouse 540 0", "wait 70");
		Vector3 velocity = GameObject.FindGameObjectWithTag("Ball").GetComponent<Rigidbody>().velocity;
		Assert.True(velocity.x < 0 && velocity.y > 0);
		Assert.Equal(15, velocity.magnitude, 3);
	}

	[Theory]
	[InlineData(1, 2, 2, "Next")]
	[InlineData(30, 1, 30, "Retry")]
	public void LastBrickCompletesLevelAndSavesProgress(int level, int next, int max, string button) {
		Game(level: level);
		// Ordering by |x| + y puts a low, central brick first; only it is kept, and the rest,
		// queued by Destroy, go at the end of the next frame.
		List<GameObject> bricks = Named("Brick").OrderBy(b => System.Math.Abs(b.transform.position.x) + b.transform.position.y).ToList();
		bricks.Skip(1).ToList().ForEach(Object.Destroy);
		Run("click", "wait 100");
		Assert.Equal(gameManager.GameStates.levelComplete, Manager.gameState);
		Assert.NotNull(GameObject.Find("LevelComplete"));
		Assert.Equal(next, gameManager.getCurrentLevel());
		Assert.Equal(max, gameManager.getMaxLevel());
		Run("press " + button, "wait 1");
		Assert.Equal(next, Manager.level);
	}

	[Fact]
	public void LostBallWaitsForClickAndLastLifeEndsGame() {
		Game();
		// Pointer 1000 moves the paddle far right, and the assertion below expects the ball to
		// have reached the BallLost floor, costing a life.
		Run("click", "mouse 1000 0", "wait 200");
		Assert.Equal(2, ScoreScript.Lives);
		Run("wait 20");
		Assert.Equal(Of("Player").position.y + 0.81f, GameObject.FindGameObjectWithTag("Ball").transform.position.y, 3);
		ScoreScript.Lives = 1;
		// Engine.Call writes script exceptions to Console.Error and carries on, so the empty
		// capture asserts that no script threw on the way to game over.
		TextWriter stderr = System.Console.Error, errors = new StringWriter();
		System.Console.SetError(errors);
		try {
			Run("click", "mouse 24 0", "wait 250");
		} finally {
			System.Console.SetError(stderr);
		}
		Assert.Equal(gameManager.GameStates.gameOver, Manager.gameState);
		Assert.Equal("", errors.ToString());
		Run("press Menu", "wait 1");
		Assert.NotNull(GameObject.Find("Start"));
	}

	[Fact]
	public void PauseStopsTheBallByKeyAndByButton() {
		Game();
		foreach (string pause in new[] { "key P", "press Pause" }) {
			Run("click", "wait 5", pause);
			Transform ball = GameObject.FindGameObjectWithTag("Ball").transform;
			float y = ball.position.y;
			Run("wait 5");
			Assert.Equal(y, ball.position.y);
			// key P pauses without showing PauseCanvas, while the Pause button shows it; repeating
			// the same input resumes, and the ball moves on.
			Assert.Equal(pause == "press Pause", GameObject.Find("PauseCanvas") != null);
			Run(pause, "wait 1");
			Assert.True(ball.position.y > y);
		}
	}

	[Fact]
	public void MobilePaddleFollowsPointerAndFiresLaserForTenSeconds() {
		Game();
		Run("mouse 768 0");
		// Pointer 768 maps to (768/1024 - 0.5) * 48 = 12; pointer 0 would map to -24, yet the
		// mobile paddle stops at -21.
		Assert.Equal(12, Of("Player").position.x, 3);
		Run("mouse 0 0");
		Assert.Equal(-21, Of("Player").position.x, 3);
		mobile_playerController.canShoot();
		Run("wait 30");
		Assert.Equal(new[] { -22.5f, -19.5f }, Named("Bullet").Select(b => b.transform.position.x).OrderBy(x => x));
		Run("wait 500");
		int fired = Named("Bullet").Count;
		Run("wait 50");
		// 500 frames is 10 seconds at 0.02 s each; 38 to 40 bullets fire in that time, and none in
		// the 50 frames after.
		Assert.InRange(fired, 38, 40);
		Assert.Equal(fired, Named("Bullet").Count);
	}

	[Fact]
	public void StickyPaddleHoldsTheBallUntilAClick() {
		Game();
		Run("click");
		mobile_playerController.isSticky();
		Run("wait 180");
		Transform ball = GameObject.FindGameObjectWithTag("Ball").transform;
		Assert.Equal(-13.19f, ball.position.y, 3);
		Run("click", "wait 5");
		Assert.True(ball.position.y > -13);
	}

	[Fact]
	public void DesktopPaddleFollowsMouseFiresOnClickAndStopsAtWall() {
		Game("game");
		Run("mouse 768 0");
		Assert.Equal(12, Of("Player").position.x, 3);
		Run("mouse 0 0", "mouse -500 0");
		Assert.Equal(-24, Of("Player").position.x, 3);
		Run("click", "key S", "click");
		Assert.Equal(2, Named("Bullet").Count);
		// PlayerPrefs rereads its file on every GetInt, so mode 0 takes effect at once and the
		// paddle no longer follows the mouse.
		PlayerPrefs.SetInt("mode", 0);
		Run("mouse 768 0");
		Assert.Equal(-24, Of("Player").position.x, 3);
	}

	[Fact]
	public void BrokenBrickDropsPowerupThatFallsSpinsAndIsCaughtOrLost() {
		Game();
		mobile_playerController paddle = Of("Player").GetComponent<mobile_playerController>();
		foreach (GameObject brick in Named("Brick"))
			if (Named("Powerup").Count == 0) {
				Object.Instantiate(paddle.bullet, brick.transform.position, Quaternion.identity);
				Run("wait 1");
			}
		Transform dropped = Named("Powerup").Single().transform;
		float y = dropped.position.y;
		Run("wait 1");
		powerupController power = dropped.GetComponent<powerupController>();
		var materials = new Dictionary<powerupController.PowerType, string> { [laser] = "Laser", [life] = "Player", [three] = "Three" };
		Assert.Equal(materials[power.powerType], dropped.GetComponent<Renderer>().material.name);
		Assert.True(dropped.position.y < y && dropped.eulerAngles.y > 0);
		Object.Destroy(dropped.gameObject);
		int lives = ScoreScript.Lives;
		GameObject prefab = Named("Brick")[0].GetComponent<blockScript>().powerup;
		// Each powerup falls from y -12; at x 0 it meets the paddle, which sits at the centred
		// pointer, at x 15 it misses, and either way it is destroyed within 100 frames.
		foreach ((int x, powerupController.PowerType type) in new[] { (0, laser), (0, life), (0, three), (15, life) }) {
			GameObject falling = Object.Instantiate(prefab, new Vector3(x, -12, 0), Quaternion.identity);
			Run("wait 1");
			falling.GetComponent<powerupController>().powerType = type;
			Run("wait 100");
			Assert.True(falling == null);
		}
		Assert.Equal(mobile_playerController.Powerups.laser, mobile_playerController.powerup);
		Assert.Equal(lives + 1, ScoreScript.Lives);
		Assert.Equal(3, Named("Ball").Count);
	}

	[Fact]
	public void DebugKeysInPlay() {
		Game();
		Run("click", "key T");
		Assert.Equal(3, Named("Ball").Count);
		Run("key S");
		Assert.Equal(playerController.Powerups.laser, playerController.powerup);
		Run("key A");
		Assert.Equal(playerController.Powerups.none, playerController.powerup);
	}

	[Fact]
	public void WallsStandAtTheScreenEdges() {
		Game();
		Assert.Equal(-24, Of("LeftWall").position.x, 3);
		Assert.Equal(24, Of("RightWall").position.x, 3);
	}

	[Fact]
	public void StarsScroll() {
		Program.Start("mobile-menu");
		Run("wait 10");
		Assert.True(GameObject.Find("Stars").GetComponent<Renderer>().material.mainTextureOffset.y < 0);
	}
}
