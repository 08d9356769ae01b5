// Stand-in for the game engine: UnityEngine.WWW, a download. http(s) goes through HttpClient in the
// background (isDone turns true when it has finished); file:// is read from disk at once.
// error is null on success and a message on failure (including a non-2xx status, e.g. "404 Not Found").
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly string m_Url;
		byte[] m_Bytes;
		string m_Error;
		volatile bool m_Done;
		Texture2D m_Texture;

		public WWW(string url)
		{
			m_Url = url;
			if (url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				ReadFile(FilePath(url));
			}
			else if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
			{
				Task.Run(() => Download(url));
			}
			else
			{
				Finish(null, "Unsupported URL: " + url);
			}
		}

		// "file:///tmp/a", "file:////tmp/a" and "file:///C:/a" all name a local path.
		static string FilePath(string url)
		{
			string p = Uri.UnescapeDataString(url.Substring("file:".Length));
			while (p.StartsWith("//")) p = p.Substring(1);
			if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
			return p;
		}

		void ReadFile(string path)
		{
			try { Finish(File.ReadAllBytes(path), null); }
			catch (Exception e) { Finish(null, "Couldn't open file " + path + ": " + e.Message); }
		}

		async Task Download(string url)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.GetAsync(url).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (response.IsSuccessStatusCode) Finish(body, null);
					else Finish(body, (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				Finish(null, e.Message);
			}
		}

		void Finish(byte[] bytes, string error)
		{
			m_Bytes = bytes ?? new byte[0];
			m_Error = error;
			m_Done = true;
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }

		/// <summary>null while running and on success; the failure message otherwise.</summary>
		public string error { get { return m_Done ? m_Error : null; } }

		public byte[] bytes { get { return m_Done && m_Error == null ? m_Bytes : new byte[0]; } }

		/// <summary>The body decoded as UTF-8, without a byte order mark.</summary>
		public string text
		{
			get
			{
				byte[] b = bytes;
				int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, start, b.Length - start);
			}
		}

		/// <summary>A blank texture as big as the downloaded PNG says (8x8 when the data is no PNG).</summary>
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) m_Texture = Texture2D.BlankFromImageBytes(bytes);
				return m_Texture;
			}
		}

		/// <summary>Bundles are not read: a bundle that holds nothing.</summary>
		public AssetBundle assetBundle { get { return new AssetBundle(); } }

		public void Dispose() { }
	}
}
