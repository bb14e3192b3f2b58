// Stand-in for the Unity engine: the scene, its frame loop with physics, and the input, files,
// screen and speaker it reaches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Scene {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		private static List<Routine> routines = new List<Routine>();
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wake;
		}

		// Runs one frame of the given length with one line of input.
		public static void Frame(float deltaTime, string input) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.Read(input);
			// Awake and Start of newly added behaviours wait for the next frame here, and both run
			// before physics. Unity runs Awake as soon as the component is added.
			List<MonoBehaviour> fresh = Behaviours().FindAll(b => !b.started);
			foreach (MonoBehaviour b in fresh) {
				b.started = true;
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in fresh) {
				Call(b, "Start");
			}
			Physics(deltaTime);
			Broadcast("Update");
			foreach (Routine r in routines.ToArray()) {
				if (Time.time >= r.wake) Resume(r);
			}
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			foreach (GameObject g in doomed) {
				g.Remove();
			}
			doomed.Clear();
		}

		// Empties the scene and forgets the held buttons.
		public static void Clear() {
			foreach (GameObject g in objects.ToArray()) {
				g.Remove();
			}
			doomed.Clear();
			routines.Clear();
			touching.Clear();
			Input.Read("");
			Input.Read("");
		}

		private static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in objects) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
				}
			}
			return all;
		}

		private static void Broadcast(string method) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && !b.destroyed) Call(b, method);
			}
		}

		internal static void Send(GameObject g, string method, params object[] args) {
			foreach (Component c in g.components.ToArray()) {
				Call(c, method, args);
			}
		}

		// Reaches public and private methods by name, as the engine's messages do.
		private static void Call(Component c, string method, params object[] args) {
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (m.Name == method && m.GetParameters().Length == args.Length) {
					m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				}
			}
		}

		internal static void Resume(Routine r) {
			routines.Remove(r);
			if (!r.owner || !r.steps.MoveNext()) return;
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.wake = Time.time + (wait == null ? 0 : wait.seconds);
			routines.Add(r);
		}

		internal static List<Collider> Colliders() {
			List<Collider> all = new List<Collider>();
			foreach (GameObject g in objects) {
				foreach (Component c in g.components) {
					if (c is Collider && ((Collider)c).enabled) all.Add((Collider)c);
				}
			}
			return all;
		}

		// Moves bodies by their velocity, then reports the pairs that start to overlap.
		private static void Physics(float deltaTime) {
			foreach (GameObject g in objects) {
				Rigidbody body = g.rigidbody;
				if (body && !body.isKinematic) g.transform.position = g.transform.position + body.velocity * deltaTime;
			}
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					bool moving = a.attachedRigidbody || b.attachedRigidbody || a is CharacterController || b is CharacterController;
					if (a.gameObject == b.gameObject || !moving || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger) {
						Send(a.gameObject, "OnTriggerEnter", b);
						Send(b.gameObject, "OnTriggerEnter", a);
					} else {
						Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			}
			touching = now;
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	// Set once a frame from a line of names: `Name` holds a button, `Name=value` sets an axis.
	public static class Input {
		private static HashSet<string> held = new HashSet<string>();
		private static HashSet<string> last = new HashSet<string>();
		private static Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void Read(string line) {
			last = held;
			held = new HashSet<string>();
			axes.Clear();
			foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				string[] parts = word.Split('=');
				if (parts.Length == 1) {
					held.Add(word);
					continue;
				}
				float value = float.Parse(parts[1], CultureInfo.InvariantCulture);
				axes[parts[0]] = value;
				if (value != 0) held.Add(parts[0]);
			}
		}

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return held.Contains(name) && !last.Contains(name); }

		/// <summary>
		/// The axis gives the line's value as written, without the smoothing of Unity's default
		/// keyboard axes. A name not on the line gives 0.
		/// </summary>
		public static float GetAxis(string name) {
			float value;
			axes.TryGetValue(name, out value);
			return value;
		}
	}

	// Loads Resources/<path>.<extension> from beside the program.
	public static class Resources {
		public static Object Load(string path) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0) return null;
			string extension = Path.GetExtension(files[0]);
			Object loaded;
			if (extension == ".png") {
				loaded = new Texture();
			} else if (extension == ".ttf") {
				loaded = new Font();
			} else if (extension == ".wav") {
				loaded = new AudioClip();
			} else if (extension == ".prefab") {
				// A template: not in the scene, only its copies are.
				GameObject template = new GameObject("");
				// The prefab file's contents are never read. The template holds only a Transform
				// and a Renderer until code adds components, whereas Unity returns the saved
				// prefab.
				Scene.objects.Remove(template);
				loaded = template;
			} else {
				return null;
			}
			loaded.name = Path.GetFileNameWithoutExtension(files[0]);
			return loaded;
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static bool showCursor = true;
	}

	public static class Application {
		public static void LoadLevel(int level) {
			// This only empties the scene. Unity would also load the level's objects, so here the
			// frame loop afterwards runs on nothing.
			Scene.Clear();
			Console.WriteLine("Level " + level + " loaded");
		}
	}

	// Prints a line for each thing drawn: what it is and where.
	public static class GUI {
		public static Matrix4x4 matrix;
		private static Vector2 shift;

		public static void Label(Rect position, string text, GUIStyle style) {
			Draw("Label", position, style.alignment + " " + text);
		}

		public static void DrawTexture(Rect position, Texture image) {
			Draw("Texture", position, image.name);
		}

		private static void Draw(string kind, Rect r, string what) {
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.#}, {2:0.#}, {3:0.#}, {4:0.#}) {5}", kind, r.x + shift.x, r.y + shift.y, r.width, r.height, what));
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) {
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
			shift = new Vector2(position.x + viewRect.x - scrollPosition.x, position.y + viewRect.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView() {
			shift = Vector2.zero;
		}
	}

	public static class GUILayout {
		/// <summary>
		/// These do no layout here, where Unity would arrange the enclosed controls.
		/// </summary>
		public static void BeginVertical() { }
		public static void EndVertical() { }
	}

	public enum TextAnchor { UpperLeft, MiddleLeft, MiddleRight }

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;

		public Vector2 CalcSize(GUIContent content) {
			// Size is estimated from the font size, not measured from glyphs as in Unity. For
			// example, size 20 and "abc" give 36 by 25.
			return new Vector2(fontSize * 0.6f * content.text.Length, fontSize * 1.25f);
		}
	}

	public class GUIContent {
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
}
