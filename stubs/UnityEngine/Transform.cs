// Stand-in for the Unity engine's Transform and RectTransform: ordered hierarchy with real TRS maths (Euler order Z, X, Y).
using System;
using System.Collections.Generic;
using NQuaternion = System.Numerics.Quaternion;
using NVector3 = System.Numerics.Vector3;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 m_localPosition;
		internal NQuaternion m_localRotation = NQuaternion.Identity;
		internal Vector3 m_localScale = new Vector3(1f, 1f, 1f);
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 position
		{
			get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Vector3 localEulerAngles { get { return ToEuler(m_localRotation); } set { m_localRotation = FromEuler(value); } }

		public Vector3 eulerAngles
		{
			get { return ToEuler(WorldRotation); }
			set { m_localRotation = (object)m_parent == null ? FromEuler(value) : NQuaternion.Inverse(m_parent.WorldRotation) * FromEuler(value); }
		}

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public Transform root => (object)m_parent == null ? this : m_parent.root;
		public int childCount => m_children.Count;
		public Transform GetChild(int index) => m_children[index];

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_localPosition + Rotate(m_localRotation, Scale(m_localScale, position));
			return (object)m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if ((object)m_parent != null) position = m_parent.InverseTransformPoint(position);
			Vector3 p = Rotate(NQuaternion.Inverse(m_localRotation), position - m_localPosition);
			return Divide(p, m_localScale);
		}

		public void Rotate(Vector3 eulers) { m_localRotation = m_localRotation * FromEuler(eulers); }

		public void SetParent(Transform p) { SetParent(p, true); }

		// worldPositionStays: keep world position, rotation and (approximately, as Unity) scale; else keep local TRS.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p != null && p.m_destroyed) p = null;
			if (ReferenceEquals(p, m_parent)) return;
			Vector3 worldPosition = position;
			NQuaternion worldRotation = WorldRotation;
			Vector3 worldScale = LossyScale;
			bool wasActive = m_gameObject.activeInHierarchy;
			if ((object)m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if ((object)p != null)
			{
				p.m_children.Add(this);
				if (!m_gameObject.m_asset) m_gameObject.SetPersistent(p.m_gameObject.m_persistent);
			}
			if (worldPositionStays)
			{
				m_localRotation = (object)p == null ? worldRotation : NQuaternion.Inverse(p.WorldRotation) * worldRotation;
				m_localScale = (object)p == null ? worldScale : Divide(worldScale, p.LossyScale);
				position = worldPosition;
			}
			UnityPlayer.ActiveChanged(m_gameObject, wasActive);
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform is left unchanged here, whereas Unity reorders root objects among
			// the scene's roots.
			if ((object)m_parent == null) return;
			List<Transform> siblings = m_parent.m_children;
			siblings.Remove(this);
			siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
		}

		internal NQuaternion WorldRotation => (object)m_parent == null ? m_localRotation : m_parent.WorldRotation * m_localRotation;
		internal Vector3 LossyScale => (object)m_parent == null ? m_localScale : Scale(m_parent.LossyScale, m_localScale);

		static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

		static Vector3 Rotate(NQuaternion q, Vector3 v)
		{
			if (q.IsIdentity) return v;
			NVector3 r = NVector3.Transform(new NVector3(v.x, v.y, v.z), q);
			return new Vector3(r.X, r.Y, r.Z);
		}

		const double Deg2Rad = Math.PI / 180.0;

		// Unity's Euler convention: rotate about Z, then X, then Y (q = Y * X * Z).
		internal static NQuaternion FromEuler(Vector3 e)
		{
			return NQuaternion.CreateFromAxisAngle(NVector3.UnitY, (float)(e.y * Deg2Rad))
				* NQuaternion.CreateFromAxisAngle(NVector3.UnitX, (float)(e.x * Deg2Rad))
				* NQuaternion.CreateFromAxisAngle(NVector3.UnitZ, (float)(e.z * Deg2Rad));
		}

		// Angles in [0, 360) from the rotation matrix of Y * X * Z.
		internal static Vector3 ToEuler(NQuaternion q)
		{
			double x = q.X, y = q.Y, z = q.Z, w = q.W;
			double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
			double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
			double ex = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -m12))), ey, ez;
			if (Math.Abs(m12) < 0.999999)
			{
				ey = Math.Atan2(m02, m22);
				ez = Math.Atan2(m10, m11);
			}
			else
			{
				double m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
				ey = Math.Atan2(-m20, m00);
				ez = 0;
			}
			return new Vector3(Angle(ex), Angle(ey), Angle(ez));
		}

		static float Angle(double radians)
		{
			double d = radians / Deg2Rad % 360.0;
			if (d < 0) d += 360.0;
			float f = (float)d;
			return f >= 360f ? 0f : f;
		}
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_sizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
		/// <summary>
		/// Here this is simply localPosition. Unity measures anchoredPosition3D from the anchor
		/// reference point, so the two values can differ.
		/// </summary>
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}
}
