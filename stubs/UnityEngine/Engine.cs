// Stand-in for the Unity engine, not Unity itself: input, time, screen, console, physics queries
// and the player loop, with only the members that the scripts in src/ and the example's host
// part call. Nothing is drawn or simulated.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.UI {
}

namespace UnityEngine {

	public struct Touch {
		public Vector2 position;
	}

	public enum KeyCode { Escape, F9 }

	/// <summary>
	/// The host sets the input; a button or key counts as down only in the frame it was pressed.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition;
		private static readonly bool[] buttons = new bool[3];
		private static readonly HashSet<int> buttonsDown = new HashSet<int>();
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static float GetAxis(string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static void SetMouseButton(int button, bool held) {
			if (held && !buttons[button]) {
				buttonsDown.Add(button);
			}
			buttons[button] = held;
		}

		public static void SetTouches(params Vector2[] positions) {
			touches = Array.ConvertAll(positions, position => new Touch { position = position });
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void EndFrame() {
			buttonsDown.Clear();
			keysDown.Clear();
		}

		internal static void Reset() {
			EndFrame();
			mousePosition = Vector3.zero;
			Array.Clear(buttons);
			axes.Clear();
			touches = new Touch[0];
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	public static class Screen {
		public static int width;
		public static int height;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class GUI {
		/// <summary>
		/// Writes the box's text as a line instead of drawing it.
		/// </summary>
		public static void Box(Rect position, string text) { Console.WriteLine(text); }
	}

	public static class Application {
		public static bool isQuitting { get; internal set; }

		public static void Quit() { isQuitting = true; }

		/// <summary>
		/// There is no renderer: the file is a blank one pixel PNG.
		/// </summary>
		public static void CaptureScreenshot(string filename) {
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg=="));
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Transform transform;
		public float distance;
	}

	/// <summary>
	/// Rays meet the axis-aligned box, position +/- localScale / 2, of each object with a BoxCollider.
	/// </summary>
	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0) {
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		/// <summary>
		/// The hits come nearest first.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = ~0) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject gameObject in GameObject.all) {
				if (gameObject.GetComponent<BoxCollider>() == null || (layerMask & (1 << gameObject.layer)) == 0) {
					continue;
				}
				Vector3 min = gameObject.transform.position - gameObject.transform.localScale * 0.5f;
				Vector3 max = gameObject.transform.position + gameObject.transform.localScale * 0.5f;
				float near = 0;
				float far = maxDistance;
				for (int axis = 0; axis < 3; axis++) {
					if (ray.direction[axis] == 0) {
						if (ray.origin[axis] < min[axis] || ray.origin[axis] > max[axis]) {
							far = -1;
						}
						continue;
					}
					float enter = (min[axis] - ray.origin[axis]) / ray.direction[axis];
					float exit = (max[axis] - ray.origin[axis]) / ray.direction[axis];
					near = Math.Max(near, Math.Min(enter, exit));
					far = Math.Min(far, Math.Max(enter, exit));
				}
				if (near <= far) {
					hits.Add(new RaycastHit { point = ray.GetPoint(near), transform = gameObject.transform, distance = near });
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	/// <summary>
	/// The engine's part: one call runs one frame over the MonoBehaviours of the live objects.
	/// </summary>
	public static class PlayerLoop {
		private static readonly string[] frameMessages = { "FixedUpdate", "Update", "LateUpdate", "OnGUI" };

		public static void RunFrame(float deltaTime) {
			if (Application.isQuitting) {
				return;
			}
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in GameObject.all.ToArray()) {
				foreach (Component component in gameObject.components) {
					if (component is MonoBehaviour behaviour) {
						behaviours.Add(behaviour);
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.started) {
					behaviour.started = true;
					GameObject.Call(behaviour, "Start");
				}
			}
			foreach (string message in frameMessages) {
				foreach (MonoBehaviour behaviour in behaviours) {
					GameObject.Call(behaviour, message);
				}
			}
			Input.EndFrame();
		}

		/// <summary>
		/// An empty world: no objects, no input, time 0, not quitting.
		/// </summary>
		public static void Reset() {
			GameObject.all.Clear();
			Input.Reset();
			Time.time = 0;
			Application.isQuitting = false;
		}
	}
}
