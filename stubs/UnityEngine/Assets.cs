// Stand-in for the Unity engine (not Unity): camera, renderer, audio, GUI, resources and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

// orthographic: Screen.width x Screen.height pixels map onto 2 * orthographicSize world units of height
public class Camera : Component {
	public float orthographicSize = 5;
	/// <summary>
	/// Throws when no live object has the MainCamera tag, unlike Unity, which gives null.
	/// </summary>
	public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

	public Vector3 ScreenToWorldPoint(Vector3 position) {
		float height = 2 * orthographicSize, width = height * Screen.width / Screen.height;
		return new Vector3(transform.position.x + (position.x / Screen.width - 0.5f) * width,
			transform.position.y + (position.y / Screen.height - 0.5f) * height, position.z);
	}
}

public class Material : Object {
	public Vector2 mainTextureOffset;
	public void SetTextureOffset(string propertyName, Vector2 offset) => mainTextureOffset = offset;
}

public class Renderer : Component {
	public Material material = new Material();
}

public class AudioClip : Object { }

public class AudioSource : Component {
	public float volume = 1;
	/// <summary>
	/// Plays nothing here, unlike Unity, which plays the clip once.
	/// </summary>
	public void PlayOneShot(AudioClip clip) { }
}

public class Canvas : Component { }

public class WWW { }

public class GUIStyle {
	public int fontSize;
	public GUIStyle() { }
	public GUIStyle(GUIStyle other) => fontSize = other.fontSize;
}

public class GUISkin {
	public GUIStyle label = new GUIStyle();
}

// the labels drawn in this frame's OnGUI, kept for the host to show
public static class GUI {
	public static Matrix4x4 matrix;
	public static GUISkin skin = new GUISkin();
	public static List<string> labels = new List<string>();
	public static void Label(Rect position, string text) => labels.Add(text);
}

public class TextAsset : Object {
	public string text;
}

// reads the Resources folder copied beside the program: *.txt as TextAsset, *.mat as Material
public static class Resources {
	public static Object Load(string path) {
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
		if (File.Exists(file + ".txt")) return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
		if (File.Exists(file + ".mat")) return new Material { name = Path.GetFileName(path) };
		return null;
	}

	public static T Load<T>(string path) where T : Object => Load(path) as T;
}

// kept in a file in the working directory, so that they outlast a run
public static class PlayerPrefs {
	const string file = "PlayerPrefs.txt";

	static Dictionary<string, int> Read() => File.Exists(file)
		? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]))
		: new Dictionary<string, int>();

	public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int value) ? value : defaultValue;

	public static void SetInt(string key, int value) {
		Dictionary<string, int> prefs = Read();
		prefs[key] = value;
		File.WriteAllLines(file, prefs.Select(kv => kv.Key + "=" + kv.Value));
	}
}
}

namespace UnityEngine.UI {

public class Button : Component {
	public ButtonClickedEvent onClick = new ButtonClickedEvent();

	public class ButtonClickedEvent {
		Action calls;
		public void AddListener(Action call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}
}
