// The start: dotnet run --project host -- [Scene] [--server URL] [--save DIR]
// Loads the scene (Title by default), then reads commands from stdin, one a line (see HostCommands).
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "Title", server = null, save = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
			else if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
			else scene = args[i];
		}
		string root = Checkout();
		server ??= new Uri(Path.Combine(root, "stubs", "server", "release") + "/").AbsoluteUri;
		save ??= Path.Combine(root, "save");
		if (!server.EndsWith("/")) server += "/";

		var host = new HostCommands(server, save);
		host.Run("load " + scene);
		bool echo = Console.IsInputRedirected;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
			if (!host.Run(line)) break;
		}
		return 0;
	}

	// The checkout: the folder holding Game.sln above the working folder, the program or its source.
	static string Checkout([CallerFilePath] string source = "")
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, Path.GetDirectoryName(source) })
			for (var d = new DirectoryInfo(start ?? "."); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
		return Directory.GetCurrentDirectory();
	}
}
