// Stand-in for the game's own game server and file server (CDN), which are not rebuilt here.
// One HTTP listener on 127.0.0.1: POST <command> speaks the client's wire format (CommandManager:
// JSON, zlib-framed by GZipDeflateWrapper, AES-128-CTR by Aes128CounterModeWrapper, key and counter
// from the resources a1/a2 through EncryptTool.Decrypt) and is answered from one in-memory
// ServerState; GET <file> serves the CDN files of data/. Tests start it in-process:
//   var s = new GameServer(port: 0); s.Start(); ... s.Port, s.State ...; s.Stop();
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// A refusal: sent as a non-200 reply whose body is a ResponseErrorMsg.
public class ServerError : Exception
{
	public int code;

	public ServerError(int code, string message) : base(message)
	{
		this.code = code;
	}
}

public partial class GameServer
{
	// The client has no code for "not enough"; it checks balances itself before it sends, so a short
	// purchase only happens when the two disagree and then shows the client's retry popup.
	public const int ShortOfBalance = 40;
	public const int UnknownCommand = 404;

	static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

	public int Port { get; private set; }
	public ServerState State { get; private set; }
	public string DataDir { get; private set; }
	public string KeyDir { get; private set; }

	HttpListener listener;
	Thread thread;
	readonly object gate = new object();
	readonly Dictionary<string, Func<JObject, object>> commands = new Dictionary<string, Func<JObject, object>>();

	public GameServer(int port = 0, string dataDir = null, string keyDir = null)
	{
		Port = port;
		DataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "GameServerData");
		KeyDir = keyDir ?? Path.Combine(AppContext.BaseDirectory, "GameServerKeys");
		State = new ServerState();
		AddCommands();
	}

	public void Start()
	{
		// The same derivation as CommandManager.Awake.
		Aes128CounterModeWrapper.SetKey(EncryptTool.Decrypt(ReadSeed("a1")).Substring(0, 32));
		Aes128CounterModeWrapper.SetCounter(EncryptTool.Decrypt(ReadSeed("a2")).Substring(0, 32));

		if (Port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		listener.Start();
		thread = new Thread(Loop);
		thread.IsBackground = true;
		thread.Start();
	}

	public void Stop()
	{
		if (listener == null)
			return;
		listener.Stop();
		listener.Close();
		listener = null;
	}

	string ReadSeed(string name)
	{
		string[] files = Directory.GetFiles(KeyDir, name + ".*");
		return File.ReadAllText(files.Length > 0 ? files[0] : Path.Combine(KeyDir, name));
	}

	void Loop()
	{
		HttpListener l = listener;
		while (l.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = l.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Handle(context);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				context.Response.Abort();
			}
		}
	}

	void Handle(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath.TrimStart('/');
		if (context.Request.HttpMethod == "GET")
		{
			ServeFile(context, path.StartsWith("public/") ? path.Substring("public/".Length) : path);
			return;
		}

		string command = path.StartsWith("svc/") ? path.Substring("svc/".Length) : path;
		MemoryStream body = new MemoryStream();
		context.Request.InputStream.CopyTo(body);
		byte[] bytes = body.ToArray();
		JObject request = bytes.Length == 0 ? new JObject() : JObject.Parse(Decode(bytes));

		int status = 200;
		object reply;
		lock (gate)
		{
			try
			{
				Func<JObject, object> handler;
				if (State.failCode != 0)
					throw new ServerError(State.failCode, State.failMessage);
				if (!commands.TryGetValue(command, out handler))
					throw new ServerError(UnknownCommand, "unknown command " + command);
				reply = handler(request);
			}
			catch (ServerError e)
			{
				status = e.code == UnknownCommand ? 404 : 400;
				reply = Error(e.code, e.Message);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(command + ": " + e);
				status = 500;
				reply = Error(500, e.Message);
			}
		}

		string text = reply as string ?? JsonConvert.SerializeObject(reply, JsonSettings);
		byte[] output = Encode(text);
		context.Response.StatusCode = status;
		context.Response.ContentType = text.StartsWith("<") ? "application/xml" : "application/json";
		context.Response.ContentLength64 = output.Length;
		context.Response.OutputStream.Write(output, 0, output.Length);
		context.Response.Close();
	}

	static ResponseErrorMsg Error(int code, string message)
	{
		ResponseErrorMsg error = new ResponseErrorMsg();
		error.code = code;
		error.message = message;
		return error;
	}

	void ServeFile(HttpListenerContext context, string name)
	{
		string root = Path.GetFullPath(DataDir);
		string file = Path.GetFullPath(Path.Combine(root, name));
		if (!file.StartsWith(root) || !File.Exists(file))
		{
			context.Response.StatusCode = 404;
			context.Response.Close();
			return;
		}
		byte[] bytes = File.ReadAllBytes(file);
		context.Response.ContentType = file.EndsWith(".png") ? "image/png" : "application/xml";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	// The reverse of CommandManager.MakeMessage.
	static string Decode(byte[] bytes)
	{
		byte[] zipped = new Aes128CounterModeWrapper().Decrypt(bytes);
		return Encoding.UTF8.GetString(GZipDeflateWrapper.UnZip(zipped));
	}

	// What CommandManager.RetrieveMessage reads.
	static byte[] Encode(string text)
	{
		byte[] zipped = GZipDeflateWrapper.Zip(Encoding.UTF8.GetBytes(text));
		return new Aes128CounterModeWrapper().Encrypt(zipped);
	}

	// Request values come as strings or numbers, depending on the caller.
	static string Str(JObject p, string key)
	{
		JToken t = p[key];
		if (t == null || t.Type == JTokenType.Null)
			return string.Empty;
		JValue v = t as JValue;
		return v != null ? Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture) : t.ToString(Formatting.None);
	}

	static int Int(JObject p, string key)
	{
		double d;
		double.TryParse(Str(p, key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d);
		return (int)d;
	}
}
