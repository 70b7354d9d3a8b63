// Stand-in for Unity's engine (UnityEngine): the scene, its objects and components, and the frame
// that Unity runs. Not Unity: only what the scripts call, plus what the host (example/) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Only GameObjects can be copied in this stub, and any other Object fails the cast, while
		/// Unity also clones components and other objects.
		/// </summary>
		public static Object Instantiate(Object original) { return ((GameObject)original).Copy(null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.pending.Add((GameObject)obj); }

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>
		/// Only sets the flag in this stub; Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T found) return found;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Calls the method on every script of this object, private ones too.
		public void SendMessage(string methodName, object value = null)
		{
			// A method no script has is skipped silently here, while Unity's SendMessage by
			// default logs an error when there is no receiver.
			foreach (MonoBehaviour b in components.FindAll(c => c is MonoBehaviour))
			{
				Engine.Call(b, methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		// A copy in the scene: components with their field values, child transforms, own materials.
		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.Attach(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component clone = c.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component Clone()
		{
			MonoBehaviour b = (MonoBehaviour)base.Clone();
			b.awoken = b.started = false;
			return b;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world place.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void Attach(Transform p)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
		}

		Vector3 worldScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.worldScale, localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.worldScale, localPosition); }
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.worldScale;
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		// Turns by Euler degrees about the object's own axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = (localRotation * Quaternion.Euler(xAngle, yAngle, zAngle)).normalized;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	// What the host drives: the scene's objects, the frame, and the finger's target.
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> pending = new List<GameObject>();
		public static Collider picked;
		public static bool quit;

		// Starts an empty scene; PlayerPrefs, Time and Random go on.
		public static void Clear()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			pending.Clear();
			picked = null;
			quit = false;
		}

		// Takes an object and its children out of the scene, to be copied by Instantiate.
		public static void MakePrefab(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform) MakePrefab(child.gameObject);
		}

		public static void Frame()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour b) scripts.Add(b);
				}
			}
			foreach (MonoBehaviour b in scripts)
			{
				// Awake runs only inside a frame here, on scripts present when the frame began,
				// while Unity calls it as soon as an active object is created or instantiated.
				if (!b.awoken && Live(b)) { b.awoken = true; Call(b, "Awake"); }
			}
			foreach (MonoBehaviour b in scripts)
			{
				if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			}
			foreach (MonoBehaviour b in scripts)
			{
				if (b.started && Live(b)) Call(b, "Update");
			}
			foreach (GameObject go in objects.ToArray())
			{
				Rigidbody body = go.rigidbody;
				Collider collider = go.collider;
				// No physics is simulated in this stub: each non-kinematic body with an enabled
				// collider gets a single OnCollisionEnter on its first frame, as if it landed at
				// once, unlike Unity's simulated contacts.
				if (body && !body.isKinematic && !body.landed && collider && collider.enabled && go.activeInHierarchy)
				{
					body.landed = true;
					go.SendMessage("OnCollisionEnter", new Collision());
				}
			}
			GUI.drawn.Clear();
			GUI.used = false;
			foreach (MonoBehaviour b in scripts)
			{
				if (b.started && Live(b)) Call(b, "OnGUI");
			}
			foreach (GameObject go in pending) Remove(go);
			pending.Clear();
			Time.time += Time.deltaTime;
		}

		static bool Live(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		static void Remove(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform) Remove(child.gameObject);
			go.transform.Attach(null);
		}

		internal static void Call(MonoBehaviour b, string method, object value = null)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				// As Unity does, a script's exception is logged and the frame goes on.
				Console.WriteLine("Exception: " + e.InnerException);
			}
		}
	}
}
