// Stand-in for the Unity engine: objects, components, the frame loop, input, plain physics, camera, UI and prefs, as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool Gone => destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.Gone;

		public static bool operator ==(Object a, Object b)
		{
			bool x = a, y = b;
			return x && y ? ReferenceEquals(a, b) : x == y;
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Gives the bare name, unlike Unity, whose ToString adds the type in brackets after it.
		/// </summary>
		public override string ToString() => name;

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Only a GameObject is queued: destroying a component or any other object does nothing
			// here, unlike Unity, which removes it.
			if (obj is GameObject g) Engine.toDestroy.Add(g);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			// A component passed here is ignored, unlike Unity, which then keeps the component's
			// GameObject.
			if (obj is GameObject g) g.kept = true;
		}

		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>();
			// Awake of the copy's scripts waits for the next frame, unlike Unity, which calls it
			// inside Instantiate for an active copy.
			var copy = ((GameObject)original).CopyTree(map);
			copy.name += "(Clone)";
			copy.transform.parentTransform = null;
			// Fields that point inside the original point at the copies.
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != null; t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is object v && map.TryGetValue(v, out var n)) f.SetValue(c, n);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components[0];

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			foreach (var type in components.Where(t => t != typeof(RectTransform)))
				Add((Component)Activator.CreateInstance(type));
		}

		Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			return c;
		}

		internal GameObject CopyTree(Dictionary<object, object> map)
		{
			var copy = (GameObject)MemberwiseClone();
			map[this] = copy;
			copy.kept = false;
			copy.components = new List<Component>();
			Engine.objects.Add(copy);
			foreach (var c in components)
			{
				var k = (Component)c.Copy();
				k.awoken = k.started = false;
				map[c] = copy.Add(k);
			}
			copy.transform.children = new List<Transform>();
			foreach (var child in transform.children)
			{
				var t = child.gameObject.CopyTree(map).transform;
				t.parentTransform = copy.transform;
				copy.transform.children.Add(t);
			}
			return copy;
		}

		/// <summary>
		/// Only an exact name matches: a path with slashes finds nothing here, unlike Unity.
		/// </summary>
		public static GameObject Find(string name) =>
			Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Only the flag changes: OnEnable and OnDisable are not called here, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Receive(methodName, value, false) && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object value = null)
		{
			if (!Receive(methodName, value, true))
				Debug.Log("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Receive(string methodName, object value, bool children)
		{
			bool found = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				found |= b.Call(methodName, value);
			if (children)
				foreach (Transform t in transform)
					found |= t.gameObject.Receive(methodName, value, true);
			return found;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Camera camera => GetComponent<Camera>();

		internal override bool Gone => gameObject.destroyed;
		internal object Copy() => MemberwiseClone();

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public void Invoke(string methodName, float time) =>
			Engine.invokes.Add((this, methodName, Engine.frame + (int)Math.Round(time / Time.deltaTime)));

		public static void print(object message) => Debug.Log(message);

		// Calls a method of this name, private too, with the argument when it takes one.
		internal bool Call(string methodName, object value = null)
		{
			var key = (GetType(), methodName);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			return m != null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		internal Transform parentTransform;

		// Positions are kept in world space; the game never moves a parent with children.
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 eulerAngles
		{
			get => new Vector3(0, 0, ((rotation.angle % 360) + 360) % 360);
			set => rotation = Quaternion.AngleAxis(value.z, Vector3.forward);
		}

		// Along the object's own axes.
		public void Translate(Vector3 translation)
		{
			float a = rotation.angle * Mathf.Deg2Rad, cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
			position += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax, sizeDelta;
		public Vector3 anchoredPosition3D;

		// The pivot is the centre.
		public Vector2 anchoredPosition
		{
			get => anchoredPosition3D;
			set => anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z);
		}

		public Vector2 offsetMin
		{
			get => anchoredPosition - sizeDelta * 0.5f;
			set => SetOffsets(value, offsetMax);
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + sizeDelta * 0.5f;
			set => SetOffsets(offsetMin, value);
		}

		void SetOffsets(Vector2 min, Vector2 max)
		{
			sizeDelta = max - min;
			anchoredPosition = (min + max) * 0.5f;
		}

		public Rect rect
		{
			get
			{
				if (!(parent is RectTransform p)) return new Rect { width = sizeDelta.x, height = sizeDelta.y };
				Rect r = p.rect;
				return new Rect { width = r.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, height = r.height * (anchorMax.y - anchorMin.y) + sizeDelta.y };
			}
		}
	}

	public struct Rect
	{
		public float width, height;
	}

	public class Camera : Component
	{
		// An orthographic camera of size 5 on an 800 x 480 screen.
		const float size = 5, pixelWidth = 800, pixelHeight = 480, width = size * 2 * pixelWidth / pixelHeight;

		public Color backgroundColor;

		/// <summary>
		/// The first active camera, whatever its tag, unlike Unity, which returns the camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => c.gameObject.activeInHierarchy);

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * width, p.y + (v.y - 0.5f) * size * 2, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / width + 0.5f, (w.y - p.y) / (size * 2) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (!isKinematic) velocity += force * (mode == ForceMode2D.Force ? Time.deltaTime : 1);
		}

		/// <summary>
		/// Only gravity moves bodies and nothing collides, unlike Unity's physics, so contacts come
		/// only from Engine.Contact.
		/// </summary>
		internal void Step()
		{
			if (isKinematic) return;
			velocity.y -= 9.81f * Time.deltaTime;
			transform.position += (Vector3)(velocity * Time.deltaTime);
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		/// <summary>
		/// Nothing plays; the clip name is printed instead, unlike Unity.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Debug.Log("sound: " + clip.name);
	}

	public class TextMesh : Component { }

	public struct LayerMask { }

	public struct Ray { }

	public struct RaycastHit { }

	public class HideInInspector : Attribute { }

	public static class Time
	{
		/// <summary>
		/// A fixed 1/60 s, unlike Unity, where deltaTime is the measured time of the last frame.
		/// </summary>
		public static float deltaTime => 1f / 60;
	}

	public static class Input
	{
		internal static bool held, wasHeld;

		public static Vector3 mousePosition;

		/// <summary>
		/// The button number is ignored: one pointer stands for every button, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonDown(int button) => held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => !held && wasHeld;

		// The host sets pointer 0 before a frame.
		public static void SetPointer(bool down, Vector3 position)
		{
			held = down;
			mousePosition = position;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	// A key=value text file whose path the host gives; memory only when none.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs = new Dictionary<string, string>();
		static string file;

		public static void Load(string path)
		{
			file = path;
			prefs = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('=')))
					prefs[line[..line.IndexOf('=')]] = line[(line.IndexOf('=') + 1)..];
		}

		public static string GetString(string key) => prefs.TryGetValue(key, out var v) ? v : "";
		public static int GetInt(string key) => int.TryParse(GetString(key), out int v) ? v : 0;

		public static void SetInt(string key, int value)
		{
			prefs[key] = value.ToString();
			// The file is rewritten on each set, unlike Unity, which writes prefs on Save or at
			// quit.
			if (file != null) File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		// There is no browser: the address is printed.
		public static void OpenURL(string url) => Debug.Log("open URL: " + url);
		public static void Quit() => Engine.quit = true;
		public static void LoadLevel(string name) => Engine.levelToLoad = name;
	}

	// The host's side of the engine: frames, scene loads, contacts.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<(MonoBehaviour behaviour, string method, int frame)> invokes = new List<(MonoBehaviour, string, int)>();
		internal static List<GameObject> toDestroy = new List<GameObject>();
		internal static List<Action> later = new List<Action>();
		internal static string levelToLoad;
		internal static int frame;

		public static bool quit;
		// Builds the named scene when Application.LoadLevel asks for it.
		public static Action<string> buildScene;

		// What a plug-in answers on the next frame.
		internal static void Later(Action answer) => later.Add(answer);

		public static void RunFrame()
		{
			frame++;
			var answers = later;
			later = new List<Action>();
			answers.ForEach(a => a());
			var list = components.Where(c => !c.Gone && c.gameObject.activeInHierarchy).ToList();
			foreach (var b in list.OfType<MonoBehaviour>().Where(b => !b.awoken))
			{
				b.awoken = true;
				b.Call("Awake");
				b.Call("OnEnable");
			}
			list.OfType<Rigidbody2D>().ToList().ForEach(r => r.Step());
			foreach (var b in list.OfType<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (var b in list.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy))
				b.Call("Update");
			foreach (var i in invokes.Where(i => i.frame <= frame).ToList())
			{
				invokes.Remove(i);
				if (i.behaviour) i.behaviour.Call(i.method);
			}
			while (toDestroy.Count > 0)
			{
				DestroyNow(toDestroy[0]);
				toDestroy.RemoveAt(0);
			}
			Input.wasHeld = Input.held;
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				objects.Where(g => g.transform.parent is null && !g.kept).ToList().ForEach(DestroyNow);
				buildScene(name);
			}
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform t in g.transform) DestroyNow(t.gameObject);
			// OnDestroy is not called here, unlike Unity, which calls it on every destroyed
			// script.
			foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken)) b.Call("OnDisable");
			g.destroyed = true;
			g.transform.parent = null;
			objects.Remove(g);
			components.RemoveAll(c => c.gameObject.destroyed);
		}

		// A contact, delivered to both objects as physics would.
		public static void Contact(GameObject a, GameObject b, Vector2 point)
		{
			var contacts = new[] { new ContactPoint2D { point = point } };
			a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b, contacts = contacts }, SendMessageOptions.DontRequireReceiver);
			b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a, contacts = contacts }, SendMessageOptions.DontRequireReceiver);
		}

		// Starts afresh: every object is destroyed and the clock and input are reset.
		public static void Reset()
		{
			objects.Where(g => g.transform.parent is null).ToList().ForEach(DestroyNow);
			invokes.Clear();
			toDestroy.Clear();
			later.Clear();
			levelToLoad = null;
			quit = false;
			frame = 0;
			Input.held = Input.wasHeld = false;
			BillingStandIn.paid = false;
			GoogleIAB.owned.Clear();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1);
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}
