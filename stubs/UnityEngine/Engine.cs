// Stand-in for the Unity engine (not Unity): the scenes, the frame loop and plain box physics that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	public static List<GameObject> objects = new List<GameObject>();
	public static bool running;
	internal static List<GameObject> doomed = new List<GameObject>();
	internal static string nextScene;
	static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();

	public static void Register(string scene, Action build) => scenes[scene] = build;

	// the host's start: a fresh run in the given scene
	public static void Start(string scene) {
		objects.Clear();
		doomed.Clear();
		nextScene = null;
		Time.timeScale = 1;
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		running = true;
		scenes[scene]();
	}

	internal static List<GameObject> Live() => objects.FindAll(g => g.activeInHierarchy);

	static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

	public static void Frame() {
		foreach (MonoBehaviour b in Behaviours().FindAll(b => !b.started)) {
			b.started = true;
			Call(b, "Start");
		}
		foreach (MonoBehaviour b in Behaviours().FindAll(b => b.started)) Call(b, "Update");
		// Here physics steps once per frame, after Update, while Unity steps it on a fixed
		// timestep before Update.
		Physics();
		GUI.labels.Clear();
		foreach (MonoBehaviour b in Behaviours().FindAll(b => b.started)) Call(b, "OnGUI");
		doomed.ForEach(Remove);
		doomed.Clear();
		if (nextScene != null) {
			objects.FindAll(g => !g.kept).ForEach(Remove);
			scenes[nextScene]();
			nextScene = null;
		}
		Input.mouseDown = Input.mouseUp = false;
		Input.keysUp.Clear();
	}

	static void Remove(GameObject g) {
		objects.Remove(g);
		g.destroyed = true;
		g.components.ForEach(c => c.destroyed = true);
	}

	// script methods are found by name, private ones too; an exception is logged and the frame goes on
	static void Call(MonoBehaviour b, string method, params object[] args) {
		try {
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine(b.GetType().Name + "." + method + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
		}
	}

	internal static void Send(GameObject g, string method, params object[] args) {
		foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, method, args);
	}

	// bodies move by their velocity; box colliders (size = localScale) that start to touch get OnCollisionEnter
	static void Physics() {
		List<GameObject> boxes = Live().FindAll(g => !(g.GetComponent<BoxCollider>() is null));
		foreach (GameObject g in boxes)
			if (g.GetComponent<Rigidbody>() is Rigidbody r) g.transform.position = g.transform.position + r.velocity * Time.deltaTime;
		var touching = new HashSet<(GameObject, GameObject)>();
		for (int i = 0; i < boxes.Count; i++)
			for (int j = i + 1; j < boxes.Count; j++) {
				GameObject a = boxes[i], b = boxes[j];
				Vector3 d = b.transform.position - a.transform.position, size = (a.transform.localScale + b.transform.localScale) * 0.5f;
				float overlapX = size.x - Math.Abs(d.x), overlapY = size.y - Math.Abs(d.y);
				if (overlapX <= 0 || overlapY <= 0) continue;
				touching.Add((a, b));
				Bounce(a, b, overlapX < overlapY, d);
				Bounce(b, a, overlapX < overlapY, d * -1);
				if (contacts.Contains((a, b))) continue;
				// Here any two overlapping boxes get OnCollisionEnter, even if neither has a
				// Rigidbody; Unity sends collision messages only when at least one has a
				// non-kinematic Rigidbody.
				Send(a, "OnCollisionEnter", new Collision(b));
				Send(b, "OnCollisionEnter", new Collision(a));
			}
		contacts = touching;
	}

	// a moving non-kinematic body bounces off a collider without a body, on the axis of least overlap
	static void Bounce(GameObject a, GameObject b, bool alongX, Vector3 d) {
		Rigidbody r = a.GetComponent<Rigidbody>();
		if (r is null || r.isKinematic || !(b.GetComponent<Rigidbody>() is null)) return;
		if (alongX && r.velocity.x * d.x > 0) r.velocity.x = -r.velocity.x;
		if (!alongX && r.velocity.y * d.y > 0) r.velocity.y = -r.velocity.y;
	}
}

public class Collision {
	public GameObject gameObject;
	public Transform transform;

	public Collision(GameObject other) {
		gameObject = other;
		transform = other.transform;
	}
}

public class Rigidbody : Component {
	public Vector3 velocity;
	public bool isKinematic;
}

public class BoxCollider : Component { }

public static class Application {
	public static void LoadLevel(string name) => Engine.nextScene = name;
	public static void Quit() => Engine.running = false;
}

public static class Time {
	public static float timeScale = 1;
	public static float deltaTime => 0.02f * timeScale;
}
}
