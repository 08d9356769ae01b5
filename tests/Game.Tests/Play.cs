using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests that drive it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player against an in-process server stand-in, as the README's start does.</summary>
public sealed class Play : IDisposable
{
	public readonly GameServer Server = new GameServer();

	public Play()
	{
		Server.Start();
	}

	public void Boot()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Player.Host.Boot(Player.Settings.Parse(new[] {
			"--server", "http://127.0.0.1:" + Server.Port + "/svc/", "--data", data, "--speed", "20" }));
	}

	public void Do(params string[] lines)
	{
		foreach (string line in lines)
			Player.Host.Execute(line);
	}

	/// <summary>Runs frames until the condition holds; fails after that much game time.</summary>
	public void Until(Func<bool> condition, float gameSeconds = 60f)
	{
		for (float t = 0; !condition(); t += EngineHost.FrameSeconds)
		{
			Assert.True(t < gameSeconds, "timed out; exceptions: " + string.Join("\n", EngineHost.Exceptions));
			EngineHost.Run(EngineHost.FrameSeconds);
		}
	}

	public void Dispose()
	{
		Server.Stop();
		EngineHost.Reset();
	}
}
