using System;
using UnityEngine;

/// <summary>
/// dotnet run --project host -- [SCENE] [--platform Android|IPhonePlayer|...] [--data DIR] [--signed-out]
/// Reaches SCENE (Loading by default) as the app does, prints the Debug output and each scene change, then
/// reads one command a line.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "Loading", data = null;
		bool signedOut = false;
		RuntimePlatform platform = RuntimePlatform.Android;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--platform" && i + 1 < args.Length) platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
			else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--signed-out") signedOut = true;
			else scene = args[i];
		}
		StandIn.LogSink = Console.WriteLine;
		string reached = App.Start(scene, platform, data, signedOut);
		if (reached != "ok") Console.WriteLine(reached);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit" || line == "exit") break;
			Console.WriteLine("> " + line);
			Console.WriteLine(App.Command(line));
		}
		return StandIn.ErrorCount == 0 ? 0 : 1;
	}
}
