// Starts the game as Unity would: the game-server stand-in on loopback (unless GAME_SERVER_URL names
// one), PlayerPrefs from a file, the first scene, then a player's commands from standard input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main(string[] args)
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		GameServer server = null;
		if (string.IsNullOrEmpty(url))
		{
			// Its tokens and synced progress are kept in carbono.server.json, as a server keeps them between runs.
			server = GameServer.OnFreePort("carbono.server.json");
			url = server.Url;
		}
		Scenes.serverUrl = url.TrimEnd('/') + "/";
		PlayerPrefs.Load(Environment.GetEnvironmentVariable("PREFS_FILE") ?? "carbono.prefs.json");
		Scenes.RegisterAll();
		SceneManager.LoadScene("SplashScreen");
		SceneManager.RunUntilIdle();

		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Host.Execute(line));

		// Unity saves PlayerPrefs when the game quits.
		PlayerPrefs.Save();
		server?.Dispose();
	}
}
