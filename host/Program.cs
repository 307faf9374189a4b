// Starts the game from its launch scene and plays it with the host commands read from stdin; the arguments are the data folder and the scene to start.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Commands.Start(args.Length > 0 ? args[0] : "./save", args.Length > 1 ? args[1] : "LaunchScn");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			string output = Commands.Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
		Application.Quit();
	}
}
