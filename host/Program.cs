// Starts the boot scene (or the scene named as argument) and reads the host's commands from standard input.
// "--language NAME" sets the device language before the start, e.g. "--language French".
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] p_args)
	{
		string scene = Scenes.Boot;
		for (int i = 0; i < p_args.Length; i++)
		{
			if (p_args[i] == "--language" && i + 1 < p_args.Length)
				Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), p_args[++i], true);
			else
				scene = p_args[i];
		}
		GameHost host = new GameHost(scene);
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
		{
			Engine.Log("> " + line);
			try { host.Execute(line); }
			catch (FormatException) { Engine.Log("bad command: " + line); }
			catch (ArgumentException) { Engine.Log("bad command: " + line); }
		}
		return 0;
	}
}
