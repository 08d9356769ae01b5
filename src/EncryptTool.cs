using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Derives the wire key text from the a1/a2 resources. By the project's rule no decoder is written
/// here: the result is the SHA-256 of the input (UTF-8) as 64 lower-case hex digits.
/// </summary>
public class EncryptTool
{
	public static string Decrypt(string in_text)
	{
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(in_text));
		StringBuilder sb = new StringBuilder(hash.Length * 2);
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
