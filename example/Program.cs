// The example: plays the engine's part from a terminal, one command a line on standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		GameHost.Start(Array.IndexOf(args, "--demo") >= 0, Array.IndexOf(args, "--test-board") >= 0, Path.Combine(Application.dataPath, "PlayerPrefs.txt"));
		GameHost.Frames(GameHost.framesPerCommand);
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			GameHost.Run(line.Trim());
		}
		// As the engine does when the player quits.
		PlayerPrefs.Save();
	}
}
