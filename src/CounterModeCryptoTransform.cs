using System;
using System.Security.Cryptography;

/// <summary>
/// The transform of Aes128CounterMode: each 16-byte counter block is encrypted with AES (ECB, no
/// padding) and XORed with the data; the counter then goes up by one, big-endian. The last block
/// may be short.
/// </summary>
public class CounterModeCryptoTransform : ICryptoTransform
{
	const int BlockSize = 16;

	readonly Aes _aes;
	readonly byte[] _counter;

	public CounterModeCryptoTransform(byte[] key, byte[] counter)
	{
		_aes = Aes.Create();
		_aes.Key = key;
		_counter = (byte[])counter.Clone();
	}

	public int InputBlockSize { get { return BlockSize; } }
	public int OutputBlockSize { get { return BlockSize; } }
	public bool CanTransformMultipleBlocks { get { return true; } }
	public bool CanReuseTransform { get { return false; } }

	public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
	{
		for (int done = 0; done < inputCount; done += BlockSize)
		{
			byte[] keyStream = _aes.EncryptEcb(_counter, PaddingMode.None);
			int n = Math.Min(BlockSize, inputCount - done);
			for (int i = 0; i < n; i++)
			{
				outputBuffer[outputOffset + done + i] = (byte)(inputBuffer[inputOffset + done + i] ^ keyStream[i]);
			}
			IncrementCounter();
		}
		return inputCount;
	}

	public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
	{
		byte[] output = new byte[inputCount];
		TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
		return output;
	}

	void IncrementCounter()
	{
		for (int i = BlockSize - 1; i >= 0; i--)
		{
			if (++_counter[i] != 0)
				break;
		}
	}

	public void Dispose()
	{
		_aes.Dispose();
	}
}
