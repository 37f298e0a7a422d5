// Stand-in for the Unity engine, not the engine: the frame loop, scene loading, box triggers,
// coroutines and immediate-mode GUI, with only the members that the game's scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	// What the engine does between the scripts: the start builds scenes through BuildScene and runs frames.
	public static class Engine {
		public static Func<int, string> BuildScene;
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<GameObject> dead = new List<GameObject> ();
		internal static int frame;
		internal static int levelToLoad = -1;
		internal static bool quit;
		static List<Routine> routines = new List<Routine> ();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public float until;
		}

		// Builds scene n in place of the current one.
		public static void Load (int n)
		{
			scene = new List<GameObject> ();
			routines.Clear ();
			contacts.Clear ();
			RenderSettings.skybox = null;
			Application.loadedLevel = n;
			Application.loadedLevelName = BuildScene (n);
			Console.WriteLine ("scene " + n + " " + Application.loadedLevelName);
		}

		// Runs one frame of Time.deltaTime with these mouse events and this key pressed; true when it
		// ended by loading a scene.
		public static bool Frame (Event[] mouse, KeyCode key)
		{
			Input.pressed = key;
			for (int i = 0; i < scene.Count; i++)
				foreach (Component c in scene [i].components.ToArray ())
					if (c is MonoBehaviour && !c.started) {
						c.started = true;
						Call (c, "Start");
					}
			Touch ();
			SendAll ("Update");
			foreach (Routine r in routines.ToArray ())
				if (!r.owner.gameObject)
					routines.Remove (r);
				else if (r.frame < frame && Time.time >= r.until && !Step (r))
					routines.Remove (r);
			foreach (Event e in mouse) {
				if (e.type == EventType.MouseDown)
					GUI.pressedAt = e.mousePosition;
				Event.current = e;
				SendAll ("OnGUI");
			}
			GUI.drawn.Clear ();
			Event.current = new Event { type = EventType.Repaint };
			SendAll ("OnGUI");
			foreach (GameObject g in dead) {
				scene.Remove (g);
				g.destroyed = true;
			}
			dead.Clear ();
			frame++;
			if (levelToLoad < 0)
				return false;
			Load (levelToLoad);
			levelToLoad = -1;
			return true;
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			if (Step (r))
				routines.Add (r);
		}

		// Runs a routine to its next yield: null resumes next frame, WaitForSeconds after that time.
		static bool Step (Routine r)
		{
			if (!r.steps.MoveNext ())
				return false;
			r.frame = frame;
			r.until = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
			return true;
		}

		// Each trigger overlapping a collider that is not a trigger: exits first, then enters, then stays.
		static void Touch ()
		{
			List<Collider> all = new List<Collider> ();
			foreach (GameObject g in scene)
				if (g.GetComponent<Collider> () is Collider c)
					all.Add (c);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (Collider t in all)
				foreach (Collider o in all)
					if (t.isTrigger && !o.isTrigger && Overlap (t, o))
						now.Add ((t, o));
			foreach ((Collider, Collider) p in contacts)
				if (!now.Contains (p))
					Touched (p, "OnTriggerExit");
			foreach ((Collider, Collider) p in now)
				if (!contacts.Contains (p))
					Touched (p, "OnTriggerEnter");
			foreach ((Collider, Collider) p in now)
				Touched (p, "OnTriggerStay");
			contacts = now;
		}

		static bool Overlap (Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position;
			Vector3 s = (a.size + b.size) * 0.5f;
			return Math.Abs (d.x) < s.x && Math.Abs (d.y) < s.y && Math.Abs (d.z) < s.z;
		}

		static void Touched ((Collider trigger, Collider other) p, string message)
		{
			Send (p.trigger.gameObject, message, p.other);
			Send (p.other.gameObject, message, p.trigger);
		}

		static void SendAll (string message)
		{
			foreach (GameObject g in scene.ToArray ())
				foreach (Component c in g.components.ToArray ())
					if (c.started) {
						if (message == "OnGUI")
							GUI.skin = new GUISkin ();
						Call (c, message);
					}
		}

		internal static void Send (GameObject g, string message, object value)
		{
			foreach (Component c in g.components.ToArray ())
				Call (c, message, value);
		}

		static void Call (Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour))
				return;
			(Type, string) key = (c.GetType (), message);
			if (!methods.TryGetValue (key, out MethodInfo m))
				methods [key] = m = key.Item1.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke (c, m.GetParameters ().Length == 0 ? null : args);
		}
	}

	public static class GUI {
		public static GUISkin skin;
		internal static List<(string kind, Rect rect, string text)> drawn = new List<(string, Rect, string)> ();
		internal static Vector2 pressedAt;

		// True on MouseUp when the press and the release both fall inside.
		public static bool Button (Rect position, string text)
		{
			Draw ("Button", position, text);
			return Event.current.type == EventType.MouseUp && position.Contains (pressedAt) && position.Contains (Event.current.mousePosition);
		}

		public static bool Button (Rect position, Texture image) => Button (position, Name (image));
		public static void Label (Rect position, string text) => Draw ("Label", position, text);
		public static void Label (Rect position, Texture image) => Draw ("Label", position, Name (image));
		public static void Box (Rect position, string text) => Draw ("Box", position, text);
		public static void DrawTexture (Rect position, Texture image) => Draw ("DrawTexture", position, Name (image));

		static string Name (Texture image) => image ? image.name : "";

		// Records each control of the drawing pass.
		static void Draw (string kind, Rect rect, string text)
		{
			if (Event.current.type == EventType.Repaint)
				drawn.Add ((kind, rect, text));
		}
	}

	public class Event {
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;
	}

	public static class Input {
		internal static KeyCode pressed;
		public static bool GetKeyDown (KeyCode key) => key == pressed;
	}

	public static class Screen {
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Time {
		public static float deltaTime => 0.02f;
		public static float time => Engine.frame * deltaTime;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		// Loads scene n at the end of the frame.
		public static void LoadLevel (int n)
		{
			Engine.levelToLoad = n;
		}

		public static void Quit ()
		{
			if (!Engine.quit)
				Console.WriteLine ("quit");
			Engine.quit = true;
		}
	}

	public static class Debug {
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}
}
