using System;
using System.IO;
using Ionic.Zlib;
using System.Net;
using System.Text;
using System.Diagnostics;

/// <summary>
/// Builds zlib-format payloads (two header bytes, raw DEFLATE body, big-endian Adler-32 trailer) on
/// top of DotNetZip's headerless DeflateStream.
/// </summary>
public class GZipDeflateWrapper : UnityEngine.MonoBehaviour
{
	public GZipDeflateWrapper ()
	{
	}

	public static byte[] Zip(byte[] data)
	{
		// http://stackoverflow.com/questions/4524555/deflatestream-vs-gzipstream
		// Java ADLER-32 Algorithm 을 C#으로 구현해 봅니다.

		using (MemoryStream outputCompressed = new MemoryStream()) 
		{
			/* 
			CMF byte (Compression Method and Flags)
			bit 0 to 3  CM     Compression method (8 = DEFLATE)
			bit 4 to 7  CINFO  Compression info (7 = log2(32768) - 8)

			FLG byte (FLaGs)
			bit 0 to 4  FCHECK  Check bits for CMF and FLG
			bit 5       FDICT   Preset dictionary (always 0)
			bit 6 to 7  FLEVEL  Compression level

			FCheck을 통해서 아래의 checksum을 구할 수 있다.
			(CMF * 256 + FLG) % 31 = 0
			120 * 256 + 156 = 30876
			30876 % 31 = 0
			*/

			byte CMF = 120;
			// 120 and 156 are the CMF and FLG bytes shown above; changing either breaks the
			// (CMF*256+FLG) % 31 == 0 check a zlib reader performs.
			byte FLG = 156;
			outputCompressed.WriteByte(CMF);
			outputCompressed.WriteByte(FLG);

			// leaveOpen is true so disposing the deflater flushes the final block without closing
			// the MemoryStream that still needs the trailer.
			using (DeflateStream ds = new DeflateStream (outputCompressed, CompressionMode.Compress, true))
				ds.Write(data, 0, data.Length);

			// checksum adler
			uint s1 = 1;
			uint s2 = 0;

			// Adler-32 is taken over the uncompressed input, not the compressed bytes. For an
			// empty array it stays s1=1, s2=0, giving 1.
			foreach (byte dataB in data)
			{
				s1 = (s1 + dataB) % 65521;
				s2 = (s2 + s1) % 65521;
			}

			// Packs s2 into the high 16 bits; both sums are below 65521, so the result fits in 32
			// bits without overflow.
			uint uiAdler = (s2 << 16) + s1;
			// The cast may go negative, which is fine because only the bit pattern is written.
			int iAdler = (int)uiAdler;
						
			// HostToNetworkOrder makes the trailer big-endian regardless of platform byte order,
			// as zlib requires.
			byte[] adler32 = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(iAdler));

			outputCompressed.Write(adler32, 0, 4);

			var ret = outputCompressed.ToArray();
			outputCompressed.Close();

			return ret;
		}
	}

	// 압축된 데이터를 압축을 해제하여 byte[]로 반환합니다.
	public static byte[] UnZip(byte[] byteArray)
	{
		// Expects zlib framing as produced by Zip: two header bytes are skipped and the Adler-32
		// trailer is never read or verified.
		MemoryStream outputCompressed = new MemoryStream(byteArray);
		
		// CMF, FLG 
		outputCompressed.ReadByte();
		outputCompressed.ReadByte();
		
		DeflateStream stream = new DeflateStream(outputCompressed, CompressionMode.Decompress);
		byte[] buffer = new byte[1024];
		
		MemoryStream ms = new MemoryStream();
		
		int iLength = 0;
		
		do
		{
			// Read returns 0 only at end of stream, which ends the loop after the zero-length
			// write.
			iLength = stream.Read(buffer, 0, buffer.Length);
			// 입력 버퍼의 byte[], 배열 검색을 시작 offset, 읽어들일 바이트 수
			ms.Write(buffer, 0, iLength);
		}
		while (iLength != 0);
		
		var ret = ms.ToArray();

		ms.Close ();
		ms.Dispose ();

		outputCompressed.Close();

		stream.Dispose();
		outputCompressed.Dispose();

		return ret;
	}

	/// <summary>
	/// Round-trip self test on a sample JSON payload; only logs, nothing is asserted.
	/// </summary>
	void Start () {

		string jsonString = "{\"kind\":2,\"value\":\"테스트\",\"ts\":\"1418626424\",\"authKey\":\"tt\",\"sno\":\"1234567890123456\",\"userId\":\"0123456789abcdef0123456789abcdef012\"}";

		byte[] zippedString = GZipDeflateWrapper.Zip (Encoding.UTF8.GetBytes (jsonString));
		
		MyDebugLogger.Log("GZipDeflateWrapper::" + new StackFrame(0, true).GetMethod().Name + " - jsonString : " + jsonString);
		// Logs the length of the original string in characters, not the compressed byte count.
		MyDebugLogger.Log("GZipDeflateWrapper::" + new StackFrame(0, true).GetMethod().Name + " - jsonString.zippedString : " + jsonString.Length);

		byte[] unZippedString = UnZip (zippedString);

		string unzippedString = Encoding.UTF8.GetString (unZippedString);
		
		MyDebugLogger.Log("GZipWrapper::" + new StackFrame(0, true).GetMethod().Name + " - unzippedString : " + unzippedString);
		MyDebugLogger.Log("GZipWrapper::" + new StackFrame(0, true).GetMethod().Name + " - unzippedString.Length : " + unzippedString.Length);
	}
}
