// Stand-in for Unity's built-in components: camera and raycasts (real geometry against collider boxes),
// colliders, rigidbodies that the engine loop moves by their velocity, collisions the host reports, and
// renderers, texts, particles, lights and audio sources that hold their state. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.s_objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p_screen)
		{
			float nx = p_screen.x / Screen.width * 2 - 1, ny = p_screen.y / Screen.height * 2 - 1;
			Vector3 local = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 p_world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p_world - transform.position);
			float nx = local.x / (local.z * TanHalf * Aspect), ny = local.y / (local.z * TanHalf);
			return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, local.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		/// <summary>World box around the collider's corners.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 half = LocalSize * 0.5f;
				Bounds b = new Bounds();
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = LocalCenter + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					Vector3 p = transform.TransformPoint(corner);
					if (i == 0) { b.min = p; b.max = p; continue; }
					b.min = new Vector3(Math.Min(b.min.x, p.x), Math.Min(b.min.y, p.y), Math.Min(b.min.z, p.z));
					b.max = new Vector3(Math.Max(b.max.x, p.x), Math.Max(b.max.y, p.y), Math.Max(b.max.z, p.z));
				}
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	/// <summary>A box around a sphere of the given radius (scaled by the transform).</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * (radius * 2); } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public enum ForceMode { Force, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionY = 4,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	/// <summary>Holds velocity and mass; added forces are kept and change the velocity at the next fixed step, as the
	/// engine's. The engine loop moves the body by its velocity in each fixed step (after gravity when useGravity),
	/// except along frozen position axes; a body moving down onto a collider without a rigidbody stops on its top.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		Vector3 m_pendingVelocity, m_pendingAngularVelocity;

		public void AddForce(Vector3 p_force, ForceMode p_mode = ForceMode.Force) { m_pendingVelocity += Change(p_force, p_mode); }
		public void AddForce(float x, float y, float z, ForceMode p_mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), p_mode); }

		/// <summary>Changes the angular velocity at the next fixed step; the mass stands in for the inertia tensor.</summary>
		public void AddTorque(float x, float y, float z, ForceMode p_mode = ForceMode.Force) { m_pendingAngularVelocity += Change(new Vector3(x, y, z), p_mode); }

		/// <summary>Pushes away from the centre (pulls when the force is negative), falling off linearly to zero at the
		/// radius; a radius of 0 applies the full force at any distance.</summary>
		public void AddExplosionForce(float p_force, Vector3 p_position, float p_radius)
		{
			Vector3 away = transform.position - p_position;
			float distance = away.magnitude;
			if (p_radius > 0 && distance > p_radius) return;
			float scale = p_radius > 0 ? 1 - distance / p_radius : 1;
			AddForce(away.normalized * (p_force * scale));
		}

		Vector3 Change(Vector3 p_force, ForceMode p_mode)
		{
			switch (p_mode)
			{
			case ForceMode.Impulse: return p_force * (1 / mass);
			case ForceMode.VelocityChange: return p_force;
			default: return p_force * (Engine.FixedStep / mass); // a force acts for one fixed step, from Update too
			}
		}

		internal void Step(float p_seconds)
		{
			velocity += m_pendingVelocity;
			angularVelocity += m_pendingAngularVelocity;
			m_pendingVelocity = m_pendingAngularVelocity = Vector3.zero;
			if (useGravity) velocity += Physics.gravity * p_seconds;
			int frozen = (int)constraints;
			if ((frozen & 2) != 0) velocity.x = 0;
			if ((frozen & 4) != 0) velocity.y = 0;
			if ((frozen & 8) != 0) velocity.z = 0;
			transform.position += velocity * p_seconds;
			if (velocity.y < 0 && collider != null) Land(velocity.y * p_seconds);
		}

		/// <summary>Puts the body on top of a still collider whose top its bottom has just passed (p_drop, negative),
		/// where its centre is over that collider.</summary>
		void Land(float p_drop)
		{
			Bounds own = collider.bounds;
			Vector3 centre = own.center;
			foreach (Collider c in Physics.Colliders())
			{
				Bounds b = c.bounds;
				if (c.isTrigger || c.rigidbody != null || centre.x < b.min.x || centre.x > b.max.x || centre.z < b.min.z || centre.z > b.max.z
					|| own.min.y > b.max.y || own.min.y - p_drop < b.max.y - 0.001f) continue;
				transform.position += new Vector3(0, b.max.y - own.min.y, 0);
				velocity.y = 0;
				return;
			}
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
	}

	public class FixedJoint : Joint { }

	public struct ContactPoint
	{
		public ContactPoint(Vector3 p_point, Vector3 p_normal)
		{
			point = p_point;
			normal = p_normal;
		}

		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }
	}

	/// <summary>A contact with another collider, as the host reports it (sent with OnCollisionEnter).</summary>
	public class Collision
	{
		public Collision(Collider p_collider, Vector3 p_relativeVelocity, ContactPoint[] p_contacts)
		{
			collider = p_collider;
			relativeVelocity = p_relativeVelocity;
			contacts = p_contacts;
		}

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.rigidbody; } }
		public Vector3 relativeVelocity { get; private set; }
		public ContactPoint[] contacts { get; private set; }
	}

	public static class Physics
	{
		static readonly Vector3 s_defaultGravity = new Vector3(0, -9.81f, 0);
		public static Vector3 gravity = s_defaultGravity;

		internal static void Restart() { gravity = s_defaultGravity; }

		/// <summary>Nearest enabled collider of an active object along the ray; colliders around the origin are not hit.</summary>
		public static bool Raycast(Ray p_ray, out RaycastHit p_hit)
		{
			p_hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				if (b.Contains(p_ray.origin)) continue;
				float d = b.Intersect(p_ray);
				if (d >= 0 && d < best)
				{
					best = d;
					p_hit.collider = c;
					p_hit.distance = d;
					p_hit.point = p_ray.origin + p_ray.direction * d;
				}
			}
			return p_hit.collider != null;
		}

		public static bool Raycast(Vector3 p_origin, Vector3 p_direction, out RaycastHit p_hit)
		{
			return Raycast(new Ray(p_origin, p_direction), out p_hit);
		}

		/// <summary>Enabled colliders of active objects whose box comes within the radius of the centre.</summary>
		public static Collider[] OverlapSphere(Vector3 p_center, float p_radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders())
				if ((c.bounds.ClosestPoint(p_center) - p_center).magnitude <= p_radius) found.Add(c);
			return found.ToArray();
		}

		/// <summary>A contact filter; contacts come from the host here, so nothing is kept.</summary>
		public static void IgnoreCollision(Collider p_a, Collider p_b) { }

		internal static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.s_objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled) all.Add(c);
			return all;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		Vector2 m_textureOffset;
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Vector2 GetTextureOffset(string p_property) { return m_textureOffset; }
		public void SetTextureOffset(string p_property, Vector2 p_offset) { m_textureOffset = p_offset; }
		public void SetFloat(string p_property, float p_value) { m_floats[p_property] = p_value; }

		/// <summary>0 for a property never set.</summary>
		public float GetFloat(string p_property)
		{
			float value;
			return m_floats.TryGetValue(p_property, out value) ? value : 0;
		}

		internal Material Copy()
		{
			Material copy = new Material { name = name, color = color, m_textureOffset = m_textureOffset };
			foreach (KeyValuePair<string, float> pair in m_floats) copy.m_floats[pair.Key] = pair.Value;
			return copy;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		/// <summary>The same material here: every renderer holds its own.</summary>
		public Material sharedMaterial { get { return material; } }
	}

	/// <summary>Holds the points and widths it is given.</summary>
	public class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[2];
		float m_startWidth = 1, m_endWidth = 1;

		public void SetPosition(int p_index, Vector3 p_position)
		{
			if (p_index >= m_positions.Length) Array.Resize(ref m_positions, p_index + 1);
			m_positions[p_index] = p_position;
		}

		public void SetWidth(float p_start, float p_end)
		{
			m_startWidth = p_start;
			m_endWidth = p_end;
		}
	}

	public class ParticleEmitter : Component
	{
		public float maxEnergy = 3;
	}

	public class ParticleSystem : Component
	{
		public float duration = 5;
	}

	public class GUIElement : Behaviour { }

	/// <summary>A screen text; its colour is its material's colour.</summary>
	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material = new Material();
		public Color color { get { return material.color; } set { material.color = value; } }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	/// <summary>A sound asset: its name and length in seconds.</summary>
	public class AudioClip : Object
	{
		public AudioClip(string p_name, float p_length)
		{
			name = p_name;
			length = p_length;
		}

		public float length { get; private set; }
	}

	/// <summary>Holds its clip and settings; Play marks it playing until Stop or Pause (nothing is heard, so a clip never ends).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public float panLevel = 1;
		public float spread;
		public float minDistance = 1;
		public float maxDistance = 500;

		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
}
