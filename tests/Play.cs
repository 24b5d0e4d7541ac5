using System;
using System.IO;
using UnityEngine;

// Plays the game through the start, as the tests' player: a new save folder, the start's scenes and commands.
static class Play
{
	public static StringWriter Log;

	// A new player (no save file yet) in that scene; what the game prints goes to Log.
	public static void NewPlayer(string scene)
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString(), "files"));
		Again(scene);
	}

	// The same player (the same save file) in that scene.
	public static void Again(string scene)
	{
		Log = new StringWriter();
		Console.SetOut(Log);
		Program.Boot(scene);
		Host.Frame();
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
			Program.Run(c);
	}

	public static bool Shown(string path)
	{
		return Host.FindPath(path).GetComponent<Renderer>().enabled;
	}

	public static string Text(string path)
	{
		return Host.FindPath(path).GetComponent<TextMesh>().text;
	}
}
