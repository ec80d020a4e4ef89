// Stand-in for Unity's built-in components: camera and raycasts (real geometry against collider boxes),
// colliders, renderers, lights and audio sources that hold their state. Nothing is drawn or heard.
using System;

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

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>Nearest enabled collider of an active object along the ray.</summary>
		public static bool Raycast(Ray p_ray, out RaycastHit p_hit)
		{
			p_hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Engine.s_objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					if (!c.enabled) continue;
					float d = c.bounds.Intersect(p_ray);
					if (d >= 0 && d < best) { best = d; p_hit.collider = c; p_hit.distance = d; }
				}
			}
			return p_hit.collider != null;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		Vector2 m_textureOffset;
		public Vector2 GetTextureOffset(string p_property) { return m_textureOffset; }
		public void SetTextureOffset(string p_property, Vector2 p_offset) { m_textureOffset = p_offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}
}
