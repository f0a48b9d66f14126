using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Console stand-in for the Unity player: registers the scene builders, loads Main, runs frames and
/// reads one command a line from standard input or from --script FILE.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string script = null, scene = "Main";
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3-player");
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--script") script = args[++i];
			else if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--scene") scene = args[++i];
			else if (args[i] == "--board-editor") GameScene.boardEditor = true;
		}
		Directory.CreateDirectory(data);
		Commands.Start(data, scene);
		Console.WriteLine("Scene: " + Commands.SceneName() + " (type a command; 'show' prints the screen, 'quit' ends)");
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while (!Host.quitRequested && (line = input.ReadLine()) != null) {
			if (script != null) Console.WriteLine("> " + line);
			try {
				string output = Commands.Execute(line);
				if (!string.IsNullOrEmpty(output)) Console.Write(output);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
		if (!Host.quitRequested) Host.Quit();
		return 0;
	}
}
