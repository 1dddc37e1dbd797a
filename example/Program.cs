// The start: a console host that does the Unity engine's part on the stand-in in stubs/.
// It builds the scenes in code, loads the first one (argument, default "boot") and plays the input lines read from stdin.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The static constructor registers every scene builder before Main runs, so Start can build any of
/// them by name; an unknown name throws KeyNotFoundException from Engine.Start.
/// </summary>
public static class Program {

	/// <summary>
	/// Reading stops at end of input or once Application.Quit has cleared Engine.running, so lines
	/// after an Exit are left unread.
	/// </summary>
	public static void Main(string[] args) {
		Start(args.Length > 0 ? args[0] : "boot");
		string line;
		while (Engine.running && (line = Console.ReadLine()) != null) Play(line);
	}

	// the scenes, under the names that the scripts load
	static Program() {
		Engine.Register("boot", () => {
			GameObject music = new GameObject("Music");
			music.AddComponent<AudioSource>();
			music.AddComponent<mobile_soundOptions>();
		});
		Engine.Register("mobile-menu", () => {
			mobile_menuScript menu = new GameObject("Menu").AddComponent<mobile_menuScript>();
			Button("Start", menu.startGame);
			Button("Exit", menu.exitGame);
			Stars();
		});
		Engine.Register("menu", () => new GameObject("Menu").AddComponent<menuScript>());
		Engine.Register("mobile-game", () => Game(true));
		Engine.Register("game", () => Game(false));
	}

	public static void Start(string scene) => Engine.Start(scene);

	// mouse X Y, click, key K, press NAME: then one frame; wait N: N frames; show
	public static void Play(string line) {
		// RemoveEmptyEntries lets words be separated by several spaces; a blank line gives no
		// words, FirstOrDefault returns null, and the usage text is printed without running a
		// frame.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (word.FirstOrDefault()) {
		case "mouse":
			Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
			break;
		case "click":
			// Down and up land in the same frame, and Frame clears both at its end, so one click
			// is seen by exactly the one frame run below.
			Input.mouseDown = Input.mouseUp = true;
			break;
		case "key":
			// The word must name a KeyCode member exactly (A, M, P, S or T); any other word throws
			// ArgumentException.
			Input.keysUp.Add(Enum.Parse<KeyCode>(word[1]));
			break;
		case "press":
			// Find sees only objects active in the hierarchy, so a button under a canvas that is
			// still hidden reports no button, yet a frame still runs.
			Button button = GameObject.Find(word[1])?.GetComponent<Button>();
			if (button is null) Console.WriteLine("no button " + word[1]);
			else button.onClick.Invoke();
			break;
		case "show":
			Show();
			return;
		case "wait":
			break;
		default:
			Console.WriteLine("input: mouse X Y, click, key K, press NAME, wait N, show");
			return;
		}
		// Example: wait 3 runs Frame three times and wait 0 runs none; every other accepted
		// command runs one, and the loop stops early if a frame quits.
		for (int n = word[0] == "wait" ? int.Parse(word[1]) : 1; n > 0 && Engine.running; n--) Engine.Frame();
	}

	static void Show() {
		foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy)) {
			Renderer look = g.GetComponent<Renderer>();
			AudioSource audio = g.GetComponent<AudioSource>();
			Console.WriteLine(g.name + " " + g.transform.position + (look is null ? "" : " " + look.material.name + " " + look.material.mainTextureOffset)
				+ (audio is null ? "" : " volume " + audio.volume));
		}
		GUI.labels.ForEach(Console.WriteLine);
	}

	static GameObject Box(string name, string tag, float x, float y, float width, float height) {
		GameObject box = new GameObject(name) { tag = tag };
		box.transform.position = new Vector3(x, y, 0);
		box.transform.localScale = new Vector3(width, height, 1);
		box.AddComponent<BoxCollider>();
		return box;
	}

	// prefabs stay out of the scene
	static GameObject Prefab(GameObject prefab, bool kinematic) {
		// Once out of Engine.objects, a prefab gets no frames or collisions, and only its
		// Instantiate copies join the scene. A kinematic Rigidbody moves by its velocity but is
		// never bounced.
		Engine.objects.Remove(prefab);
		if (kinematic) prefab.AddComponent<Rigidbody>().isKinematic = true;
		return prefab;
	}

	static Button Button(string name, Action click, Component parent = null) {
		Button button = new GameObject(name).AddComponent<Button>();
		button.transform.parent = parent?.transform;
		button.onClick.AddListener(click);
		return button;
	}

	static Canvas Canvas(string name) {
		Canvas canvas = new GameObject(name).AddComponent<Canvas>();
		canvas.gameObject.SetActive(false);
		return canvas;
	}

	static GameObject Child(string name, GameObject parent, float x, float y) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(x, y, 0);
		return child;
	}

	static void Stars() {
		GameObject stars = new GameObject("Stars");
		stars.AddComponent<Renderer>();
		stars.AddComponent<moveStars>();
	}

	static void Game(bool mobile) {
		// On the 1024 by 768 screen, size 18 makes the view 36 units high and 48 wide, so screen x
		// 0 to 1024 maps to world x -24 to 24.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 18;
		Stars();
		new GameObject("Score").AddComponent<ScoreScript>();
		Box("LeftWall", "Wall", 0, 0, 1, 40).AddComponent<LeftWall>();
		Box("RightWall", "Wall", 0, 0, 1, 40).AddComponent<RightWall>();
		Box("TopWall", "Wall", 0, 18, 50, 1);
		Box("Floor", "BallLost", 0, -17, 50, 1);

		GameObject player = Box("Player", "Player", 0, -14, 4, 1);
		player.AddComponent<AudioSource>();
		// dynamic lets both controller types take the same field assignments below; a field
		// missing from either shows up only at run time, as a RuntimeBinderException.
		dynamic paddle = mobile ? player.AddComponent<mobile_playerController>() : player.AddComponent<playerController>();
		paddle.leftShootPos = Child("LeftShootPos", player, -1.5f, 0.8f);
		paddle.rightShootPos = Child("RightShootPos", player, 1.5f, 0.8f);
		paddle.bullet = Prefab(Box("Bullet", "Bullet", 0, 0, 0.2f, 0.5f), true);

		GameObject powerup = Prefab(Box("Powerup", "Powerup", 0, 0, 1, 0.5f), true);
		powerup.AddComponent<Renderer>();
		powerup.AddComponent<powerupController>();
		GameObject brick = Prefab(Box("Brick", "Untagged", 0, 0, 1, 0.9f), false);
		brick.AddComponent<Renderer>();
		brick.AddComponent<blockScript>().powerup = powerup;
		GameObject ball = Prefab(Box("Ball", "Ball", 0, 0, 0.5f, 0.5f), false);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<ballController>();

		gameManager manager = new GameObject("GameManager").AddComponent<gameManager>();
		manager.ball = ball;
		manager.brick = brick;
		manager.gameTip = Button("GameTip", null);
		manager.gameOverPanel = Canvas("GameOver");
		// This button, like Next and Retry, is parented to a canvas that starts hidden, so it can
		// be found and pressed only while that canvas is active.
		Button("Menu", manager.goToMainMenu, manager.gameOverPanel);
		manager.levelCompeleteCanvas = Canvas("LevelComplete");
		Button("Next", manager.nextLevel, manager.levelCompeleteCanvas);
		Button("Retry", manager.retry, manager.levelCompeleteCanvas);
		manager.gamePauseCanvas = Canvas("PauseCanvas");
		Button("Pause", manager.pause);
	}
}
