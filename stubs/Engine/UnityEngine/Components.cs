// Stand-in for UnityEngine's built-in components without an engine behind them: Camera (orthographic maths only),
// AudioSource, Animator, renderers, ParticleSystem, Rigidbody2D and colliders. They hold their values; nothing is
// drawn, played or simulated. Physics contacts are sent by the host (EngineHost.SendCollision / SendTrigger).
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		float? fixedAspect;
		public float aspect { get => fixedAspect ?? (float)Screen.width / Screen.height; set => fixedAspect = value; }

		// The first active camera tagged MainCamera, else the first active camera.
		public static Camera main
		{
			get
			{
				var all = Runtime.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Camera>()).Where(c => c.enabled && !c.destroyed).ToList();
				// Falls back to any active camera, unlike Unity, which returns null when no
				// enabled camera is tagged MainCamera.
				return all.FirstOrDefault(c => c.go.tag == "MainCamera") ?? all.FirstOrDefault();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var c = transform.position;
			return new Vector3(((w.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width, ((w.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		public void Play() { time = 0; }
		public void Stop() { time = 0; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class Animator : Behaviour
	{
		public void SetInteger(string name, int value) { }
		public void SetTrigger(string name) { }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;
		public void Simulate(float t, bool withChildren, bool restart) { }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float drag { get; set; }
		public float angularVelocity { get; set; }
		public void Sleep() { }
		public void WakeUp() { }
		/// <summary>
		/// Empty, like AddTorque, Sleep and WakeUp: velocity changes only when set, while in Unity
		/// a force changes it at the next physics step.
		/// </summary>
		public void AddForce(Vector2 f) { }
		public void AddTorque(float t) { }
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }
	public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }

	public struct ContactPoint2D { public Vector2 point { get; internal set; } }

	public class Collision2D
	{
		internal Collision2D(GameObject other, Vector2 point)
		{
			gameObject = other; collider = other.GetComponent<Collider2D>();
			contacts = new[] { new ContactPoint2D { point = point } };
		}
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
		public Collider2D collider { get; }
		public ContactPoint2D[] contacts { get; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
		/// <summary>
		/// Layer pairs are not recorded, unlike Unity; Raycast below also ignores its direction, so
		/// a collider near the origin is hit whichever way the ray points.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
		// No physics: a hit is the nearest active collider object within half a unit (scaled) of the origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D { collider = Runtime.HitTest(origin)?.GetComponents<Collider2D>().FirstOrDefault(c => c.enabled) };
	}
}
