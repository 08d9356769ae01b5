// Stand-in for the game engine: UnityEngine.Texture, an image asset; no pixels are kept, only its size and settings.
namespace UnityEngine
{
	public class Texture : Object
	{
		int m_Width;
		int m_Height;

		public Texture() { }

		/// <summary>Width and height in pixels (0 for a blank placeholder unless the host sets them).</summary>
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode { get; set; }
	}
}
