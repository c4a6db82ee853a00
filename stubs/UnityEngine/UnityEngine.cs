// Stand-in for the Unity engine, which cannot run here: only the members the game's scripts call,
// and the plain level and frame loop a host needs to run them. No gravity, no solid collisions, no
// rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum KeyCode { Escape }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
			new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
	}

	public static class Mathf {
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
		public static float Sin(float f) => MathF.Sin(f);
	}

	public static class Time {
		public static float time { get; internal set; }
	}

	public static class Input {
		internal static readonly Dictionary<string, float> axes = new();
		internal static readonly HashSet<KeyCode> pressed = new();
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		/// <summary>Host: holds an axis, such as "Horizontal", at a value from -1 to 1.</summary>
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		/// <summary>Host: presses a key for the next fixed step.</summary>
		public static void PressKey(KeyCode key) => pressed.Add(key);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random {
		private static readonly System.Random generator = new();
		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}

	public static class Application {
		/// <summary>Host: set once the game asked to quit.</summary>
		public static bool quit { get; internal set; }
		public static void Quit() => quit = true;
	}

	public class GameObject {
		internal static readonly List<GameObject> level = new();
		internal readonly List<Component> components = new();
		public string name;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;

		/// <summary>Creates an object in the loaded level.</summary>
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			level.Add(this);
		}

		public static GameObject Find(string name) => level.Find(o => o.activeSelf && o.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			level.Where(o => o.activeSelf && o.tag == tag).ToArray();

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 position;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class Light : Behaviour {
		public float intensity = 1;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour { }

	/// <summary>An axis-aligned box centred on the object's x and y.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	/// <summary>Orthographic, onto an 800 x 600 screen that shows 10 world units from bottom to top.</summary>
	public class Camera : Behaviour {
		public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(
			400 + 60 * (position.x - transform.position.x),
			300 + 60 * (position.y - transform.position.y),
			position.z - transform.position.z);
	}

	/// <summary>Host: the loaded level's frame loop, in fixed steps of 0.02 s.</summary>
	public static class Level {
		private const float step = 0.02f;
		private static int steps;
		private static bool started;
		private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

		/// <summary>Unloads every object and resets the clock, the input and the quit flag.</summary>
		public static void Clear() {
			GameObject.level.Clear();
			touching.Clear();
			Input.axes.Clear();
			Input.pressed.Clear();
			Time.time = steps = 0;
			started = Application.quit = false;
		}

		/// <summary>Plays the level for the given seconds of game time; the first call wakes and starts its scripts.</summary>
		public static void Run(float seconds) {
			if (!started) {
				started = true;
				SendAll("Awake");
				SendAll("Start");
			}
			for (int n = (int)MathF.Round(seconds / step); n > 0; n--) {
				Step();
			}
		}

		private static void Step() {
			Time.time = ++steps * step;
			SendAll("FixedUpdate");
			foreach (Rigidbody2D body in Active<Rigidbody2D>()) {
				body.transform.position += new Vector3(body.velocity.x * step, body.velocity.y * step, 0);
			}
			List<BoxCollider2D> colliders = Active<BoxCollider2D>().Where(c => c.enabled).ToList();
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					BoxCollider2D a = colliders[i], b = colliders[j];
					if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
						&& Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x
						&& Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y) {
						now.Add((a, b));
					}
				}
			}
			foreach (var (a, b) in now) {
				string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Send(a.gameObject, message, b);
				Send(b.gameObject, message, a);
			}
			foreach (var (a, b) in touching.Where(pair => !now.Contains(pair))) {
				Send(a.gameObject, "OnTriggerExit2D", b);
				Send(b.gameObject, "OnTriggerExit2D", a);
			}
			touching = now;
			SendAll("Update");
			Input.pressed.Clear();
		}

		private static IEnumerable<T> Active<T>() =>
			GameObject.level.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

		private static void SendAll(string message) {
			foreach (GameObject obj in GameObject.level.ToList()) {
				Send(obj, message);
			}
		}

		// Calls the method of that name, private ones included, on the enabled scripts of an active object.
		private static void Send(GameObject obj, string message, params object[] args) {
			foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().ToList()) {
				if (obj.activeSelf && script.enabled) {
					script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						?.Invoke(script, args);
				}
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
	}

	public class Slider : Behaviour {
		public float value;
	}
}
