// Stand-in for Unity's player loop: scenes, frames, invokes, 2D physics and visibility, with Time, Input,
// Application and Screen. The host (example/) registers the scenes, sets the input and calls Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		// The scenes by index, each with what builds it.
		public static List<(string name, Action build)> scenes = new List<(string, Action)>();
		// The objects of the loaded scene; a prefab is an object taken out of this list.
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static bool building;
		internal static int nextLevel = -1;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<GameObject> Live { get { return objects.Where(g => g.activeInHierarchy); } }

		// Calls the component's method of that name, of any access; false when it has none. An exception is
		// written to standard error and the frame goes on, as in Unity.
		internal static bool Call(Component c, string name, object value = null) {
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
			return m != null;
		}

		static bool Runs(Behaviour b) { return b.enabled && !b.gone && b.gameObject.activeInHierarchy; }

		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			List<MonoBehaviour> behaviours = Live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && Runs(b)) {
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in behaviours) if (Runs(b)) Call(b, "FixedUpdate");
			Physics();
			foreach (MonoBehaviour b in behaviours) if (Runs(b)) Call(b, "Update");
			foreach (var i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList()) {
				invokes.Remove(i);
				if (!i.behaviour.gone) Call(i.behaviour, i.method);
			}
			Camera camera = Camera.main;
			foreach (Renderer r in Live.SelectMany(g => g.components).OfType<Renderer>().ToList()) {
				bool seen = camera != null && camera.Sees(r.bounds);
				if (r.seen && !seen) r.gameObject.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
				r.seen = seen;
			}
			foreach (GameObject g in doomed.ToList()) Kill(g);
			doomed.Clear();
			if (nextLevel >= 0) Load();
		}

		// Boxes that start to overlap meet once; a body is pushed out of a solid box that has no body.
		static void Physics() {
			List<BoxCollider2D> boxes = Live.SelectMany(g => g.components).OfType<BoxCollider2D>().ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider2D a = boxes[i], b = boxes[j];
					if (Physics2D.ignored[a.gameObject.layer, b.gameObject.layer]) continue;
					Vector3 d = b.transform.position - a.transform.position, reach = Extent(a) + Extent(b);
					float overlapX = reach.x - Mathf.Abs(d.x), overlapY = reach.y - Mathf.Abs(d.y);
					if (overlapX <= 0 || overlapY <= 0) continue;
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					if (!touching.Contains((a, b))) {
						if (trigger) {
							a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
							b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
						} else {
							a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b }, SendMessageOptions.DontRequireReceiver);
							b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a }, SendMessageOptions.DontRequireReceiver);
						}
					}
					bool aBody = a.GetComponent<Rigidbody2D>() != null;
					if (!trigger && aBody != (b.GetComponent<Rigidbody2D>() != null)) {
						Vector3 push = overlapX < overlapY ? new Vector3(Math.Sign(d.x) * overlapX, 0) : new Vector3(0, Math.Sign(d.y) * overlapY);
						if (aBody) a.transform.position -= push;
						else b.transform.position += push;
					}
				}
			touching = now;
		}

		static Vector3 Extent(BoxCollider2D box) {
			Vector3 scale = box.transform.localScale;
			return new Vector3(box.size.x * Mathf.Abs(scale.x), box.size.y * Mathf.Abs(scale.y)) / 2;
		}

		static void Kill(GameObject g) {
			if (g.destroyed) return;
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components) Call(c, "OnDestroy");
			foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
		}

		// Destroys the scene, builds the next one, then wakes it once every field is set.
		static void Load() {
			foreach (GameObject g in objects.ToList()) Kill(g);
			Application.loadedLevel = nextLevel;
			nextLevel = -1;
			building = true;
			scenes[Application.loadedLevel].build();
			building = false;
			foreach (Component c in objects.SelectMany(g => g.components).ToList()) Call(c, "Awake");
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Input {
		// What the host sets: axis values by name, and how many pads are plugged.
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static int pads;
		static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

		// The button is down during the next frame only.
		public static void Press(string buttonName) { pressed.Add(buttonName); }
		internal static void NextFrame() {
			down = pressed;
			pressed = new HashSet<string>();
		}

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static string[] GetJoystickNames() { return Enumerable.Range(1, pads).Select(i => "Controller " + i).ToArray(); }
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }
		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) { Engine.nextLevel = index; }
		public static void LoadLevel(string name) { LoadLevel(Engine.scenes.FindIndex(s => s.name == name)); }
	}

	public static class Screen {
		public static int width = 640, height = 480;
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}
}
