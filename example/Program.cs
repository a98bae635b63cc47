// The example: it plays the host's part that Unity plays for the game (loads scenes, runs the frame loop, delivers
// input). `dotnet run --project example [-- editor [LEVEL] | -- game LEVEL]`, then commands on standard input.
using System;

public static class Program {
	public static int Main(string[] args) {
		Host.Setup();
		Host.Start(args);
		string line;
		while (!UnityEngine.Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			var answer = Host.Run(line);
			if (!string.IsNullOrEmpty(answer)) Console.WriteLine(answer);
		}
		return 0;
	}
}
