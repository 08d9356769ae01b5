// Stand-in for the game's server and CDN, as a console program:
//   dotnet run --project stubs/GameServer -- --port N [--data DIR] [--state FILE]
// FILE, {"state": {...}, "master": {...}}, is merged at start into the player state (ServerState's
// fields) and the master data (XML_MasterData's fields, e.g. "Level": {"_eventCoupon": 1}).
// Listens on 127.0.0.1 only until Ctrl+C or SIGTERM.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	internal static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			string dataDir = null;
			string stateFile = null;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port")
					port = int.Parse(args[i + 1]);
				else if (args[i] == "--data")
					dataDir = args[i + 1];
				else if (args[i] == "--state")
					stateFile = args[i + 1];
			}

			GameServer server = new GameServer(port, dataDir);
			if (stateFile != null)
			{
				JObject start = JObject.Parse(File.ReadAllText(stateFile));
				if (start["state"] != null)
					JsonConvert.PopulateObject(start["state"].ToString(), server.State);
				if (start["master"] != null)
					JsonConvert.PopulateObject(start["master"].ToString(), ServerMasterData.Data);
			}
			server.Start();
			Console.WriteLine("game server stand-in on http://127.0.0.1:" + server.Port + "/ (commands under svc/, CDN files under public/)");

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			using PosixSignalRegistration term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
