/*
 * Checks that CommandManager's private MakeMessage and RetrieveMessage agree with a plain AES-CTR
 * and zlib implementation. Each test builds a fresh CommandManager on its own GameObject and
 * reaches the private methods through reflection. StandardCtr plays the server: because CTR only
 * XORs a keystream, the same function decrypts a request body and encrypts a reply.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Every message, request and reply, is AES-128-CTR(zlib(UTF-8 JSON)) with the key and counter that
// CommandManager.Awake derives from the a1/a2 resources; every message starts from the same counter.
public class WireFormatTests : System.IDisposable
{
    readonly GameObject _go;
    readonly CommandManager _manager;

    public WireFormatTests()
    {
        _go = new GameObject("CommandManager");
        _manager = _go.AddComponent<CommandManager>();
    }

    public void Dispose()
    {
        // DestroyImmediate removes the object at once, not at the end of a frame, so no component
        // outlives its test.
        Object.DestroyImmediate(_go);
    }

    byte[] MakeMessage(Dictionary<string, object> data)
    {
        // If the private method is renamed, GetMethod returns null and the call fails with a
        // NullReferenceException.
        return (byte[])typeof(CommandManager).GetMethod("MakeMessage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_manager, new object[] { data });
    }

    string RetrieveMessage(byte[] body)
    {
        return (string)typeof(CommandManager).GetMethod("RetrieveMessage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_manager, new object[] { body });
    }

    static byte[] KeyFromResource(string name)
    {
        string text = ((TextAsset)Resources.Load(name, typeof(TextAsset))).text;
        // The first 32 hex characters become 16 bytes, the AES-128 size used for both the key and
        // the counter.
        return StringConverter.HexStringToByteArray(EncryptTool.Decrypt(text).Substring(0, 32));
    }

    // What a server with a standard library does: AES-ECB of counter, counter+1, ... XORed with the data.
    static byte[] StandardCtr(byte[] data)
    {
        byte[] counter = KeyFromResource("a2");
        byte[] output = new byte[data.Length];
        using (Aes aes = Aes.Create())
        {
            aes.Key = KeyFromResource("a1");
            for (int block = 0; block * 16 < data.Length; block++)
            {
                // Encrypting one 16-byte block in ECB with no padding yields that block's
                // keystream.
                byte[] stream = aes.EncryptEcb(counter, PaddingMode.None);
                // A short last block uses only the head of the stream: 20 bytes gives block 1
                // covering indexes 16–19 with stream[0..3].
                for (int i = block * 16; i < data.Length && i < block * 16 + 16; i++)
                    output[i] = (byte)(data[i] ^ stream[i - block * 16]);
                // Big-endian increment with carry: the last byte goes up, and a wrap to zero
                // carries left, so ...00 FF becomes ...01 00.
                for (int i = 15; i >= 0 && ++counter[i] == 0; i--) { }
            }
        }
        return output;
    }

    [Fact]
    public void RequestBodyIsStandardZlibUnderAesCtrAndReadsBack()
    {
        var request = new Dictionary<string, object> { { "cid", "UC_123456" }, { "kind", "5|6" }, { "value", 1 } };
        string json = JsonConvert.SerializeObject(request);

        byte[] body = MakeMessage(request);
        byte[] zlib = StandardCtr(body);
        // 0x78 0x9C is the usual zlib header for default compression.
        Assert.Equal(0x78, zlib[0]);
        Assert.Equal(0x9C, zlib[1]);
        using (var input = new ZLibStream(new MemoryStream(zlib), CompressionMode.Decompress))
        using (var reader = new StreamReader(input, Encoding.UTF8))
        {
            Assert.Equal(json, reader.ReadToEnd());
        }

        Assert.Equal(json, RetrieveMessage(body));
        // The counter restarts for every message, so the same request gives the same bytes.
        Assert.Equal(body, MakeMessage(request));
    }

    [Fact]
    public void ReplyFromAStandardServerIsRead()
    {
        string reply = "{\"ts\":1437613137,\"url\":\"\"}";
        var packed = new MemoryStream();
        using (var zip = new ZLibStream(packed, CompressionLevel.Optimal))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            zip.Write(bytes, 0, bytes.Length);
        }

        // The zlib stream is disposed before ToArray, so its trailer is already in the buffer.
        Assert.Equal(reply, RetrieveMessage(StandardCtr(packed.ToArray())));
    }
}
