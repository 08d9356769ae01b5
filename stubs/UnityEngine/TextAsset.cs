// Stand-in for the game engine: UnityEngine.TextAsset, a text or binary file shipped with the game.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this(new byte[0]) { }

		public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

		public byte[] bytes { get { return m_Bytes; } }

		/// <summary>The bytes decoded as UTF-8, without a byte order mark.</summary>
		public string text
		{
			get
			{
				int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
			}
		}

		public override string ToString() { return text; }
	}
}
