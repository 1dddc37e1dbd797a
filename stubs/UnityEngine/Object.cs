// Stand-in for the Unity engine (not Unity): objects, components and the scene they live in.
using System.Collections.Generic;

namespace UnityEngine {

public class Object {
	public string name;
	internal bool destroyed;

	// a destroyed object equals null, as in Unity
	public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null ? b.destroyed : b is null && a.destroyed);
	public static bool operator !=(Object a, Object b) => !(a == b);
	public override bool Equals(object o) => base.Equals(o);
	public override int GetHashCode() => base.GetHashCode();

	static GameObject Of(Object o) => o as GameObject ?? ((Component)o).gameObject;
	public static void Destroy(Object o) => Engine.doomed.Add(Of(o));
	public static void DontDestroyOnLoad(Object o) => Of(o).kept = true;

	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
		// Only this object is copied, not its children, and the rotation argument is ignored,
		// whereas Unity copies the whole hierarchy and applies the rotation.
		GameObject source = Of(original), copy = (GameObject)source.MemberwiseClone();
		copy.components = new List<Component>();
		foreach (Component c in source.components) {
			Component k = (Component)c.MemberwiseClone();
			k.gameObject = copy;
			copy.components.Add(k);
		}
		copy.transform = copy.GetComponent<Transform>();
		copy.transform.parent = null;
		copy.transform.position = position;
		Engine.objects.Add(copy);
		return (T)(object)copy.components.Find(k => k.GetType() == original.GetType()) ?? copy as T;
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public Transform transform;
	internal List<Component> components = new List<Component>();
	internal bool activeSelf = true, kept;

	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) => activeSelf = value;

	public T AddComponent<T>() where T : Component, new() {
		T c = new T();
		c.gameObject = this;
		components.Add(c);
		return c;
	}

	public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

	public T GetComponentInParent<T>() {
		for (Transform t = transform; !(t is null); t = t.parent)
			if (t.gameObject.GetComponent<T>() is T c) return c;
		return default;
	}

	public static GameObject Find(string name) => Engine.Live().Find(g => g.name == name);
	public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().Find(g => g.tag == tag);
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public T GetComponent<T>() => gameObject.GetComponent<T>();

	public void SendMessageUpwards(string methodName) {
		for (Transform t = transform; !(t is null); t = t.parent) Engine.Send(t.gameObject, methodName);
	}
}

public class MonoBehaviour : Component {
	internal bool started;
}

public enum Space { World, Self }

public class Transform : Component {
	public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);
	public Transform parent;

	public Vector3 position {
		// Here world position ignores the parent's rotation and scale, which Unity applies to
		// localPosition.
		get => parent is null ? localPosition : parent.position + localPosition;
		set => localPosition = parent is null ? value : value - parent.position;
	}

	/// <summary>
	/// Here Rotate adds Euler angles and ignores relativeTo, unlike Unity.
	/// </summary>
	public void Rotate(Vector3 eulers, Space relativeTo) => eulerAngles = eulerAngles + eulers;
}
}
