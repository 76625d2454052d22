// Engine stand-in: a little rigidbody physics (forces, velocity, gravity, drag, constraints),
// run once a frame from the frame loop, with contacts: a body's own collider, taken as a sphere of
// its radius, against the other enabled colliders, taken as spheres (SphereCollider) or boxes, gets
// OnCollisionEnter when a contact begins and OnTriggerStay while a trigger overlaps (the body's
// scripts only; no bounce).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each step moves every active rigidbody first, then tests contacts on the new positions. The
	/// colliding pairs found in a step replace the touching set, so OnCollisionEnter goes out only
	/// in the first step of a contact. Trigger overlaps are not stored and get OnTriggerStay in
	/// every step they last.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, detectCollisions = true;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public RigidbodyConstraints constraints;
		Vector3 force;

		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f / mass; break;
				case ForceMode.Acceleration: force += f; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
			}
		}
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(f), mode);

		/// <summary>
		/// Angular velocity is never applied and the rotation freeze flags are never read, unlike
		/// Unity, which turns bodies.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic) { force = Vector3.zero; return; }
			velocity += (force + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			force = Vector3.zero;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * dt;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Casts a ray against the enabled colliders of active objects (boxes of size × scale around
		// their centre) and gives the nearest hit within the distance, skipping layers not in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default;
			float best = distance;
			foreach (Collider c in Engine.Objects.ToArray().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>()))
			{
				// Sphere, capsule and mesh colliders are cast against as this box too, unlike
				// Unity, which tests each collider's real shape.
				if (!c.enabled) continue;
				Transform t = c.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin) - c.center, d = t.InverseTransformDirection(ray.direction);
				Vector3 s = c.size / 2;
				float tmin = 0, tmax = best; int axis = -1; float sign = 1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < -s[i] || o[i] > s[i]) miss = true; continue; }
					float t1 = (-s[i] - o[i]) / d[i], t2 = (s[i] - o[i]) / d[i];
					float sg = -1;
					if (t1 > t2) { float x = t1; t1 = t2; t2 = x; sg = 1; }
					if (t1 > tmin) { tmin = t1; axis = i; sign = sg; }
					tmax = Mathf.Min(tmax, t2);
					if (tmin > tmax) miss = true;
				}
				// A ray that starts inside a collider does not hit it.
				if (miss || tmin > best || axis < 0) continue;
				best = tmin;
				Vector3 n = Vector3.zero;
				if (axis >= 0) n[axis] = d[axis] > 0 ? -1 : 1;
				hit = new RaycastHit { collider = c, distance = tmin, point = ray.GetPoint(tmin), normal = t.TransformDirection(n) };
			}
			return hit.collider != null;
		}

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Step()
		{
			Rigidbody[] bodies = Engine.Objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToArray();
			foreach (Rigidbody rb in bodies)
				if (!rb.destroyed) rb.Step(Time.fixedDeltaTime);
			var now = new HashSet<(Collider, Collider)>();
			Collider[] all = Engine.Objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToArray();
			foreach (Rigidbody rb in bodies)
			{
				Collider own = rb.GetComponent<Collider>();
				if (rb.destroyed || !rb.detectCollisions || own == null || !own.enabled) continue;
				Vector3 c = rb.transform.TransformPoint(own.center);
				foreach (Collider other in all)
				{
					if (!rb.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy || Within(other.transform, rb.transform)) continue;
					Transform t = other.transform;
					Vector3 local = t.InverseTransformPoint(c) - other.center, half = other.size / 2;
					// The nearest point of the other collider: a sphere of its radius, otherwise a box of its size.
					Vector3 q = other is SphereCollider ? (local.magnitude > other.radius ? local.normalized * other.radius : local)
						: new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
					if ((local - q).sqrMagnitude > own.radius * own.radius) continue;
					// No OnTriggerEnter or OnTriggerExit is ever sent, unlike Unity.
					if (own.isTrigger || other.isTrigger) { Send(rb.gameObject, "OnTriggerStay", other); continue; }
					now.Add((own, other));
					// No OnCollisionStay or OnCollisionExit follows, unlike Unity, and the other
					// object's scripts are not told.
					if (touching.Contains((own, other))) continue;
					Vector3 point = t.TransformPoint(q + other.center);
					var contact = new ContactPoint { point = point, normal = (c - point).normalized, thisCollider = own, otherCollider = other };
					Send(rb.gameObject, "OnCollisionEnter", new Collision { collider = other, contacts = new[] { contact }, relativeVelocity = rb.velocity });
				}
			}
			touching = now;
		}

		static bool Within(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		static void Send(GameObject g, string message, object arg)
		{
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
				if (m.enabled && g.activeInHierarchy) Engine.Call(m, message, arg);
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight, fogColor;
		public static float fogStartDistance, fogEndDistance, fogDensity;
		public static bool fog;
		public static Material skybox;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material[] materials = new Material[0];
		public Material sharedMaterial;
	}
	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}
	public class Skybox : Behaviour { public Material material; }
	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; }
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		/// <summary>
		/// The name is ignored and true comes back, unlike Unity, which returns false when no clip
		/// of that name exists.
		/// </summary>
		public bool Play(string name) => Play();
		public void Stop() { isPlaying = false; }
	}

	// Sound keeps its state and plays nothing; a clip plays for its length unless it loops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop, mute, playOnAwake = true;
		bool playing;
		float started;
		public bool isPlaying => playing && clip != null && (loop || Time.time - started < clip.length);
		public void Play() { playing = clip != null; started = Time.time; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float v) { }
	}
}

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center, size = Vector3.one;
		public float radius = 0.5f;
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { }
	public class MeshCollider : Collider { }

	// Particles keep their settings and count what they emit; nothing is drawn.
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f, startSpeed = 5f, startLifetime = 5f, startSize = 1f;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true;
		public int emitted;
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { emitted += count; }
	}
}

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) => origin + direction * d;
	}
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}
	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}
	public class Collision
	{
		public ContactPoint[] contacts;
		public Collider collider;
		public Transform transform => collider?.transform;
		public GameObject gameObject => collider?.gameObject;
		public Vector3 relativeVelocity;
	}
	public class ParticleEmitter : Component
	{
		public bool emit;
		public float minEmission, maxEmission, minEnergy, maxEnergy;
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}
}
