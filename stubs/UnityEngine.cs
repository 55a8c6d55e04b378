// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events), which can't be had
// here: only the members that the scripts in src/ call, plain but working. EngineHost, Resources.Register
// and Application.isPlaying's setter are the host's part, not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, which makes a destroyed object compare equal to null, this stub doesn't
	/// override ==, so a destroyed object stays non-null and only the destroyed flag tells it
	/// apart.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		/// <summary>
		/// Destruction happens at once here, while Unity's Destroy waits until the end of the
		/// frame; a Transform is skipped silently, where Unity refuses with an error.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if(obj == null || obj.destroyed)
				return;
			if(obj is GameObject go)
				go.DestroyTree();
			else if(obj is Component c && !(c is Transform))
			{
				if(c.gameObject.activeInHierarchy)
					c.Send("OnDisable");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Destroy(obj);
		}

		/// <summary>
		/// Only a GameObject can be copied here, since the cast throws on anything else, while
		/// Unity's Instantiate also accepts a component and copies it with its object.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject clone = GameObject.Clone((GameObject)original, null);
			clone.name = original.name + "(Clone)";
			clone.SetActive(((GameObject)original).activeSelf);
			return clone;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject()
		{
			name = "New Game Object";
			// Every object gets a RectTransform here, where Unity gives a plain Transform to
			// objects made in code.
			Attach(new RectTransform());
			all.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if(was != activeInHierarchy)
				Broadcast(value ? "OnEnable" : "OnDisable");
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = Attach(new T());
			if(activeInHierarchy)
				Enable(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach(Component c in components)
				if(c is T t)
					return t;
			return default(T);
		}

		T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>Awake runs once, when the script is first enabled, as on an inactive object in Unity.</summary>
		static void Enable(Component c)
		{
			if(!c.awake)
			{
				c.awake = true;
				c.Send("Awake");
			}
			c.Send("OnEnable");
		}

		/// <summary>Sends a message to the scripts of this object and of its active children.</summary>
		void Broadcast(string message)
		{
			foreach(Component c in components.ToArray())
			{
				if(message == "OnEnable")
					Enable(c);
				else
					c.Send(message);
			}
			foreach(Transform child in transform.children.ToArray())
				if(child.gameObject.active)
					child.gameObject.Broadcast(message);
		}

		internal void DestroyTree()
		{
			if(activeInHierarchy)
				Broadcast("OnDisable");
			transform.SetParent(null);
			MarkDestroyed();
		}

		void MarkDestroyed()
		{
			destroyed = true;
			all.Remove(this);
			foreach(Component c in components)
				c.destroyed = true;
			foreach(Transform child in transform.children)
				child.gameObject.MarkDestroyed();
		}

		/// <summary>Copies the object, its scripts' fields (lists and arrays copied too) and its children.</summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject go = new GameObject();
			go.name = original.name;
			go.transform.SetParent(parent);
			RectTransform from = (RectTransform)original.transform, to = (RectTransform)go.transform;
			to.localPosition = from.localPosition;
			to.localEulerAngles = from.localEulerAngles;
			to.localScale = from.localScale;
			to.sizeDelta = from.sizeDelta;
			foreach(Component c in original.components)
			{
				if(c is Transform)
					continue;
				Component copy = go.Attach((Component)Activator.CreateInstance(c.GetType()));
				for(Type type = c.GetType();type != typeof(MonoBehaviour) && type != typeof(Component);type = type.BaseType)
				{
					// All fields are copied, private and non-serialized ones included, and
					// references into the copied tree still point at the original; Unity copies
					// serialized fields only and remaps such references to the clone.
					foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(c);
						if(value is Array array)
							value = array.Clone();
						else if(value is IList list)
							value = Activator.CreateInstance(value.GetType(), list);
						field.SetValue(copy, value);
					}
				}
			}
			go.active = false;
			foreach(Transform child in original.transform.children)
				Clone(child.gameObject, go.transform).active = child.gameObject.active;
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awake;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>This object's scripts, then its children's, depth-first in sibling order.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			// Inactive children are searched too, unlike Unity, whose GetComponentsInChildren
			// skips inactive objects by default.
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found)
		{
			foreach(Component c in t.gameObject.components)
				if(c is T match)
					found.Add(match);
			foreach(Transform child in t.children)
				Collect(child, found);
		}

		/// <summary>Calls the message method of that name, whatever its access, as Unity does.</summary>
		internal void Send(string message)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if(method != null)
				method.Invoke(this, null);
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class StateMachineBehaviour : Object
	{
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Parent positions are simply added here, where Unity also applies the parent's
			// rotation and scale; eulerAngles likewise sums angles instead of composing rotations.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 eulerAngles
		{
			get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		/// <summary>Keeps the world position and angles, as Unity does.</summary>
		public void SetParent(Transform p)
		{
			Vector3 worldPosition = position, worldAngles = eulerAngles;
			if(parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = p;
			if(p != null)
				p.children.Add(this);
			position = worldPosition;
			eulerAngles = worldAngles;
		}

		public void SetAsFirstSibling()
		{
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(0, this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			// The value is just localPosition x and y, with no anchors or pivot, unlike Unity's.
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		/// <summary>
		/// Values are printed with default float formatting, such as (25, 40), where Unity prints
		/// fixed decimals.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : zero; } }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	/// <summary>Art is not shipped: a Sprite is a blank placeholder.</summary>
	public class Sprite : Object
	{
	}

	public static class Mathf
	{
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>Kept in memory for the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Application
	{
		public static bool isPlaying = true;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }
		/// <summary>The host's: puts an asset under a path, as a Resources folder would.</summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }
	}

	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	/// <summary>The host's part, not Unity API: runs the player loop.</summary>
	public static class EngineHost
	{
		/// <summary>
		/// Adds an object with a script to the scene as a scene load does: setup sets its fields before
		/// it wakes.
		/// </summary>
		public static T Spawn<T>(string name, Transform parent = null, Action<T> setup = null) where T : Component, new()
		{
			GameObject go = new GameObject();
			go.name = name;
			go.SetActive(false);
			go.transform.SetParent(parent);
			T script = go.AddComponent<T>();
			if(setup != null)
				setup(script);
			go.SetActive(true);
			return script;
		}

		/// <summary>Runs frames: each runs Start once on each active script that has not had it, then Update on each.</summary>
		public static void Frame(float deltaTime, int count = 1)
		{
			for(int i = 0;i < count;i++)
				RunFrame(deltaTime);
		}

		static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			foreach(MonoBehaviour script in ActiveScripts())
			{
				if(!script.started && Live(script))
				{
					script.started = true;
					script.Send("Start");
				}
			}
			foreach(MonoBehaviour script in ActiveScripts())
				if(script.started && Live(script))
					script.Send("Update");
		}

		static bool Live(MonoBehaviour script)
		{
			return !script.destroyed && script.gameObject.activeInHierarchy;
		}

		/// <summary>Destroys every object, as loading an empty scene does.</summary>
		public static void Clear()
		{
			foreach(GameObject go in GameObject.all.ToArray())
				Object.Destroy(go);
		}

		static List<MonoBehaviour> ActiveScripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach(GameObject go in GameObject.all)
				if(go.activeInHierarchy)
					foreach(Component c in go.components)
						if(c is MonoBehaviour script)
							scripts.Add(script);
			return scripts;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke()
		{
			foreach(UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Button : MonoBehaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
