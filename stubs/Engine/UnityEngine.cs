// Stand-in for the Unity engine (UnityEngine): objects, components, the hierarchy, coroutines,
// messages and the small value types the game's scripts use. Only the members the scripts call,
// each doing that work in this process; EngineHost.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			// Destroys at once, children included, where Unity waits until after the current
			// frame; anything but a GameObject, such as a component, fails the cast here, where
			// Unity would remove just that component.
			if (obj != null)
			{
				((GameObject)obj).DestroyTree();
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		// Clones the object, its components with their values and its children; the clone is a
		// root object named original + "(Clone)".
		public static Object Instantiate(Object original)
		{
			return ((GameObject)original).Clone(null);
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's behaviours.
		/// </summary>
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			all.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			return component;
		}

		// Finds an active object by name (null when none), as Unity's GameObject.Find does.
		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		// Calls the method on every MonoBehaviour of this object; an exception is logged, as in Unity.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = EngineHost.FindMethod(behaviour.GetType(), methodName, value == null ? -1 : 1);
				if (method == null)
				{
					continue;
				}
				received = true;
				EngineHost.Invoke(method, behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received)
			{
				EngineHost.Print("[error] SendMessage " + methodName + " has no receiver!");
			}
		}

		private void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.DestroyTree();
			}
			transform.parent = null;
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			all.Remove(this);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.active = active;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.parent = parent;
			foreach (Component component in components.Skip(1))
			{
				copy.Attach(component.Copy());
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Clone(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The copy shares every reference field with the original, whereas Unity's Instantiate
		/// points references to objects inside the copied hierarchy at their clones.
		/// </summary>
		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public sealed class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent
		{
			get { return parentTransform; }
			// Keeps localPosition and localScale as they are, whereas Unity's parent setter keeps
			// the world position and changes the local one.
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		// A direct child by name, inactive ones included.
		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.name == name);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = EngineHost.FindMethod(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)method.Invoke(this, null));
		}

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal double resumeAt;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize;
	}

	public class BoxCollider : Component
	{
		public Vector3 size;
	}

	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Takes the size of the PNG it is given (its IHDR chunk); other data is refused.
		public bool LoadImage(byte[] data)
		{
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature))
			{
				return false;
			}
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y) : this(x, y, 0f)
		{
		}

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black
		{
			get { return new Color(0f, 0f, 0f, 1f); }
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public enum ScreenOrientation
	{
		AutoRotation
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		// The upper bound is excluded; an empty range gives its lower bound, as in Unity.
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			EngineHost.Print(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			EngineHost.Print("[error] " + message);
		}
	}

	public static class Screen
	{
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
		public static ScreenOrientation orientation;
		/// <summary>
		/// A fixed size rather than the display's, as Unity would give.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class SystemInfo
	{
		// "name version", from this machine's OS version, as Unity gives it; a test may name another device's.
		public static string operatingSystem = Environment.OSVersion.Platform + " " + Environment.OSVersion.Version;
	}

	public static class GUI
	{
		// What OnGUI drew in the last frame.
		public static readonly List<Texture> drawn = new List<Texture>();

		/// <summary>
		/// Records the texture only; the position is ignored and nothing is drawn.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add(image);
		}
	}
}
