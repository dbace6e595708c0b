// The start: takes the data folder and the server stand-in's address from the command line, loads the first
// scene "PreLoad" and then reads typed commands from standard input, one a line, printing each result.
//   dotnet run --project host -- --data DIR --server http://127.0.0.1:5005/
using System;
using System.IO;
using UnityEngine;

public static class GameHost
{
	// Loads PreLoad and runs its first frame; StartPreLoad talks to the server on its second frame,
	// after CustomNetwork.Start has put its placeholder address, so the real one is handed over in between.
	public static void Start(string dataFolder, string serverAddress)
	{
		Directory.CreateDirectory(dataFolder);
		EngineHost.PersistentDataPath = Path.GetFullPath(dataFolder);
		EngineHost.BuildScenes = Scenes.BuildOrder;
		EngineHost.SceneBuilder = Scenes.Build;
		Prefabs.Build();
		EngineHost.LoadFirstScene("PreLoad");
		EngineHost.Step();
		GameObject.Find("GameObject").GetComponent<CustomNetwork>().SetAddress(serverAddress);
		RequestNetwork.ServerAddress = serverAddress;
	}

	public static string Execute(string commandLine) => Commands.Run(commandLine);
}

static class Program
{
	static int Main(string[] args)
	{
		string data = null, server = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--server") server = args[i + 1];
		}
		if (data == null || server == null || args.Length != 4)
		{
			Console.Error.WriteLine("usage: Host --data DIR --server http://127.0.0.1:PORT/");
			return 2;
		}
		GameHost.Start(data, server);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string result = GameHost.Execute(line);
			if (result.Length > 0) Console.WriteLine(result);
		}
		if (!EngineHost.QuitRequested) PlayerPrefs.Save();	// the input ended: the player closed the game
		return 0;
	}
}
