using System;
using UnityStub;

// The start: loads the scene named on the command line and plays the commands typed on standard input.
public static class Program
{
	public const string PrefsFile = "playerprefs.txt";

	public static int Main(string[] args)
	{
		Scenes.Register();
		if (args.Length != 1 || Scenes.Index(args[0]) < 0)
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- SCENE   (" + string.Join(", ", Scenes.Names) + ")");
			return 2;
		}
		Host.LoadPrefs(PrefsFile);
		Host.Load(args[0]);
		string line;
		while (!Host.quitting && (line = Console.ReadLine()) != null)
			Commands.Run(line);
		Host.SendAll("OnApplicationQuit", null);
		Host.SavePrefs(PrefsFile);
		return 0;
	}
}
