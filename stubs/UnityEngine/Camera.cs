// Stand-in for the Unity engine's Camera: settings as data, plus orthographic world <-> screen mapping.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private const float NearClipPlane = 0.3f;

		[SerializeField] private float m_Depth;
		[SerializeField] private int m_CullingMask = -1;
		[SerializeField] private Rect m_NormalizedViewPortRect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField] private bool m_Orthographic;
		[SerializeField] private float m_OrthographicSize = 5f;

		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public Rect rect { get { return m_NormalizedViewPortRect; } set { m_NormalizedViewPortRect = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

		// Enabled cameras on active objects, in scene order.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled) cameras.Add(camera);
				}
				return cameras.ToArray();
			}
		}

		// The first enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				foreach (Camera camera in cameras)
				{
					if (camera.tag == "MainCamera") return camera;
				}
				return cameras.Length > 0 ? cameras[0] : null;
			}
		}

		// The projection is always orthographic (perspective is not emulated): the camera looks along its local +z,
		// orthographicSize is half the view height, and the view fills rect (normalized) of the Screen.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			float pixelsPerUnit = PixelHeight / (2f * m_OrthographicSize);
			return new Vector3(PixelCenterX + local.x * pixelsPerUnit, PixelCenterY + local.y * pixelsPerUnit, local.z);
		}

		// The exact inverse of WorldToScreenPoint: a ray along the camera's forward axis from its near plane.
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float unitsPerPixel = (2f * m_OrthographicSize) / PixelHeight;
			float x = (pos.x - PixelCenterX) * unitsPerPixel;
			float y = (pos.y - PixelCenterY) * unitsPerPixel;
			Vector3 origin = transform.TransformPoint(new Vector3(x, y, NearClipPlane));
			Vector3 ahead = transform.TransformPoint(new Vector3(x, y, NearClipPlane + 1f));
			return new Ray(origin, ahead - origin);
		}

		private float PixelHeight { get { return m_NormalizedViewPortRect.height * Screen.height; } }
		private float PixelCenterX { get { return (m_NormalizedViewPortRect.x + m_NormalizedViewPortRect.width * 0.5f) * Screen.width; } }
		private float PixelCenterY { get { return (m_NormalizedViewPortRect.y + m_NormalizedViewPortRect.height * 0.5f) * Screen.height; } }
	}
}
