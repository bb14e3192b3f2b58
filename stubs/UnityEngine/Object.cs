// Stand-in for the Unity engine: objects, components and the messages sent to them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		// Copies a scene object or a template, with its components, into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be copied here, whereas Unity also accepts a component. Child
			// objects are not copied. Each component is a shallow field copy, so its references
			// keep pointing at the original's objects, where Unity remaps references inside the
			// copied hierarchy.
			GameObject from = (GameObject)original;
			GameObject copy = new GameObject(from.name + "(Clone)");
			copy.tag = from.tag;
			copy.layer = from.layer;
			copy.components.Clear();
			foreach (Component c in from.components) {
				copy.components.Add(c.CopyTo(copy));
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// The object leaves the scene at the end of the frame.
		public static void Destroy(Object o) {
			// Destroying a component has no effect here. In Unity it removes that component.
			if (o is GameObject) {
				Scene.doomed.Add((GameObject)o);
			}
		}
	}

	// What GameObject and Component share: each reaches the components of one object.
	public abstract class SceneObject : Object {
		public abstract GameObject gameObject { get; }
		public string tag { get { return gameObject.tagName; } set { gameObject.tagName = value; } }
		public Transform transform { get { return (Transform)gameObject.components[0]; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() {
			foreach (Component c in gameObject.components) {
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(string type) {
			return gameObject.components.Find(c => c.GetType().Name == type);
		}

		// The object itself, then its children through Transform.parent.
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(gameObject, found);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		private static void Collect<T>(GameObject g, List<T> found) {
			foreach (Component c in g.components) {
				if (c is T) found.Add((T)(object)c);
			}
			foreach (GameObject child in Scene.objects) {
				if (child.transform.parent == g.transform) Collect(child, found);
			}
		}

		/// <summary>
		/// The options are ignored. With RequireReceiver and no receiving method nothing happens,
		/// where Unity logs an error.
		/// </summary>
		public void SendMessage(string method, SendMessageOptions options) {
			Scene.Send(gameObject, method);
		}

		public void SendMessage(string method, object value, SendMessageOptions options) {
			Scene.Send(gameObject, method, value);
		}
	}

	public class GameObject : SceneObject {
		internal List<Component> components = new List<Component>();
		internal string tagName = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			// Every object here gets a Renderer, so renderer is never null. In Unity a new
			// GameObject has only its Transform.
			AddComponent<Renderer>();
			Scene.objects.Add(this);
		}

		public override GameObject gameObject { get { return this; } }

		public static GameObject Find(string name) {
			return Scene.objects.Find(g => g.name == name);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		private Component AddComponent(Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!components.Exists(c => required.type.IsInstanceOfType(c))) AddComponent(required.type);
			}
			Component added = (Component)Activator.CreateInstance(type);
			added.owner = this;
			components.Add(added);
			return added;
		}

		internal void Remove() {
			destroyed = true;
			foreach (Component c in components) {
				c.destroyed = true;
			}
			Scene.objects.Remove(this);
		}
	}

	public class Component : SceneObject {
		internal GameObject owner;
		internal bool started;

		public override GameObject gameObject { get { return owner; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		internal virtual Component CopyTo(GameObject copy) {
			Component c = (Component)MemberwiseClone();
			c.owner = copy;
			c.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		// Runs to the first yield now, then on from the frame loop.
		public void StartCoroutine(IEnumerator routine) {
			Scene.Resume(new Scene.Routine { owner = this, steps = routine });
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		/// <summary>
		/// Positions stay in world space, and a child does not move with its parent as it would in
		/// Unity. Here parent only links children for GetComponentsInChildren.
		/// </summary>
		public Transform parent;

		public void Rotate(float x, float y, float z) {
			rotation = rotation * Quaternion.Euler(x, y, z);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		// Moves along the object's own axes.
		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}
	}

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();

		internal override Component CopyTo(GameObject copy) {
			Renderer r = (Renderer)base.CopyTo(copy);
			r.material = new Material();
			r.material.color = material.color;
			return r;
		}
	}

	public enum RigidbodyInterpolation { None, Interpolate }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public RigidbodyInterpolation interpolation;
	}

	// An axis-aligned box of the given size around its object.
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
		/// <summary>
		/// The box ignores the object's rotation and scale, both of which a Unity BoxCollider
		/// follows.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
		public Rigidbody attachedRigidbody { get { return rigidbody; } }
	}

	public class CharacterController : Collider {
		// Moves without being stopped, then reports each solid collider that it overlaps.
		public void Move(Vector3 motion) {
			// Unity's controller would instead be stopped by solid colliders or slide along them.
			transform.position = transform.position + motion;
			foreach (Collider other in Scene.Colliders()) {
				if (other.gameObject != gameObject && !other.isTrigger && bounds.Intersects(other.bounds)) {
					ControllerColliderHit hit = new ControllerColliderHit();
					hit.collider = other;
					hit.moveDirection = motion.normalized;
					SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class ControllerColliderHit {
		public Collider collider;
		public Vector3 moveDirection;
	}

	// Perspective, 60° vertical field of view, looking along +z from its position.
	public class Camera : Component {
		private static Vector2 HalfView(float depth) {
			float half = depth * (float)Math.Tan(Math.PI / 6);
			return new Vector2(half * Screen.width / Screen.height, half);
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 d = position - transform.position;
			Vector2 half = HalfView(d.z);
			return new Vector3(d.x / (2 * half.x) + 0.5f, d.y / (2 * half.y) + 0.5f, d.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector2 half = HalfView(position.z);
			return transform.position + new Vector3((position.x - 0.5f) * 2 * half.x, (position.y - 0.5f) * 2 * half.y, position.z);
		}
	}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("Sound " + clip.name);
		}
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
	}

	public class Texture : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
