// Stand-in for Unity's modules (UnityEngine): input, time, screen, random, preferences, IMGUI,
// physics, rendering, audio, animation, application and the Android bridge. What a person would
// see or hear, and no window shows here, is written as a line to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Set by the host for each frame: mouse button 0 down, held or up, and where.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool down, held, up;

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	public static class Random
	{
		static System.Random generator = new System.Random(0);

		public static int seed { set { generator = new System.Random(value); } }

		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}

	// In memory for the life of the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public class GUIStyle
	{
		public string name;
		public int fontSize;
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out GUIStyle style))
			{
				styles[styleName] = style = new GUIStyle { name = styleName };
			}
			return style;
		}
	}

	// Records what was drawn in this frame, for the host to show and tap.
	public static class GUI
	{
		public class Drawn
		{
			public string kind, style, text;
			public Rect rect;
		}

		public static readonly List<Drawn> drawn = new List<Drawn>();
		internal static bool used;

		// True in the frame in which a tap goes down inside the rect (GUI space, y from the top).
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw("Button", position, text, style);
			if (used || !Input.down || !position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) return false;
			used = true;
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text, style); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, text, style); }

		static void Draw(string kind, Rect rect, string text, GUIStyle style)
		{
			drawn.Add(new Drawn { kind = kind, style = style.name, text = text, rect = rect });
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	// No simulation: a ray hits the collider that the host says is under the finger.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			Collider c = Engine.picked;
			hitInfo = new RaycastHit { collider = c };
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}
	}

	public class Camera : Behaviour
	{
		public Rect rect;

		public static Camera main
		{
			get
			{
				GameObject go = Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = transform.position, direction = transform.rotation * Vector3.forward }; }
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
	}

	public class Material : Object
	{
		public Texture2D mainTexture;
		public Vector2 mainTextureOffset;
		public Color color = new Color(1f, 1f, 1f);

		internal Material Copy() { return (Material)MemberwiseClone(); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		internal override Component Clone()
		{
			Renderer r = (Renderer)base.Clone();
			r.material = material.Copy();
			return r;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collision
	{
	}

	// Lands at the next physics step once it is not kinematic and its collider is on; velocities stay zero.
	public class Rigidbody : Component
	{
		bool kinematic;
		internal bool landed;
		public Vector3 velocity, angularVelocity;

		public bool isKinematic { get { return kinematic; } set { kinematic = value; landed = false; } }

		public void AddForce(Vector3 force) { }
		public void AddTorque(float x, float y, float z) { }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public void Play() { Console.WriteLine("sound: " + (clip == null ? "none" : clip.name)); }
	}

	public class Animator : Behaviour
	{
		public string lastTrigger;

		public void SetTrigger(string name)
		{
			lastTrigger = name;
			Console.WriteLine("animator " + gameObject.name + ": " + name);
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
	}

	// The Android plug-in is not rebuilt: each object made or called is written out.
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Console.WriteLine("AndroidJavaObject " + className);
		}

		public void Call(string methodName, params object[] args) { Console.WriteLine("AndroidJavaObject " + className + "." + methodName + "()"); }
	}
}
