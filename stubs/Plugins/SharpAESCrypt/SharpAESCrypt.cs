// Stand-in for SharpAESCrypt, the password-based file encryption library. Written from the calls in
// src/ (Decrypt(password, in, out) on streams) and the Encrypt the server stand-in needs. The format is
// its own, not the library's: salt (16 bytes) + IV (16) + AES-256-CBC ciphertext + HMAC-SHA256 (32)
// over all before it. The AES and HMAC keys come from the password by PBKDF2-SHA256.
using System.IO;
using System.Security.Cryptography;

namespace SharpAESCrypt {
	public class SharpAESCrypt {
		private const int SaltSize = 16;
		private const int IvSize = 16;
		private const int MacSize = 32;
		private const int Iterations = 10000;

		/// <summary>Encrypts all of input to output.</summary>
		public static void Encrypt(string password, Stream input, Stream output) {
			byte[] plain = ReadAll(input);
			byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
			byte[] iv = RandomNumberGenerator.GetBytes(IvSize);
			byte[] aesKey, macKey;
			DeriveKeys(password, salt, out aesKey, out macKey);
			byte[] cipher;
			using (Aes aes = Aes.Create()) {
				aes.Key = aesKey;
				cipher = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
			}
			byte[] body = new byte[SaltSize + IvSize + cipher.Length];
			salt.CopyTo(body, 0);
			iv.CopyTo(body, SaltSize);
			cipher.CopyTo(body, SaltSize + IvSize);
			byte[] mac = HMACSHA256.HashData(macKey, body);
			output.Write(body, 0, body.Length);
			output.Write(mac, 0, mac.Length);
		}

		/// <summary>
		/// Decrypts all of input to output. Throws CryptographicException when the password is wrong or
		/// the data is damaged (the HMAC does not match).
		/// </summary>
		public static void Decrypt(string password, Stream input, Stream output) {
			byte[] data = ReadAll(input);
			if (data.Length < SaltSize + IvSize + MacSize) {
				throw new CryptographicException("SharpAESCrypt: data too short");
			}
			int bodyLength = data.Length - MacSize;
			byte[] salt = new byte[SaltSize];
			byte[] iv = new byte[IvSize];
			System.Array.Copy(data, 0, salt, 0, SaltSize);
			System.Array.Copy(data, SaltSize, iv, 0, IvSize);
			byte[] aesKey, macKey;
			DeriveKeys(password, salt, out aesKey, out macKey);
			byte[] mac = HMACSHA256.HashData(macKey, new System.ReadOnlySpan<byte>(data, 0, bodyLength));
			if (!CryptographicOperations.FixedTimeEquals(mac, new System.ReadOnlySpan<byte>(data, bodyLength, MacSize))) {
				throw new CryptographicException("SharpAESCrypt: wrong password or damaged data");
			}
			byte[] plain;
			using (Aes aes = Aes.Create()) {
				aes.Key = aesKey;
				plain = aes.DecryptCbc(new System.ReadOnlySpan<byte>(data, SaltSize + IvSize, bodyLength - SaltSize - IvSize), iv, PaddingMode.PKCS7);
			}
			output.Write(plain, 0, plain.Length);
		}

		private static void DeriveKeys(string password, byte[] salt, out byte[] aesKey, out byte[] macKey) {
			byte[] keys = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, 64);
			aesKey = new byte[32];
			macKey = new byte[32];
			System.Array.Copy(keys, 0, aesKey, 0, 32);
			System.Array.Copy(keys, 32, macKey, 0, 32);
		}

		private static byte[] ReadAll(Stream input) {
			MemoryStream buffer = new MemoryStream();
			input.CopyTo(buffer);
			return buffer.ToArray();
		}
	}
}
