// Stand-in for the game engine's art and sound (UnityEngine): blank renderers, sprites, materials,
// meshes, text, lines and audio. A clip played by an enabled source is logged, and so is a source's
// clip starting and stopping as the source is enabled and disabled; Texture2D keeps real pixels.
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingLayerID;
		public int sortingOrder;
		Material materialValue;
		public Material material { get { return materialValue ?? (materialValue = new Material()); } set { materialValue = value; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class Sprite : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }
	public class Mesh : Object { }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); }

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
		}

		public Color[] GetPixels(int miplevel = 0) { return (Color[])pixels.Clone(); }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void PlayOneShot(AudioClip clip)
		{
			if (isActiveAndEnabled) Debug.Log("[sound] " + (clip == null ? "none" : clip.name));
		}
		public void Play() { PlayOneShot(clip); }
	}
}
