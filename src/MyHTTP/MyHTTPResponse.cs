using System.Text;

namespace MyHTTP
{
	/// <summary>
	/// A reply: status code and body bytes; Text is the body read as UTF-8.
	/// </summary>
	public class MyHTTPResponse
	{
		public int status;
		public byte[] bytes;

		public MyHTTPResponse(int in_status, byte[] in_bytes)
		{
			status = in_status;
			bytes = in_bytes;
		}

		public string Text
		{
			get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); }
		}
	}
}
