// Stand-in for the Unity engine and its UI module, not Unity: a plain scene run by a fixed 0.02 s
// frame loop, with the members that src/ calls and what the example and tests need to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
	}

	public struct Quaternion { public float z, w; }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color white => new Color(1, 1, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
	}

	public static class Mathf { public static float Sin(float f) => (float)Math.Sin(f); }
	public static class Random
	{
		/// <summary>
		/// Seeded with 1, so shakes repeat from run to run, unlike Unity, which seeds its generator
		/// from an arbitrary value at startup.
		/// </summary>
		public static System.Random source = new System.Random(1);
		public static int Range(int min, int max) => source.Next(min, max);
	}
	/// <summary>
	/// deltaTime stays 0.02 in this stub, unlike Unity, where it is the length of the last frame.
	/// </summary>
	public static class Time { public static float time, deltaTime = Engine.step; }
	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
	/// <summary>
	/// Prints a line in this stub instead of vibrating the device as Unity does.
	/// </summary>
	public static class Handheld { public static void Vibrate() => Console.WriteLine("Handheld.Vibrate"); }
	public static class Application
	{
		public static Action[] levels;
		public static void LoadLevel(int index) => Engine.load(levels[index]);
	}

	public enum TouchPhase { Moved, Stationary, Ended }
	public struct Touch { public TouchPhase phase; }

	// The phone, which the example drives: the accelerometer in g, and one finger.
	public static class Input
	{
		/// <summary>
		/// The accelerometer starts at 1 g straight down and changes only when set, unlike Unity,
		/// where it reports the device.
		/// </summary>
		public static Vector3 acceleration = new Vector3(0, 0, -1), mousePosition;
		static Touch[] touches = { };
		static TouchPhase? next;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static void touch(float x, float y) { mousePosition = new Vector3(x, y, 0); next = TouchPhase.Moved; }
		public static void lift() => next = TouchPhase.Ended;
		internal static void frame()
		{
			if (next != null || touchCount > 0)
				touches = next == null && touches[0].phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { phase = next ?? TouchPhase.Stationary } };
			next = null;
		}
	}

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public class Object
	{
		public string name;
		/// <summary>
		/// Only GameObjects can be destroyed here, since a component throws on the cast; Unity
		/// removes just that component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
	}
	public class Sprite : Object { }
	/// <summary>
	/// Any name gives a new Shader in this stub, unlike Unity, which gives null for a shader it
	/// cannot find.
	/// </summary>
	public class Shader : Object { public static Shader Find(string name) => new Shader(); }
	public class Material : Object { public Material(Shader shader) { } }

	public class GameObject : Object
	{
		public List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			foreach (var t in types.Prepend(typeof(Transform)))
				AddComponent(t);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform t) // a RectTransform takes the Transform's place, as in Unity
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			var live = Engine.objects.Where(o => o.activeInHierarchy).ToList();
			activeSelf = value;
			foreach (var o in Engine.objects.ToList())
				if (!Engine.loading && live.Contains(o) != o.activeInHierarchy)
					foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
					{
						Engine.coroutines.RemoveAll(c => c.owner == b);
						b.send(value ? "OnEnable" : "OnDisable");
					}
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = new Quaternion { w = 1 };
		// Turns about z, the only axis that src/ turns about.
		public void Rotate(Vector3 e)
		{
			float s = (float)Math.Sin(e.z * Math.PI / 360), c = (float)Math.Cos(e.z * Math.PI / 360), z = localRotation.z, w = localRotation.w;
			localRotation = new Quaternion { z = w * s + z * c, w = w * c - z * s };
		}
	}

	public class RectTransform : Transform { }

	public class AudioSource : Component
	{
		float level = 1;
		public float volume { get => level; set => level = Math.Clamp(value, 0, 1); }
	}

	public class Camera : Component
	{
		public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		// A fixed mapping: 100 pixels a world unit, about the middle of a 1920x1080 screen.
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - 960) / 100, (p.y - 540) / 100, p.z);
	}

	public class LineRenderer : Component
	{
		public Material material;
		public Vector3[] positions = { };
		/// <summary>
		/// Colours and widths are ignored in this stub; Unity applies them to the drawn line.
		/// </summary>
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
		public void SetVertexCount(int count) => Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal object send(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

		public void StartCoroutine(string method)
		{
			var c = new Coroutine { owner = this, name = method, routine = (IEnumerator)send(method) };
			Engine.coroutines.Add(c);
			c.next();
		}

		public void StopCoroutine(string method) => Engine.coroutines.RemoveAll(c => c.owner == this && c.name == method);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float at;
		internal void next()
		{
			if (routine.MoveNext())
				at = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
			else
				Engine.coroutines.Remove(this);
		}
	}

	// The host's loop: loads a level, then runs frames of Unity's fixed step.
	public static class Engine
	{
		public const float step = 0.02f;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static bool loading;
		static long frames;
		// The scene's fields are set before its behaviours are enabled, as the inspector's are.
		internal static void load(Action build)
		{
			objects.Clear();
			coroutines.Clear();
			loading = true;
			build();
			loading = false;
			each(b => b.send("OnEnable"));
		}

		static void each(Action<MonoBehaviour> action)
		{
			foreach (var o in objects.ToArray())
				if (objects.Contains(o) && o.activeInHierarchy)
					foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
						action(b);
		}

		public static void frame()
		{
			Time.time = ++frames * step;
			Input.frame();
			each(b => { if (!b.started) { b.started = true; b.send("Start"); } });
			each(b => b.send("FixedUpdate"));
			each(b => b.send("Update"));
			LeanTween.update();
			iTween.update();
			foreach (var c in coroutines.ToArray())
				if (coroutines.Contains(c) && Time.time >= c.at - 0.0001f)
					c.next();
			objects.RemoveAll(dies);
			coroutines.RemoveAll(c => !objects.Contains(c.owner.gameObject));
			doomed.Clear();
		}

		static bool dies(GameObject o) => o != null && (doomed.Contains(o) || dies(o.transform.parent?.gameObject));

		public static void run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / step); n > 0; n--)
				frame();
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
	}

	public class Text : MonoBehaviour { public string text; }
}
