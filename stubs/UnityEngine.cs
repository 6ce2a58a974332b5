// Stand-in for the Unity 4 engine, with only what the scripts and the example call: it steps a
// level's frames as Unity does but renders nothing; sound, URLs and quitting print a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new(), doomed = new();
		public static List<string> texts = new();
		public static string requested, click;
		public static bool quit;
		static List<(MonoBehaviour owner, IEnumerator body, float at)> routines = new();

		public static void Load(string name) {
			foreach (var o in objects) o.destroyed = true;
			objects.Clear(); routines.Clear(); texts.Clear();
			requested = null;
			Application.loadedLevelName = name;
		}

		public static void Frame() {
			var fresh = objects.Where(o => !o.started).ToList();
			// Awake runs at the first frame after an object joins the level, not on creation or
			// AddComponent as in Unity.
			foreach (var o in fresh) o.SendMessage("Awake");
			foreach (var o in fresh) { o.started = true; o.SendMessage("Start"); }
			Send("FixedUpdate");
			Step();
			Send("Update");
			foreach (var r in routines.ToArray()) {
				if (!r.owner) routines.Remove(r);
				else if (r.at <= Time.time) { routines.Remove(r); Run(r.owner, r.body); }
			}
			texts.Clear();
			Send("OnGUI");
			foreach (var o in doomed) { o.destroyed = true; objects.Remove(o); }
			doomed.Clear();
			Time.time += Time.deltaTime;
		}

		static void Send(string method) {
			foreach (var o in objects.ToArray()) o.SendMessage(method);
		}

		// Runs to the next yield; after WaitForSeconds(s) it resumes s seconds of game time later.
		internal static void Run(MonoBehaviour owner, IEnumerator body) {
			if (!body.MoveNext()) return;
			var wait = body.Current as WaitForSeconds;
			routines.Add((owner, body, Time.time + (wait == null ? Time.deltaTime : wait.seconds)));
		}

		// Rigidbodies move by their velocity, slowed by drag; colliders that overlap get OnCollisionEnter.
		static void Step() {
			foreach (var b in All<Rigidbody>()) {
				b.transform.position = b.transform.position + b.velocity * Time.deltaTime;
				b.velocity = b.velocity * Mathf.Clamp(1 - b.drag * Time.deltaTime, 0, 1);
			}
			var colliders = All<Collider>().ToList();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!a.bounds.Intersects(b.bounds)) continue;
					// OnCollisionEnter is sent on every frame the boxes overlap, with or without
					// rigidbodies, whereas Unity sends it once when contact begins.
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
				}
			}
		}

		internal static IEnumerable<T> All<T>() where T : Component => objects.Select(o => o.GetComponent<T>()).Where(c => c != null);

		internal static string Draw(string text) {
			texts.Add(Regex.Replace(text, "<[^>]*>", ""));
			return texts.Last();
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !(o is Component c ? c.gameObject : o).destroyed;
		/// <summary>
		/// Only a GameObject can be destroyed here, because a component fails the cast; Unity would
		/// remove just that component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var from = (GameObject)original;
			var copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
			// Components are copied field by field, so fields that reference the original object
			// or its components still point there, where Unity points them at the copy.
			copy.transform = new Transform { position = position, rotation = rotation, localScale = from.transform.localScale };
			foreach (var c in from.components) {
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform = new Transform();
		internal List<Component> components = new();
		internal bool started;

		// A prefab is not put into the level.
		public GameObject(string name, bool prefab = false) {
			this.name = name;
			if (!prefab) Engine.objects.Add(this);
		}

		public Collider collider => GetComponent<Collider>();
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		/// <summary>
		/// A tag that no object carries gives null here whether or not it is defined; Unity throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (var c in components.ToArray()) c.Call(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal object Call(string method, object value) {
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Call(methodName, null));
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>
	/// The attribute is ignored, so AddComponent adds no required component, unlike Unity.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class Transform {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public struct Vector2 { }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}

		/// <summary>
		/// A zero vector gives NaN components here; Unity returns the zero vector.
		/// </summary>
		public Vector3 normalized => this * (1 / (float)Math.Sqrt(x * x + y * y + z * z));
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>
		/// The result is not normalized, unlike Unity's Quaternion.Lerp.
		/// </summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp(t, 0, 1);
			return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			var v = axis.normalized * (float)Math.Sin(angle * Math.PI / 360);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(angle * Math.PI / 360));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
	}

	public static class Mathf { public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value)); }

	public static class Random {
		static System.Random random = new System.Random();
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range(int min, int max) => random.Next(min, max);

		public static Vector3 insideUnitSphere => new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)).normalized * Range(0f, 1f);
	}

	/// <summary>
	/// Every frame lasts a fixed 0.02 s of game time, unlike Unity's measured deltaTime.
	/// </summary>
	public static class Time { public const float deltaTime = 0.02f; public static float time; }

	public enum KeyCode { LeftArrow, RightArrow }

	public static class Input {
		public static HashSet<KeyCode> keys = new();
		public static bool held;
		public static Vector3 mousePosition;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButton(int button) => held;
	}

	public static class Screen { public static int width, height; }

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory and are lost when the process ends; Unity saves them.
		/// </summary>
		static Dictionary<string, int> ints = new();
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Application {
		public static string loadedLevelName;
		public static void LoadLevel(string name) => Engine.requested = name;
		public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
		public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
	}

	public class AudioSource : Behaviour { public void Play() => Console.WriteLine("sound: " + gameObject.name); }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
		public void AddForce(float x, float y, float z) => velocity = velocity + new Vector3(x, y, z) * Time.deltaTime;
	}

	/// <summary>
	/// Every collider is an axis-aligned box sized by localScale, which ignores rotation and
	/// collider shape.
	/// </summary>
	public class Collider : Component { public Bounds bounds => new Bounds { center = transform.position, size = transform.localScale }; }

	public struct Bounds {
		public Vector3 center, size;
		public Vector3 min => center - size * 0.5f;
		public Vector3 max => center + size * 0.5f;
		public bool Intersects(Bounds b) {
			var a = this;
			return Enumerable.Range(0, 3).All(i => a.min[i] <= b.max[i] && b.min[i] <= a.max[i]);
		}
	}

	public class Collision { public Collider collider; }
	public struct Ray { public Vector3 origin, direction; }
	public struct RaycastHit { public Vector3 point, normal; }

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			bool found = false;
			foreach (var c in Engine.All<Collider>()) {
				Vector3 lo = c.bounds.min, hi = c.bounds.max, normal = new Vector3();
				float near = 0, far = distance;
				for (int i = 0; i < 3; i++) {
					float d = ray.direction[i], a = (lo[i] - ray.origin[i]) / d, b = (hi[i] - ray.origin[i]) / d;
					if (Math.Min(a, b) > near) {
						near = Math.Min(a, b);
						normal = new Vector3 { [i] = -Math.Sign(d) };
					}
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far) {
					found = true;
					distance = near;
					hit.point = ray.origin + ray.direction * near;
					hit.normal = normal;
				}
			}
			return found;
		}
	}

	public class Camera : Behaviour {
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		public Ray ScreenPointToRay(Vector3 position) {
			// The ray ignores the camera's rotation and looks along +z with a fixed 60° vertical
			// field of view; Unity uses the camera's orientation and fieldOfView.
			var k = (float)Math.Tan(Math.PI / 6) / (Screen.height / 2f);
			var direction = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, 1);
			return new Ray { origin = transform.position, direction = direction.normalized };
		}
	}

	public class Renderer : Component { public bool enabled = true; public Material material; }

	public class LineRenderer : Renderer {
		Vector3[] positions;
		public void SetVertexCount(int count) => positions = new Vector3[count];
		public void SetWidth(float start, float end) { }
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class Font { }
	public class Texture { }
	public class Material { }
	public struct Color { }
	public class GUILayoutOption { }
	public struct Rect { public Rect(float x, float y, float width, float height) { } }

	public class GUIStyle { public Font font; }
	public class GUISkin { public GUIStyle box = new(), button = new(), label = new(); }

	public static class GUI {
		public static GUISkin skin = new();
		public static void Label(Rect position, string text) => Engine.Draw(text);
	}

	public static class GUILayout {
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) => null;
		public static void Label(string text) => Engine.Draw(text);
		/// <summary>
		/// A button reads as pressed when its tag-stripped text equals Engine.click, not on a mouse
		/// click.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) => Engine.Draw(text) == Engine.click;
	}

	public static class Social {
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}
