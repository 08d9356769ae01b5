using System.Security.Cryptography;

/// <summary>
/// AES-128 in counter mode. The counter block given here starts every transform made from this
/// object; encrypting and decrypting are the same operation.
/// </summary>
public class Aes128CounterMode
{
	readonly byte[] _counter;

	public Aes128CounterMode(byte[] counter)
	{
		_counter = (byte[])counter.Clone();
	}

	public ICryptoTransform CreateEncryptor(byte[] key, byte[] unused)
	{
		return new CounterModeCryptoTransform(key, _counter);
	}

	public ICryptoTransform CreateDecryptor(byte[] key, byte[] unused)
	{
		return new CounterModeCryptoTransform(key, _counter);
	}
}
