// Stand-in for the engine's text and picture holders (GUIText, GUITexture, TextMesh, Texture):
// they keep what is set and draw nothing.
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
	}

	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = string.Empty;
		public Material material { get; set; } = new Material();
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
		public Color color { get; set; } = Color.white;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
