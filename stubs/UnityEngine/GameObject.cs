// Stand-in for the Unity engine, not Unity itself: game objects, their components and transforms,
// with only the members that the scripts in src/ and the example's host part call.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class GameObject {
		/// <summary>
		/// The live objects, in the order they were made.
		/// </summary>
		public static readonly List<GameObject> all = new List<GameObject>();

		public string name;
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject FindGameObjectWithTag(string tag) {
			return all.Find(gameObject => gameObject.tag == tag);
		}

		public static GameObject FindWithTag(string tag) {
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// Calls the method of that name, private too, on each MonoBehaviour of this object.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component component in components.ToArray()) {
				if (component is MonoBehaviour && Call(component, methodName, value)) {
					received = true;
				}
			}
			if (!received) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal static bool Call(Component target, string methodName, object value = null) {
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return false;
			}
			object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { value };
			method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			return true;
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public enum Space { World, Self }

	/// <summary>
	/// Position is kept as the offset from the parent; rotation is one set of Euler angles.
	/// </summary>
	public class Transform : Component {
		public Transform parent;
		public Vector3 localScale = new Vector3(1, 1, 1);
		private Vector3 offset;
		private Vector3 eulerAngles;

		public Vector3 position {
			get { return parent == null ? offset : parent.position + offset; }
			set { offset = parent == null ? value : value - parent.position; }
		}

		public Vector3 localEulerAngles {
			get { return eulerAngles; }
			set { eulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public Quaternion rotation { get { return new Quaternion { eulerAngles = eulerAngles }; } }

		static float Wrap(float angle) {
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}

		public void Rotate(Vector3 eulers) {
			localEulerAngles = eulerAngles + eulers;
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.World ? translation : rotation * translation;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float density;
		private bool sleeping;

		public void SetDensity(float density) { this.density = density; }
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
	}

	/// <summary>
	/// Plays no sound: it prints "play NAME" and counts as playing for length seconds of Time.time.
	/// </summary>
	public class AudioSource : Component {
		public float length;
		private float endTime;

		public bool isPlaying { get { return Time.time < endTime; } }

		public void Play() {
			System.Console.WriteLine("play " + gameObject.name);
			endTime = Time.time + length;
		}

		public void Stop() {
			endTime = 0;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Component {
	}

	public class Camera : Component {
		public static Camera main {
			get {
				GameObject holder = GameObject.FindGameObjectWithTag("MainCamera");
				return holder == null ? null : holder.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// A perspective ray, 60 degrees of vertical field of view, from the camera's position
		/// along its forward axis turned by its Euler angles.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) {
			float scale = System.MathF.Tan(30f * Mathf.Deg2Rad) / (Screen.height / 2f);
			Vector3 direction = new Vector3((position.x - Screen.width / 2f) * scale, (position.y - Screen.height / 2f) * scale, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}
}
