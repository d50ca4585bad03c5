using System;
using System.Globalization;
using UnityEngine;

// The example host: it plays Unity's part. It registers the scene builders and prefab factories,
// loads the first scene and runs the commands it reads from standard input, one a line.
public static class Program
{
	public static int Main(string[] args)
	{
		// The device's locale: a phone set to US English (the game formats money as currency).
		CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
		Scenes.RegisterAll();
		Application.LoadLevel(args.Length > 0 ? args[0] : "OpeningScreen");
		PlayerLoop.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output = Commands.Execute(line);
			if (output.Length > 0)
				Console.Write(output);
			if (PlayerLoop.hasQuit)
				break;
		}
		return 0;
	}
}
