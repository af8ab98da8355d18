// Stand-in for the Unity engine's physics queries: Physics.Raycast against the scene's box colliders.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			m_Direction = length > 0f ? direction * (1f / length) : direction;
		}

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Collider collider { get { return m_Collider; } }
	}

	public class Collider : Component
	{
		[SerializeField] private bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] private Vector3 m_Center = new Vector3(0f, 0f, 0f);
		[SerializeField] private Vector3 m_Size = new Vector3(1f, 1f, 1f);

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		// Distance along the ray to where it enters the box, or -1 (also when it starts inside).
		// Slab test in the box's local space; an affine map keeps the ray parameter, so it is the world distance.
		internal float Intersect(Ray ray)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float[] os = { o.x, o.y, o.z };
			float[] ds = { d.x, d.y, d.z };
			float[] cs = { m_Center.x, m_Center.y, m_Center.z };
			float[] hs = { Math.Abs(m_Size.x) * 0.5f, Math.Abs(m_Size.y) * 0.5f, Math.Abs(m_Size.z) * 0.5f };
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float min = cs[i] - hs[i];
				float max = cs[i] + hs[i];
				if (ds[i] == 0f)
				{
					if (os[i] < min || os[i] > max) return -1f;
					continue;
				}
				float t1 = (min - os[i]) / ds[i];
				float t2 = (max - os[i]) / ds[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) near = t1;
				if (t2 < far) far = t2;
			}
			return near <= far && near >= 0f ? near : -1f;
		}
	}

	public sealed class Physics
	{
		// Nearest hit among enabled box colliders on active objects.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (BoxCollider collider in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!collider.enabled) continue;
				float distance = collider.Intersect(ray);
				if (distance >= 0f && distance < best)
				{
					best = distance;
					hitInfo.m_Collider = collider;
				}
			}
			return hitInfo.m_Collider != null;
		}
	}
}
