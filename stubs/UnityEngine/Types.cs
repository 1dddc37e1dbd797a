// Stand-in for the Unity engine (not Unity): math types, input, screen and log.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
	public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
	public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Vector2 {
	public float x, y;
	public static Vector2 zero => new Vector2();

	public Vector2(float x, float y) {
		this.x = x;
		this.y = y;
	}

	public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Quaternion {
	/// <summary>
	/// Here identity is all zeros, whereas Unity's identity has w equal to 1.
	/// </summary>
	public static Quaternion identity => new Quaternion();
}

// GUI drawing state only: nothing is drawn
public struct Matrix4x4 {
	public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) => new Matrix4x4();
}

public struct Rect {
	public float x, y, width, height;

	public Rect(float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public bool Contains(Vector3 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
}

public static class Mathf {
	public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	public static float Abs(float f) => Math.Abs(f);
}

public static class Random {
	static System.Random random = new System.Random();
	public static int Range(int min, int max) => random.Next(min, max);
}

public static class Screen {
	public static int width = 1024, height = 768;
}

public enum KeyCode { A, M, P, S, T }

// set by the host for the next frame; button and key events last one frame
public static class Input {
	public static Vector3 mousePosition;
	public static bool mouseDown, mouseUp;
	public static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
	/// <summary>
	/// The button index is ignored here; Unity reports each mouse button separately.
	/// </summary>
	public static bool GetMouseButtonDown(int button) => mouseDown;
	public static bool GetMouseButtonUp(int button) => mouseUp;
	public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
	/// <summary>
	/// GetAxis always gives 0 here, unlike Unity, which reports the named axis's input.
	/// </summary>
	public static float GetAxis(string axisName) => 0;
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
}
}
