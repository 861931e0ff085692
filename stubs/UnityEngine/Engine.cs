// Stand-in of the game engine (UnityEngine), which can't be had here: objects and components, the
// fixed-step frame loop, scene loading, input from typed commands, player preferences and the
// application's folder. Only the types and members the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only null counts as false in this stub; Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }

		public static void DontDestroyOnLoad(Object o) { ((o as Component)?.gameObject ?? (GameObject)o).kept = true; }
	}

	public class GameObject : Object
	{
		public bool active = true;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) { this.name = name; Engine.objects.Add(this); }

		/// <summary>
		/// Finds inactive objects too, while Unity's GameObject.Find returns only active ones.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour b) {
				// Unity calls Awake as soon as AddComponent runs; here, while a scene is being
				// built, Awake waits until the whole scene exists.
				if (Engine.building) Engine.awaking.Add(b);
				else Engine.Call(b, "Awake");
			}
			return component;
		}

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

		/// <summary>
		/// Reaches only this object's own components and ignores options, while Unity also sends to
		/// children and, with RequireReceiver, reports a missing receiver.
		/// </summary>
		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			foreach (Component c in components.ToArray()) Engine.Call(c, method, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string method, float delay) { InvokeRepeating(method, delay, 0); }

		public void InvokeRepeating(string method, float delay, float rate)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = method, due = Time.time + delay, rate = rate });
		}

		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.target == this && i.method == method); }
	}

	/// <summary>
	/// The frame loop: Starts, Updates, due invokes, OnGUI, then time moves one fixed step; a level
	/// asked for is loaded at the end of the frame. The start builds the scenes through buildScene.
	/// </summary>
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float due, rate; }

		public static bool quit;
		public static string key, typed, click;
		public static List<string> screen = new List<string>();
		internal static List<string> drawing = new List<string>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> awaking = new List<MonoBehaviour>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static bool building;
		internal static int frame, levelToLoad;
		private static Action<int> buildScene;

		public static void Start(Action<int> build)
		{
			objects.Clear(); invokes.Clear(); screen.Clear();
			frame = 0; quit = false; key = typed = click = null;
			buildScene = build;
			Load(0);
		}

		private static void Load(int scene)
		{
			levelToLoad = -1;
			objects.RemoveAll(o => !o.kept);
			invokes.RemoveAll(i => !i.target.gameObject.kept);
			building = true;
			buildScene(scene);
			building = false;
			MonoBehaviour[] woken = awaking.ToArray();
			awaking.Clear();
			foreach (MonoBehaviour b in woken) Call(b, "Awake");
		}

		private static MonoBehaviour[] Behaviours()
		{
			return objects.Where(o => o.active).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
		}

		public static void Frame()
		{
			drawing = new List<string>();
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, "Update");
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time + 0.001f).ToArray()) {
				if (i.rate > 0) i.due += i.rate;
				else invokes.Remove(i);
				Call(i.target, i.method);
			}
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnGUI");
			foreach (LineRenderer line in objects.SelectMany(o => o.components).OfType<LineRenderer>())
				drawing.Add("line " + string.Join(" ", line.points.Select(p => "(" + p.x.ToString("0") + "," + p.y.ToString("0") + ")")));
			screen = drawing;
			key = typed = null;
			frame++;
			if (levelToLoad >= 0) Load(levelToLoad);
		}

		/// <summary>Calls a script's method by name; an exception is printed and the frame goes on.</summary>
		internal static void Call(Component target, string method, object value = null)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(target.GetType().Name + "." + method + ": " + e.InnerException); }
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit");
			quit = true;
		}
	}

	public static class Application
	{
		public static string persistentDataPath {
			get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "mental-arithmetic")).FullName; }
		}

		public static void LoadLevel(int index) { Engine.levelToLoad = index; }

		public static void Quit() { Engine.Quit(); }
	}

	/// <summary>Preferences kept as "key TAB value" lines in a file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		private static string file;
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values()
		{
			string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (path != file) {
				file = path;
				values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
			return values;
		}

		public static string GetString(string key, string defaultValue) { return Values().TryGetValue(key, out string v) ? v : defaultValue; }

		public static int GetInt(string key, int defaultValue) { return int.Parse(GetString(key, defaultValue.ToString())); }

		public static void SetString(string key, string value)
		{
			Values()[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
	}

	public static class Input
	{
		public static bool GetKeyDown(string name) { return Engine.key == name; }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step here, while Unity's deltaTime varies from frame to frame.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float time { get { return Engine.frame * deltaTime; } }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored here; Unity adds the required component when the script is added.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class Material : Object { }

	public class GUIText : Component
	{
		public string text;
	}

	/// <summary>A camera whose world space is the screen: points pass through unchanged.</summary>
	public class Camera : Component
	{
		public static Camera main = new Camera();

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	/// <summary>Its points are listed on the text screen.</summary>
	public class LineRenderer : Component
	{
		public Material material;
		internal Vector3[] points = new Vector3[0];

		/// <summary>
		/// Width and colours are ignored in this stub.
		/// </summary>
		public void SetWidth(float start, float end) { }

		public void SetColors(Color start, Color end) { }

		public void SetVertexCount(int count) { Array.Resize(ref points, count); }

		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}
}
