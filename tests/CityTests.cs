/*
 * Checks the city scene a boot reaches: sound muting at start, first-run dialogs against a
 * returning player's map, touch zoom and pan, the welcome and logout panels, the sound checkboxes,
 * the map's look for a Percent and bought measures, and the PlayerPrefs defaults and JSON export.
 * Most tests start from Game.Boot or Game.BootReturning, which clear PlayerPrefs and run the
 * scenes until idle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CityTests
{
	[Fact]
	public void BootOpensTheCityAndKeepsTheSoundObjectMutedOnlyByFalse()
	{
		// SonidoFX "false" mutes the AudioSource on the SplashScreen object, which still exists
		// once the city scene is active.
		Game.BootReturning("SonidoFX", "false");
		Assert.Equal("_Carbono2050", SceneManager.activeScene);
		Assert.True(Game.Get<AudioSource>("SplashScreen").mute);

		Game.BootReturning("SonidoFX", "true");
		Assert.False(Game.Get<AudioSource>("SplashScreen").mute);
	}

	[Fact]
	public void CityStartShowsDialogsOnFirstRunAndRefreshesTheMapForAReturningPlayer()
	{
		// Empty PlayerPrefs counts as a first run: the mission dialog and its dark overlay show,
		// Percent is written as "0" and the map starts at scale 0.5.
		Game.Boot();
		Assert.Equal(1, Game.Alpha("ImagePopupMision"));
		Assert.Equal(1, Game.Alpha("PopupDarker"));
		Assert.Equal("0", Game.Pref("Percent"));
		Assert.Equal(0.5f, Game.Obj("ImageCityMap").transform.localScale.x);

		// With FirstRun 1 no dialog opens and t_percent shows the stored 40.
		Game.BootReturning("Percent", "40");
		Assert.Equal(0, Game.Alpha("ImagePopupMision"));
		Assert.Equal(0, Game.Alpha("PopupDarker"));
		Assert.Equal("40%", Game.Text("t_percent"));
	}

	[Fact]
	public void PinchZoomsTheMapAndOneFingerPansIt()
	{
		Game.BootReturning();
		// Two fingers at x 900 and 1000 move 10 apart each; that pinch grows the scale by 1.5
		// percent, from 0.5 to 0.5075.
		Game.Run("touch 900 500 -10 0 1000 500 10 0");
		Transform map = Game.Obj("ImageCityMap").transform;
		Assert.Equal(0.5f * 1.015f, map.localScale.x, 4);

		float x = map.position.x;
		// A one-finger drag with a delta of -10 moves the map 25 to the left, 2.5 per unit of
		// touch delta.
		Game.Run("touch 500 500 -10 0");
		Assert.Equal(x - 25, map.position.x, 3);

		// Dragging on past the right limit: one coroutine eases the map back, 1.5 a frame.
		x = map.position.x;
		for (int i = 0; i < 6; i++)
		{
			Input.SetTouches(new Touch { position = new Vector2(500, 500), deltaPosition = new Vector2(40, 0), phase = TouchPhase.Moved });
			SceneManager.Frame();
		}
		// The map ends 100 past the start less four frames of easing at 1.5, that is x + 94.
		Assert.Equal(x + 100 - 1.5f * 4, map.position.x, 3);
	}

	[Fact]
	public void WelcomePanelsSwitchAndLogOutResetsDataAndMap()
	{
		Game.Boot();
		// The login button swaps the mission dialog for the login dialog, and the login's back
		// button swaps them again.
		Game.Run("click b_bienvenida-login");
		Assert.Equal(1, Game.Alpha("ImagePopupLogin"));
		Assert.Equal(0, Game.Alpha("ImagePopupMision"));
		Game.Run("click b_login-volver");
		Assert.Equal(1, Game.Alpha("ImagePopupMision"));

		Game.BootReturning("element2A", "1", "element1C", "1", "totalCoins", "90", "Percent", "30");
		// The bought element2A shows as the "element21" sprite on the element2 map layer.
		Assert.Equal("element21", Game.Obj("MapLayers").transform.FindChild("element2").GetComponent<Image>().overrideSprite.name);
		Game.Run("click Btn_preferencias");
		Assert.Equal("Cerrar sesión", Game.Text("t_sesion"));
		// Logging out sets FirstRun to 0, clears credits and username and redraws the map as
		// unbought: element2 back to "element20", bike lanes hidden, mission dialog open.
		Game.Run("click b_sesion");
		Assert.Equal(0, PlayerPrefs.GetInt("FirstRun"));
		Assert.Equal("0", Game.Pref("totalCoins"));
		Assert.Equal("", Game.Pref("username"));
		Assert.Equal("element20", Game.Obj("MapLayers").transform.FindChild("element2").GetComponent<Image>().overrideSprite.name);
		Assert.False(Game.Obj("bikeLanes").activeSelf);
		Assert.Equal(1, Game.Alpha("ImagePopupMision"));
		Game.Run("click Btn_preferencias");
		// After logout the session button offers a login instead of a logout.
		Assert.Equal("Iniciar sesión", Game.Text("t_sesion"));
	}

	[Fact]
	public void SoundCheckboxesToggleTheirSettingAndActOnlyOnTrueOrFalse()
	{
		Game.BootReturning("SonidoFX", "true", "SonidoMusica", "true");
		// With SonidoMusica "true" the music on GameCtrl plays from boot.
		Assert.True(Game.Get<AudioSource>("GameCtrl").isPlaying);
		Assert.Equal("check_on", Game.Get<Image>("b_check-fx").overrideSprite.name);

		// Each checkbox click flips its stored "true" to "false", muting the button sounds,
		// stopping the music and showing check_off.
		Game.Run("click Btn_preferencias", "click b_check-fx", "click b_check-musica");
		Assert.Equal("false", Game.Pref("SonidoFX"));
		Assert.Equal("false", Game.Pref("SonidoMusica"));
		Assert.True(Game.Get<AudioSource>("b_quiz-comenzar").mute);
		Assert.True(Game.Get<AudioSource>("Btn_preferencias").mute);
		Assert.False(Game.Get<AudioSource>("GameCtrl").isPlaying);
		Assert.Equal("check_off", Game.Get<Image>("b_check-fx").overrideSprite.name);

		// Values other than "true" and "false" leave both checkbox sprites unset and the music
		// stopped.
		Game.BootReturning("SonidoFX", "null", "SonidoMusica", "");
		Assert.Null(Game.Get<Image>("b_check-fx").overrideSprite);
		Assert.Null(Game.Get<Image>("b_check-musica").overrideSprite);
		Assert.False(Game.Get<AudioSource>("GameCtrl").isPlaying);
	}

	[Fact]
	public void CityLookFollowsPercentAndBoughtMeasures()
	{
		Game.BootReturning("Percent", "26", "element1C", "1", "element5A", "1", "element5B", "1", "element5C", "1");
		var detail = Object.FindObjectOfType<AlcaldiaDetailHandler>();
		Transform layers = Game.Obj("PolutionLayers").transform;
		// At Percent 26 pollution layers 1 and 2 are hidden and 3 to 7 shown; the bought measures
		// show the bike lanes and, through element5C, the green tunnel.
		Assert.Equal(new[] { false, false, true, true, true, true, true }, Enumerable.Range(1, 7).Select(i => layers.FindChild("element" + i).gameObject.activeSelf));
		Assert.True(Game.Obj("bikeLanes").activeSelf);
		Assert.Equal("car1_eco", Game.Get<Image>("car1").sprite.name);
		Assert.Equal("tunnelBg_green", Game.Get<Image>("tunnelBg").sprite.name);
		Assert.Equal("base1", Game.Get<Image>("base").overrideSprite.name);

		// 33 takes the first bar colour, 34 the second, 67 the third and 101 white.
		foreach (var (percent, colour) in new[] { ("33", detail.barColors[0]), ("34", detail.barColors[1]), ("67", detail.barColors[2]), ("101", Color.white) })
		{
			PlayerPrefs.SetString("Percent", percent);
			detail.UpdateGameAspect();
			Assert.Equal(colour, Game.Get<Image>("Barra").color);
		}
		PlayerPrefs.SetString("Percent", "25");
		PlayerPrefs.SetString("element5C", "0");
		detail.UpdateGameAspect();
		// At Percent 25 layer 2 shows again, and without element5C the tunnel turns back to
		// normal.
		Assert.True(layers.FindChild("element2").gameObject.activeSelf);
		Assert.Equal("tunnelBg_normal", Game.Get<Image>("tunnelBg").sprite.name);
	}

	[Fact]
	public void ExportCarriesTheSoundSettingsAndResetWritesDefaults()
	{
		// Runs without a boot: the reset alone writes the default prefs.
		PlayerPrefsManager.deleteAllPlayerPrefs();
		Assert.Equal("0", Game.Pref("game8C"));
		Assert.Equal("836", Game.Pref("coins8A"));
		Assert.Equal("false", Game.Pref("SonidoFX"));
		Assert.Equal("0", Game.Pref("Percent"));

		PlayerPrefs.SetString("SonidoFX", "true");
		// A name with quotes and a backslash checks that the export escapes it and parses back
		// unchanged.
		PlayerPrefs.SetString("username", @"Ana D'Arc ""\o/""");
		var export = SimpleJSON.JSON.Parse(PlayerPrefsManager.getAllPlayerPrefs());
		Assert.Equal("true", export["sound"].Value);
		Assert.Equal("false", export["music"].Value);
		Assert.Equal(@"Ana D'Arc ""\o/""", export["username"].Value);
		// Element flags are nested per stage in the export, under statusStage keys.
		Assert.Equal("0", export["statusStage3"]["element3B"].Value);
	}
}
