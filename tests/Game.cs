using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, against an in-process game-server stand-in.</summary>
static class Game
{
	public static readonly GameServer server = GameServer.OnFreePort();

	static Game()
	{
		Scenes.serverUrl = server.Url;
		Scenes.RegisterAll();
	}

	/// <summary>Empty PlayerPrefs, then the first scene, as on a new install.</summary>
	public static void Boot() => Start(false, new string[0]);

	/// <summary>A returning player: the defaults a logout writes, FirstRun 1, then the given pairs.</summary>
	public static void BootReturning(params string[] prefs) => Start(true, prefs);

	static void Start(bool returning, string[] prefs)
	{
		GameObject old = SceneManager.Find("SplashScreen");
		if (old != null) { Object.Destroy(old); SceneManager.Frame(); }
		PlayerPrefs.DeleteAll();
		if (returning)
		{
			PlayerPrefsManager.deleteAllPlayerPrefs();
			PlayerPrefs.SetInt("FirstRun", 1);
			PlayerPrefs.SetString("username", "Ana");
		}
		for (int i = 0; i < prefs.Length; i += 2)
			PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		SceneManager.LoadScene("SplashScreen");
		SceneManager.RunUntilIdle();
	}

	public static string Run(params string[] commands) => string.Concat(commands.Select(Host.Execute));

	public static void LogIn(string email = "ana@carbono.test", string password = "clima2050") =>
		Run("click b_bienvenida-login", "type input_email " + email, "type input_password " + password, "click b_login-comenzar");

	public static GameObject Obj(string name) => SceneManager.Find(name);
	public static T Get<T>(string name) => Obj(name).GetComponent<T>();
	public static string Text(string name) => Get<Text>(name).text;
	public static float Alpha(string name) => Get<CanvasGroup>(name).alpha;
	public static string Pref(string key) => PlayerPrefs.GetString(key);
}
