// Stand-in for Unity's UnityEngine components: camera, sound (the speakers are standard error), animator,
// GUI texture, renderer, 2D colliders and bodies, layers, attributes and the debug log.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	// An orthographic camera: it sees orthographicSize up and down, and as far sideways as the screen's shape gives.
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		Vector3 HalfView() { return new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize); }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 half = HalfView();
			return transform.position + new Vector3((p.x / Screen.width * 2 - 1) * half.x, (p.y / Screen.height * 2 - 1) * half.y, p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 half = HalfView(), d = p - transform.position;
			return new Vector3(d.x / half.x / 2 + 0.5f, d.y / half.y / 2 + 0.5f, d.z);
		}
		internal bool Sees(Bounds b) {
			Vector3 half = HalfView(), d = b.center - transform.position;
			return Mathf.Abs(d.x) < half.x + b.extents.x && Mathf.Abs(d.y) < half.y + b.extents.y;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public void Play() { Console.Error.WriteLine("[speakers] " + clip.name); }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	// Plays one state, whose name and length the host gives, from the moment it wakes.
	public class Animator : Behaviour {
		public string state;
		public float length;
		float startTime;
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		void Awake() { startTime = Time.time; parameters = new Dictionary<string, object>(parameters); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo { name = Time.time - startTime < length ? state : null };
		}
	}

	public struct AnimatorStateInfo {
		internal string name;
		public bool IsName(string name) { return name == this.name; }
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}

	// Its bounds are its object's position and scale.
	public class Renderer : Component {
		internal bool seen;
		public Bounds bounds { get { return new Bounds { center = transform.position, extents = new Vector3(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y)) / 2 }; } }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public class Rigidbody2D : Component { }

	public class Collision2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		internal static readonly bool[,] ignored = new bool[32, 32];
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}
	}

	public static class LayerMask {
		// The layers' names, as the project's settings give them; the host sets them.
		public static string[] names = { "Default" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class HideInInspector : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum Space { World, Self }

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}
}
