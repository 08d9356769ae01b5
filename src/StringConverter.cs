/*
 * Converts between hex strings, text and byte arrays. HexStringToByteArray turns each pair of hex
 * digits into one byte and supplies the AES key and counter bytes.
 */
using UnityEngine;
using System.Linq;
using System;

public class StringConverter
{
	public StringConverter()
	{
	}

	public static byte[] HexStringToByteArray(string HexString)
	{
		int NumberChars = HexString.Length;
		byte[] bytes = new byte[NumberChars / 2];
		for (int i = 0; i < NumberChars; i += 2)
		{
			// "0aff" gives {0x0A, 0xFF}. An odd length makes the final Substring throw.
			bytes[i / 2] = Convert.ToByte(HexString.Substring(i, 2), 16);
		}
		
		return bytes;
	}
	
	/// <summary>
	/// Gives the same result as HexStringToByteArray by selecting even offsets.
	/// </summary>
	public static byte[] HexStringToByteArray2(string hex) {
		return Enumerable.Range(0, hex.Length)
			.Where(x => x % 2 == 0)
				.Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
				.ToArray();
    }

	public static byte[] StringToByteArray(string str)
	{
		// Copies raw UTF-16 code units, two bytes per char, so "AB" becomes 4 bytes.
		// ByteArrayToString reverses this.
		byte[] bytes = new byte[str.Length * sizeof(char)];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}
	
	public static string ByteArrayToString(byte[] bytes)
	{
		char[] chars = new char[bytes.Length / sizeof(char)];
		System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}
}
