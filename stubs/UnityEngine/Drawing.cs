// Stand-in for Unity's drawing types (materials, meshes, renderers, text meshes, particles, gizmos): they keep what they are given and draw nothing.
namespace UnityEngine
{
	public class Shader : Object { }
	public class Texture : Object { }
	public class Sprite : Object { }

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Mesh : Object
	{
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		Mesh own;
		public Mesh mesh { get { return own ?? (own = new Mesh()); } set { own = value; } }
	}

	public class Renderer : Component
	{
		Material shown;
		public bool enabled = true;
		/// <summary>
		/// On first read this makes a new material with no shader; Unity instead gives a
		/// per-renderer copy of the shared material.
		/// </summary>
		public Material material { get { return shown ?? (shown = new Material(null)); } set { shown = value; } }
		// Nothing is drawn, so the bounds are empty at the object's position.
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public void Emit(int count) { }
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color) { }
	}

	public class ParticleEmitter : Component
	{
		public void Emit(int count) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
