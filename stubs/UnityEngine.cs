// Stand-in for the Unity engine (namespace UnityEngine), so that the game's scripts build and run
// outside Unity: only the members that src/, the example and the tests call. There is no rendering
// and no physics solver. A level is what the host registered for its name in Engine.levels (the
// stand-in for a scene file), and the host runs the frames with Engine.Frame. Rotations are kept
// as Euler angles in degrees; a camera looks along +z, unturned.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>The host's side of the engine: the levels, the prefabs and the frame loop.</summary>
	public static class Engine
	{
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static int frame;
		internal static readonly object none = new object();

		/// <summary>An object kept out of the level (not found, not updated) until it is instantiated.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, false);
		}

		public static void Frame()
		{
			frame++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours())
				if (b && !b.started)
				{
					b.started = true;
					if (Call(b, "Start", null) is IEnumerator routine)
						b.StartCoroutine(routine);
				}
			foreach (MonoBehaviour b in Behaviours())
				if (b && b.started)
					Call(b, "Update", null);
			foreach (Coroutine c in routines.ToArray())
				if (!c.owner)
					routines.Remove(c);
				else if (c.frame < frame && Time.time >= c.wakeAt)
					c.Step();
			Flush();
		}

		/// <summary>Destroys every object, kept ones too, and forgets the time and the coroutines.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				g.Die();
			routines.Clear();
			doomed.Clear();
			Time.time = 0;
		}

		internal static void Flush()
		{
			while (doomed.Count > 0)
			{
				doomed[0].Die();
				doomed.RemoveAt(0);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components)
					if (c is MonoBehaviour b)
						list.Add(b);
			return list;
		}

		/// <summary>Calls the method of that name, public or not, with the value, or with nothing
		/// where it takes nothing; returns none where there is no such method.</summary>
		internal static object Call(Component target, string name, object value)
		{
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
				if (m.Name == name && m.GetParameters().Length <= 1)
					return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			return none;
		}
	}

	internal class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wakeAt;
		internal int frame;

		internal void Step()
		{
			if (!routine.MoveNext())
			{
				Engine.routines.Remove(this);
				return;
			}
			frame = Engine.frame;
			wakeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
		}
	}

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override string ToString() { return name; }

		internal Object Clone() { return (Object)MemberwiseClone(); }

		/// <summary>The object goes at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			// Takes only a GameObject: a component fails this cast, where Unity would remove just
			// that component.
			Engine.doomed.Add((GameObject)obj);
		}

		/// <summary>
		/// Takes only a GameObject, where Unity also accepts a component and keeps its object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		/// <summary>Copies the object of original, its components and its children into the level,
		/// and returns the copy of original.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = source.Copy();
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Live();
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (live)
				Engine.objects.Add(this);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(g => g.name == name);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (Engine.objects.Contains(this))
				Wake(component);
			return component;
		}

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && Engine.Call(c, methodName, value) != Engine.none)
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		static void Wake(Component c)
		{
			if (c is MonoBehaviour)
			{
				Engine.Call(c, "Awake", null);
				Engine.Call(c, "OnEnable", null);
			}
		}

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name, false);
			copy.components.Clear();
			foreach (Component c in components)
			{
				// A shallow copy: array and list fields stay shared with the source, and
				// references into the copied hierarchy still point at the source, where Unity
				// gives the copy its own arrays and remaps such references.
				Component component = (Component)c.Clone();
				component.gameObject = copy;
				copy.components.Add(component);
			}
			copy.transform = (Transform)copy.components[0];
			copy.transform.children = new List<Transform>();
			copy.transform.parent = null;
			foreach (Transform child in transform.children)
				child.gameObject.Copy().transform.parent = copy.transform;
			return copy;
		}

		internal void Live()
		{
			Engine.objects.Add(this);
			foreach (Component c in components.ToArray())
				Wake(c);
			foreach (Transform child in transform.children)
				child.gameObject.Live();
		}

		/// <summary>
		/// Runs OnDisable on each script but never OnDestroy, which Unity also calls on
		/// destruction.
		/// </summary>
		internal void Die()
		{
			if (destroyed)
				return;
			Engine.objects.Remove(this);
			foreach (Component c in components)
			{
				if (c is MonoBehaviour)
					Engine.Call(c, "OnDisable", null);
				c.destroyed = true;
			}
			destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.Die();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Animation animation { get { return gameObject.animation; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }

		public void SendMessage(string methodName, object value)
		{
			gameObject.SendMessage(methodName, value);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>
		/// Returns nothing, where Unity returns a Coroutine; as in Unity, the first step runs at
		/// once.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add(c);
			c.Step();
		}

		public void StartCoroutine_Auto(IEnumerator routine)
		{
			StartCoroutine(routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Enumerates its children. World positions only: a child does not follow its parent.</summary>
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value)
					value.children.Add(this);
			}
		}

		public Vector3 forward
		{
			get
			{
				Vector3 a = rotation.eulerAngles * (float)(Math.PI / 180);
				return new Vector3((float)(Math.Sin(a.y) * Math.Cos(a.x)), (float)-Math.Sin(a.x), (float)(Math.Cos(a.y) * Math.Cos(a.x)));
			}
			set
			{
				double degrees = 180 / Math.PI;
				rotation = Quaternion.Euler((float)(Math.Atan2(-value.y, Math.Sqrt(value.x * value.x + value.z * value.z)) * degrees), (float)(Math.Atan2(value.x, value.z) * degrees), 0);
			}
		}

		public void LookAt(Transform target)
		{
			forward = target.position - position;
		}

		/// <summary>Adds the angles: exact for a turn about one axis.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			rotation.eulerAngles = rotation.eulerAngles + eulerAngles;
		}

		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
	}

	public struct Vector2
	{
		public float x, y;
		public static readonly Vector2 zero;
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero, up = new Vector3(0, 1, 0);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp(t, 0, 1);
		}

		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
	}

	/// <summary>Held as Euler angles in degrees, each from 0 to 360.</summary>
	public struct Quaternion
	{
		Vector3 angles;

		public static readonly Quaternion identity;

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion q = new Quaternion();
			q.eulerAngles = new Vector3(x, y, z);
			return q;
		}

		public Vector3 eulerAngles
		{
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		static float Wrap(float degrees)
		{
			degrees %= 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }

		/// <summary>max is left out.</summary>
		public static int Range(int min, int max) { return generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float time;
		/// <summary>
		/// Fixed at 0.02 for every frame, where Unity measures each frame's real length.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; }

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the level.</summary>
		public static void LoadLevel(string name)
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (!g.kept)
					g.Die();
			loadedLevelName = name;
			Engine.levels[name]();
			Engine.Flush();
		}
	}

	/// <summary>Kept in memory only.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			ints.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("  log: " + message); }
	}

	public static class Physics
	{
		/// <summary>The colliders of live objects whose position lies within radius.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> hits = new List<Collider>();
			foreach (GameObject g in Engine.objects)
			{
				Collider c = g.GetComponent<Collider>();
				// Tests only the object's position against the radius and one Collider per object,
				// where Unity tests each collider's shape.
				if (c && (g.transform.position - position).magnitude <= radius)
					hits.Add(c);
			}
			return hits.ToArray();
		}
	}

	/// <summary>Orthographic, looking along +z.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// The camera's rotation is never read, where a Unity camera maps points along the way
			// it faces.
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	/// <summary>Draws nothing; its bounds are set by the host.</summary>
	public class Renderer : Component
	{
		public Bounds bounds;
	}

	/// <summary>A clip plays until another is played; clip is the one Play() plays.</summary>
	public class Animation : Component
	{
		public string clip;
		string playing;

		public void Play() { Play(clip); }
		/// <summary>
		/// Any name counts as playing and never ends, where Unity plays only a clip it holds and
		/// stops a non-looping clip at its end.
		/// </summary>
		public void Play(string animation) { playing = animation; }
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		/// <summary>Pushes the body away from the point, with the force falling off to 0 at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			// Sets the velocity directly, ignoring the body's mass and upwardsModifier, where
			// Unity applies a force that mass scales and lifts by upwardsModifier.
			if (distance < explosionRadius)
				velocity = velocity + (distance > 0 ? away * (1 / distance) : Vector3.up) * (explosionForce * (1 - distance / explosionRadius));
		}
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	/// <summary>Made by the host, which sends OnCollisionEnter with it as the physics would.</summary>
	public class Collision
	{
		public GameObject gameObject;
	}
}
