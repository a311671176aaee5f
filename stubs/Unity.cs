// Stand-in for the Unity engine: the members that the scripts call, and Engine, the loop for a host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;
	internal bool alive = true;
	public static bool operator ==(Object a, Object b) => a is null || !a.alive ? b is null || !b.alive : ReferenceEquals(a, b);
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => o != null;
	public static void DontDestroyOnLoad(GameObject o) => o.kept = true;

	/// <summary>
	/// Takes effect at once and calls no OnDestroy, unlike Unity, which destroys at the end of the
	/// frame. A destroyed component also stays in its GameObject's list.
	/// </summary>
	public static void Destroy(Object o)
	{
		if (!o) return;
		o.alive = false;
		if (o is GameObject g)
		{
			Engine.objects.Remove(g);
			g.transform.parent?.children.Remove(g.transform);
			foreach (var c in g.components) c.alive = false;
			foreach (var t in g.transform.children.ToArray()) Destroy(t.gameObject);
		}
	}

	// References into the original's hierarchy point at their copies.
	public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
	{
		Dictionary<Object, Object> map = new();
		var g = Clone(original, null, map);
		g.transform.position = position;
		g.transform.rotation = rotation;
		foreach (var k in map.Values)
			for (var t = k.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(Engine.All | BindingFlags.DeclaredOnly))
					if (f.GetValue(k) is Object v && map.TryGetValue(v, out var copy)) f.SetValue(k, copy);
		foreach (var b in map.Values.OfType<MonoBehaviour>())
			if (b.gameObject.activeInHierarchy) Engine.Awake(b);
		return g;
	}

	static GameObject Clone(GameObject o, Transform parent, Dictionary<Object, Object> map)
	{
		var g = new GameObject(o.name) { tag = o.tag };
		g.SetActive(o.activeSelf);
		g.transform.SetParent(parent);
		g.transform.localPosition = o.transform.localPosition;
		g.transform.localAngle = o.transform.localAngle;
		g.transform.localScale = o.transform.localScale;
		map[o] = g;
		map[o.transform] = g.transform;
		foreach (var c in o.components.Skip(1))
		{
			var k = (Component)c.MemberwiseClone();
			k.gameObject = g;
			if (k is MonoBehaviour b) b.awake = b.started = false;
			g.components.Add(k);
			map[c] = k;
		}
		foreach (var t in o.transform.children) Clone(t.gameObject, g.transform, map);
		return g;
	}
}

public class GameObject : Object
{
	public string tag = "Untagged";
	public Transform transform;
	internal bool kept;
	internal List<Component> components = new();
	public bool activeSelf { get; private set; } = true;
	public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}
	/// <summary>
	/// Only sets the flag. Unlike Unity, no OnEnable or OnDisable runs, and a newly active object
	/// waits for the next Engine step to wake.
	/// </summary>
	public void SetActive(bool value) => activeSelf = value;
	public T GetComponent<T>() where T : class => components.Find(c => c is T) as T;
	public T AddComponent<T>() where T : Component, new()
	{
		var c = new T { gameObject = this };
		components.Add(c);
		if (c is MonoBehaviour b && activeInHierarchy) Engine.Awake(b);
		return c;
	}
	public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
	internal bool awake, started;
	public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class Transform : Component
{
	public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
	public float localAngle;
	public Transform parent { get; private set; }
	internal List<Transform> children = new();
	public Vector3 position
	{
		get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
		set => localPosition = parent is null ? value : new Quaternion { angle = -parent.rotation.angle } * (value - parent.position);
	}
	public Quaternion rotation
	{
		get => new Quaternion { angle = localAngle + (parent is null ? 0 : parent.rotation.angle) };
		set => localAngle = value.angle - (parent is null ? 0 : parent.rotation.angle);
	}
	public Vector3 up => rotation * Vector3.up;
	public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
	/// <summary>
	/// Keeps the local position, so the world position moves with the new parent. Unity's
	/// SetParent(Transform) keeps the world position instead.
	/// </summary>
	public void SetParent(Transform p)
	{
		parent?.children.Remove(this);
		(parent = p)?.children.Add(this);
	}
}

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 left => new Vector3(-1, 0, 0);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
	public static Vector3 operator -(Vector3 a) => a * -1;
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	// Plain: a straight line, not Unity's arc.
	public static Vector3 Slerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

// Rotation about z in degrees: all that this 2D game uses.
public struct Quaternion
{
	public float angle;
	public static Quaternion identity => default;
	public static Quaternion Euler(Vector3 euler) => new Quaternion { angle = euler.z };
	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		double r = q.angle * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
		return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
	}
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public static class Mathf
{
	public const float Rad2Deg = (float)(180 / Math.PI);
	public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	public static float Min(float a, float b) => Math.Min(a, b);
}

public static class Random
{
	static System.Random random = new();
	public static int Range(int min, int max) => random.Next(min, max);
}

/// <summary>
/// A fixed 0.02 s per step, whereas in Unity deltaTime varies from frame to frame.
/// </summary>
public static class Time { public const float deltaTime = 0.02f; }

