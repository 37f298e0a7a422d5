// Stand-in for the Unity engine, not the engine: scene objects, their components and assets, with only
// the members that the game's scripts and the start call. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		// False when null or destroyed.
		public static implicit operator bool (Object o) => !ReferenceEquals (o, null) && !o.destroyed;

		// Copies a GameObject, its components and their field values into the scene.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject from = (GameObject)original;
			GameObject copy = new GameObject (from.name + "(Clone)") { tag = from.tag };
			foreach (Component c in from.components) {
				if (c is Transform)
					continue;
				Component n = copy.Add (c.GetType ());
				for (Type t = c.GetType (); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (n, f.GetValue (c));
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Removes a GameObject from the scene at the end of the frame.
		public static void Destroy (Object obj)
		{
			Engine.dead.Add ((GameObject)obj);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component> ();
		public Transform transform { get; }

		// A new GameObject is put in the current scene.
		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public Renderer renderer => GetComponent<Renderer> ();
		public T GetComponent<T> () where T : Component => (T)components.Find (c => c is T);
		public T AddComponent<T> () where T : Component => (T)Add (typeof(T));

		internal Component Add (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.owner = this;
			components.Add (c);
			return c;
		}

		// Calls the method on each of this object's scripts that has it, private ones too.
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			Engine.Send (this, methodName, value);
		}

		// Both search the current scene only.
		public static GameObject Find (string name) => Engine.scene.Find (g => g.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => Engine.scene.Find (g => g.tag == tag);
	}

	public class Component : Object {
		internal GameObject owner;
		internal bool started;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public Renderer renderer => owner.renderer;
		public Collider collider => GetComponent<Collider> ();
		public AudioSource audio => GetComponent<AudioSource> ();
		public T GetComponent<T> () where T : Component => owner.GetComponent<T> ();
		public void SendMessage (string methodName, object value, SendMessageOptions options) => owner.SendMessage (methodName, value, options);
	}

	public class MonoBehaviour : Component {
		// Runs the routine to its first yield at once; the frame loop resumes it.
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.StartCoroutine (this, routine);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// A child keeps its place relative to its parent when the parent moves or turns.
	public class Transform : Component {
		Transform up;
		public Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get => up == null ? localPosition : up.position + up.rotation * localPosition;
			set => localPosition = up == null ? value : up.rotation.inverse * (value - up.position);
		}

		public Quaternion rotation {
			get => up == null ? localRotation : up.rotation * localRotation;
			set => localRotation = up == null ? value : up.rotation.inverse * value;
		}

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get => up;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				up = value;
				position = p;
				rotation = r;
			}
		}

		public void Rotate (Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler (eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class Renderer : Component {
		internal Material shared;
		bool own;

		// Reading gives this renderer its own copy, "NAME (Instance)", as the engine does.
		public Material material {
			get {
				if (!own && shared != null) {
					shared = new Material { name = shared.name + " (Instance)", color = shared.color };
					own = true;
				}
				return shared;
			}
			set {
				shared = value;
				own = false;
			}
		}
	}

	// An axis-aligned box centred on its object; the frame loop sends the trigger messages.
	public class Collider : Component {
		public Vector3 size = new Vector3 (1, 1, 1);
		public bool isTrigger;
	}

	public class Animation : Component {
		internal const float clipLength = 1;
		internal string clip;
		float since;

		public void Play (string animation)
		{
			clip = animation;
			since = Time.time;
		}

		public bool isPlaying => clip != null && Time.time < since + clipLength;
	}

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip)
		{
			Console.WriteLine ("sound " + clip.name);
		}
	}

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }

	public class Material : Object {
		public Color color = Color.white;
	}

	public class GUISkin : Object {
		public Font font;
		public GUIStyle box = new GUIStyle (), button = new GUIStyle (), label = new GUIStyle ();
	}

	public class GUIStyle {
		public int fontSize;
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public bool stretchHeight, stretchWidth;
		public GUIStyleState normal = new GUIStyleState ();
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public static class RenderSettings {
		public static Material skybox;
	}
}
