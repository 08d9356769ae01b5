using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MyHTTP
{
	/// <summary>
	/// One HTTP request, sent in the background: Send returns at once and isDone turns true when the
	/// reply (any status, with its body) has arrived or the transfer failed. On a transfer failure
	/// response stays null.
	/// </summary>
	public class MyHTTPRequest
	{
		static readonly HttpClient client = new HttpClient();

		readonly string method;
		readonly string url;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();

		public byte[] bytes;
		public MyHTTPResponse response;

		volatile bool done;
		public bool isDone { get { return done; } }

		public MyHTTPRequest(string in_method, string in_url)
		{
			method = in_method;
			url = in_url;
		}

		public void SetHeader(string name, string value)
		{
			headers[name] = value;
		}

		public void Send()
		{
			Task.Run(async () => {
				try
				{
					HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
					if (bytes != null)
						message.Content = new ByteArrayContent(bytes);
					foreach (KeyValuePair<string, string> header in headers)
					{
						// Content-Type belongs to the body; the others are request headers.
						if (message.Content != null && header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
							message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						else
							message.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}

					using (HttpResponseMessage reply = await client.SendAsync(message))
					{
						byte[] body = await reply.Content.ReadAsByteArrayAsync();
						response = new MyHTTPResponse((int)reply.StatusCode, body);
					}
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogWarning("MyHTTPRequest " + url + " : " + e.Message);
					response = null;
				}
				done = true;
			});
		}
	}
}