public class WaitForSeconds
{
	public float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public enum KeyCode { Space }

public class Camera : Component
{
	/// <summary>
	/// Returns the first active Camera, where Unity picks the camera tagged MainCamera.
	/// </summary>
	public static Camera main => Engine.Active<Camera>().FirstOrDefault();
}

/// <summary>
/// Has no gravity or drag, only velocity times deltaTime added each step. In Unity a body with
/// default settings falls under gravity.
/// </summary>
public class Rigidbody2D : Component { public Vector2 velocity; }
public class SpriteRenderer : Component { public Color color = new Color(1, 1, 1); }
public class Collider2D : Component { public bool isTrigger; }
public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
public class Collision2D { public GameObject gameObject; }
public struct RaycastHit { public Vector3 point; }
public struct RaycastHit2D { public Collider2D collider; }

public static class Physics
{
	// The scenes hold no 3D colliders, so a ray finds nothing.
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { hit = default; return false; }
}

public static class Physics2D
{
	public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
	{
		var hit = new RaycastHit2D();
		float length = ((Vector3)direction).magnitude, best = float.MaxValue, dx = direction.x / length, dy = direction.y / length;
		foreach (var c in Engine.Active<CircleCollider2D>())
		{
			Vector3 p = c.transform.position;
			float mx = origin.x - p.x, my = origin.y - p.y, b = mx * dx + my * dy, q = mx * mx + my * my - c.radius * c.radius;
			if (b * b < q || q > 0 && b > 0) continue;
			float t = Math.Max(0, -b - (float)Math.Sqrt(b * b - q));
			if (t < best) { best = t; hit.collider = c; }
		}
		return hit;
	}
}

/// <summary>
/// Kept in memory for this process only, while Unity saves PlayerPrefs between runs.
/// </summary>
public static class PlayerPrefs
{
	static Dictionary<string, string> values = new();
	public static void SetString(string key, string value) => values[key] = value;
	public static string GetString(string key) => values.TryGetValue(key, out var v) ? v : "";
}

public static class Application
{
	public static int targetFrameRate;
	/// <summary>
	/// Loads at once, inside the caller's frame, whereas Unity finishes a LoadLevel on the next
	/// frame.
	/// </summary>
	public static void LoadLevel(int index) => Engine.Load(index);
	// No browser here: the address is printed.
	public static void OpenURL(string url) => Console.WriteLine("Open " + url);
}

public static class Engine
{
	public static List<Action> scenes = new();
	public static List<GameObject> objects = new();
	static List<(MonoBehaviour b, IEnumerator e, int at)> routines = new();
	static HashSet<(Collider2D, Collider2D)> touching = new();
	static int frame;
	internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static T[] Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

	public static void Load(int index)
	{
		foreach (var g in objects.ToArray())
			if (g.transform.parent is null && !g.kept) Object.Destroy(g);
		scenes[index]();
	}

	/// <summary>
	/// Coroutines resume before Update here. In Unity, a coroutine that yields null resumes after
	/// Update.
	/// </summary>
	public static void Step()
	{
		frame++;
		Each(null);
		Each("FixedUpdate");
		foreach (var rb in Active<Rigidbody2D>()) rb.transform.position += (Vector3)rb.velocity * Time.deltaTime;
		Collide();
		var due = routines;
		routines = new();
		foreach (var r in due)
			if (r.b && r.at > frame) routines.Add(r);
			else if (r.b) Resume(r.b, r.e);
		Each("Update");
	}

	static void Each(string message)
	{
		foreach (var b in Active<MonoBehaviour>())
		{
			if (!b || !b.gameObject.activeInHierarchy) continue;
			if (!b.started) { b.started = true; Awake(b); Call(b, "Start"); }
			if (message != null && b) Call(b, message);
		}
	}

	internal static void Awake(MonoBehaviour b)
	{
		if (!b.awake) { b.awake = true; Call(b, "Awake"); }
	}

	static void Call(MonoBehaviour b, string name, object arg = null)
	{
		var m = b.GetType().GetMethod(name, All);
		m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
	}

	static void Send(GameObject g, bool trigger, Collider2D other)
	{
		foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
			if (b) Call(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
	}

	internal static void Resume(MonoBehaviour b, IEnumerator e)
	{
		if (e.MoveNext()) routines.Add((b, e, frame + (e.Current is WaitForSeconds w ? (int)Math.Ceiling(w.seconds / Time.deltaTime - 0.001) : 1)));
	}

	/// <summary>
	/// Sends only enter messages and never pushes overlapping bodies apart. Unity also sends Stay
	/// and Exit messages and separates solid colliders.
	/// </summary>
	static void Collide()
	{
		var cs = Active<CircleCollider2D>();
		HashSet<(Collider2D, Collider2D)> now = new();
		for (int i = 0; i < cs.Length; i++)
			for (int j = i + 1; j < cs.Length; j++)
			{
				CircleCollider2D a = cs[i], b = cs[j];
				if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null
					|| Vector3.Distance((Vector2)a.transform.position, (Vector2)b.transform.position) >= a.radius + b.radius
					|| !now.Add((a, b)) || touching.Contains((a, b))) continue;
				bool trigger = a.isTrigger || b.isTrigger;
				Send(a.gameObject, trigger, b);
				Send(b.gameObject, trigger, a);
			}
		touching = now;
	}
}
