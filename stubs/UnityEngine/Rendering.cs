// Stand-in for the Unity engine's rendering types: renderers, materials, textures, sprites and particles as plain data (nothing is drawn).
namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum TextureWrapMode { Repeat, Clamp }

	public class Material : Object
	{
		internal Material() { }

		public int renderQueue { get; set; }
		public Vector2 mainTextureScale { get; set; }

		public void SetTextureOffset(string name, Vector2 value) { }
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		// For placeholder textures (named by the prefab loader).
		public Texture2D() { }

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}

		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		private Texture2D m_texture;

		// For placeholder sprites (named by the prefab loader); they have no texture.
		public Sprite() { }

		public Texture2D texture { get { return m_texture; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.m_texture = texture;
			return sprite;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		private Material m_material;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// Never null: made on first use.
		public Material material
		{
			get
			{
				if (m_material == null) m_material = new Material();
				return m_material;
			}
			set { m_material = value; }
		}

		public Material sharedMaterial { get { return m_material; } set { m_material = value; } }
	}

	public class LineRenderer : Renderer
	{
		public int positionCount { get; set; }

		public void SetPosition(int index, Vector3 position) { }
	}

	public class TrailRenderer : Renderer
	{
		public void Clear() { }
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
		}

		public void Clear() { }
		public void SetParticles(Particle[] particles, int size) { }
	}
}
