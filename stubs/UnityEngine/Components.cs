// Stand-in for Unity's built-in components and assets: Camera (orthographic), Renderer/MeshRenderer, MeshFilter,
// Mesh, Material, Texture, Sprite, Shader, AudioClip, AudioSource, Animator, ParticleSystem, the 2D colliders and
// Rigidbody2D with Physics2D (circle overlap and ray queries on layers; bodies move by their velocity, no
// collisions). Art is blank: textures are 1024x1024 and nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 1024;
		public int height { get; set; } = 1024;
	}
	public sealed class Texture2D : Texture { }
	public sealed class Sprite : Object { }
	public sealed class AudioClip : Object { }

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, whose Shader.Find returns null
		/// when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Shader shader { get; set; }
	}

	public sealed class Mesh : Object
	{
		/// <summary>
		/// A new mesh here already holds a unit quad with its uv, unlike Unity, where a new Mesh
		/// has no vertices.
		/// </summary>
		public Vector3[] vertices { get; set; } = { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f) };
		public Vector2[] uv { get; set; } = { new Vector2(0f, 0f), new Vector2(1f, 1f), new Vector2(1f, 0f), new Vector2(0f, 1f) };
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh { name = "Quad" }); } set { m_Mesh = value; } }
	}

	public class Renderer : Component
	{
		[SerializeField] Material m_Material;
		bool m_ownMaterial;
		/// <summary>Like Unity, the first read makes this renderer's own copy of its material.</summary>
		public Material material
		{
			get
			{
				if (m_Material == null) m_Material = new Material { name = "Default-Material", mainTexture = new Texture2D { name = "blank" } };
				else if (!m_ownMaterial) m_Material = (Material)Instantiate(m_Material);
				m_ownMaterial = true;
				return m_Material;
			}
			set { m_Material = value; m_ownMaterial = true; }
		}
	}
	public class MeshRenderer : Renderer { }

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 1f;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / unit + Screen.width / 2f, (position.y - c.y) / unit + Screen.height / 2f, position.z - c.z);
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip clip { get; set; }
		/// <summary>
		/// Both do nothing in this stub, unlike Unity, where they play the clip.
		/// </summary>
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { m_bools[name] = value; }
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 1f;
		public MainModule main { get { return new MainModule { m_duration = duration }; } }
		public struct MainModule
		{
			internal float m_duration;
			public float duration { get { return m_duration; } }
		}
	}

	//------------------------------------------------------ 2D physics
	public class Collider2D : Behaviour { }

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}
	}

	[Flags]
	public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

	/// <summary>A static wall: bodies with a circle collider do not move into it.</summary>
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		/// <summary>The distance from a point to the box (0 inside).</summary>
		internal float Gap(Vector2 center)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float hx = Math.Abs(size.x * s.x) / 2f, hy = Math.Abs(size.y * s.y) / 2f;
			float dx = Math.Max(Math.Abs(center.x - p.x) - hx, 0f), dy = Math.Max(Math.Abs(center.y - p.y) - hy, 0f);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
	}

	public sealed class Rigidbody2D : Component
	{
		/// <summary>Linear drag: the velocity decays by 1/(1 + dt*drag) each step.</summary>
		public float drag;
		public Vector2 velocity { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics2D
	{
		internal static void Simulate(float dt)
		{
			List<BoxCollider2D> walls = Colliders<BoxCollider2D>(~0);
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body == null || body.m_destroyed) continue;
				// Bodies here get no gravity and are stopped only by box walls, unlike Unity,
				// where a dynamic body falls under gravity and collides with any collider.
				body.velocity = body.velocity * (1f / (1f + dt * body.drag));
				Vector3 p = go.transform.position;
				CircleCollider2D circle = go.GetComponent<CircleCollider2D>();
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) == 0 && !Blocked(circle, new Vector2(p.x + body.velocity.x * dt, p.y), walls)) p.x += body.velocity.x * dt;
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) == 0 && !Blocked(circle, new Vector2(p.x, p.y + body.velocity.y * dt), walls)) p.y += body.velocity.y * dt;
				go.transform.position = p;
			}
		}

		static bool Blocked(CircleCollider2D circle, Vector2 to, List<BoxCollider2D> walls)
		{
			if (circle == null) return false;
			Vector2 from = circle.transform.position;
			foreach (BoxCollider2D box in walls)
			{
				float gap = box.Gap(to);
				if (gap < circle.WorldRadius && gap < box.Gap(from)) return true;
			}
			return false;
		}

		static List<T> Colliders<T>(int layerMask) where T : Collider2D
		{
			var list = new List<T>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (T c in go.GetComponents<T>()) if (c.enabled) list.Add(c);
			}
			return list;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			// Only circle colliders are found here, unlike Unity, which also tests boxes and other
			// shapes.
			foreach (CircleCollider2D c in Colliders<CircleCollider2D>(layerMask))
				if (((Vector2)c.transform.position - point).magnitude <= c.WorldRadius + radius) return c;
			return null;
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (CircleCollider2D c in Colliders<CircleCollider2D>(layerMask))
			{
				Vector2 center = c.transform.position;
				Vector2 rel = center - origin;
				float along = Mathf.Clamp(rel.x * dir.x + rel.y * dir.y, 0f, distance);
				Vector2 closest = origin + dir * along;
				// distance here is how far along the ray the point nearest the centre lies, not
				// the distance to where the ray meets the circle's edge, as Unity gives.
				if ((center - closest).magnitude <= c.WorldRadius) hits.Add(new RaycastHit2D { collider = c, distance = along });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
