// Stand-in for the game engine: UnityEngine.Texture2D, a 2D image asset. Pixels are kept only once
// SetPixel is called (a texture made from image data is blank, only its size is read); nothing is drawn.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D() { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			if (m_Pixels == null) m_Pixels = new Color[width * height];
			m_Pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			if (m_Pixels == null || x < 0 || y < 0 || x >= width || y >= height) return new Color(0f, 0f, 0f, 0f);
			return m_Pixels[y * width + x];
		}

		public void Apply() { }

		/// <summary>A PNG (8-bit RGBA) of the texture's size and pixels; pixels never set are transparent black.</summary>
		public byte[] EncodeToPNG()
		{
			int w = width, h = height;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + w * 4];
				for (int r = 0; r < h; r++)
				{
					int y = h - 1 - r; // PNG rows run top-down, texture rows bottom-up
					for (int x = 0; x < w && m_Pixels != null; x++)
					{
						Color32 c = m_Pixels[y * w + x];
						row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBigEndian(ihdr, 0, w);
			PutBigEndian(ihdr, 4, h);
			ihdr[8] = 8; // bit depth
			ihdr[9] = 6; // colour type RGBA
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutBigEndian(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			for (int i = 0; i < data.Length; i++) crc = Crc(crc, data[i]);
			byte[] tail = new byte[4];
			PutBigEndian(tail, 0, (int)(crc ^ 0xFFFFFFFFu));
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			return crc;
		}

		static void PutBigEndian(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

		// Size from a PNG header (signature, then the IHDR chunk's big-endian width and height); 8x8 otherwise.
		internal static Texture2D BlankFromImageBytes(byte[] data)
		{
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
				return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
			return new Texture2D(8, 8);
		}

		static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }
	}
}
