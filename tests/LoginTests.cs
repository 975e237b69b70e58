/*
 * Drives the login panel against the in-process game server that Game starts: a successful login
 * and the prefs it stores, field checks that stop a request, wrong-password and unreachable-server
 * errors, and a sync upload read back by a later login. Logins type into the email and password
 * fields and click b_login-comenzar; results are read from PlayerPrefs and panel alphas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
	[Fact]
	public void LoginStoresTheServerDataAndClosesThePanel()
	{
		Game.Boot();
		// Game.LogIn uses the default account, which has won game1A and owns element1A.
		Game.LogIn();
		Assert.Equal(1, PlayerPrefs.GetInt("FirstRun"));
		// The session token from the server is stored as 32 characters.
		Assert.Equal(32, Game.Pref("token").Length);
		Assert.Equal("Ana", Game.Pref("username"));
		Assert.Equal("120", Game.Pref("totalCoins"));
		Assert.Equal("true", Game.Pref("SonidoFX"));
		Assert.Equal("1", Game.Pref("game1A"));
		Assert.Equal("1", Game.Pref("element1A"));
		Assert.Equal("0", Game.Pref("game5B"));
		// Per-game tables such as bonus, coins and reduccion values come down with the login as
		// well.
		Assert.Equal("15.58", Game.Pref("bonus1B"));
		Assert.Equal("836", Game.Pref("coins8A"));
		Assert.Equal("25", Game.Pref("reduccion8C"));
		// Percent adds the reduction of each measure the player owns: element1A gives 4.
		Assert.Equal("4", Game.Pref("Percent"));
		Assert.Equal("04%", Game.Text("t_percent"));
		Assert.Equal("check_on", Game.Get<Image>("b_check-fx").overrideSprite.name);
		Assert.Equal(0, Game.Alpha("ImagePopupLogin"));
		Assert.Equal(0, Game.Alpha("PopupDarker"));
		// The password field is emptied once login succeeds.
		Assert.Equal("", Game.Get<InputField>("input_password").text);

		// Logged out, at the next start a measure bought in free play, then logged in again:
		// Percent is the account's.
		Game.Run("click Btn_preferencias", "click b_sesion", "load _Carbono2050", "click b_bienvenida-juegolibre", "click b_juegolibre-comenzar");
		PlayerPrefs.SetString("game2A", "1");
		// The won game2A lets the free-play buy go through; b_easymoney pays for it, and
		// element2A's reduction of 5 becomes Percent.
		Game.Run("click b_mision-2", "click b_alcaldia-2", "click b_easymoney", "click b_alcaldia-mision-2", "click b_comprar-1", "click b_detalle-volver");
		Assert.Equal("5", Game.Pref("Percent"));
		// Logging in again replaces the free-play data with the account's: element2A back to 0 and
		// Percent 4.
		Game.Run("click Btn_preferencias", "click b_sesion", "type input_email ana@carbono.test", "type input_password clima2050", "click b_login-comenzar");
		Assert.Equal("0", Game.Pref("element2A"));
		Assert.Equal("4", Game.Pref("Percent"));

		// Logged out and into free play in the same run, the login panel from Preferencias logs in again.
		Game.Run("click Btn_preferencias", "click b_sesion", "click b_bienvenida-juegolibre", "click b_juegolibre-comenzar", "click Btn_preferencias", "click b_sesion");
		Game.Run("type input_email ana@carbono.test", "type input_password clima2050", "click b_login-comenzar");
		Assert.Equal("04%", Game.Text("t_percent"));

		// A new player's missing values come as null and take the defaults.
		Game.Boot();
		// This account's values come as null and are replaced by the defaults.
		Game.LogIn("luis@carbono.test", "verde");
		Assert.Equal("1", Game.Pref("avatar"));
		Assert.Equal("0", Game.Pref("totalCoins"));
		Assert.Equal("0", Game.Pref("game2A"));
		Assert.Equal("0", Game.Pref("Percent"));
	}

	[Fact]
	public void FieldChecksStopTheLoginBeforeAnyRequest()
	{
		Game.Boot();
		// "ana.carbono.test" has no @, so it is rejected as a malformed email.
		Game.Run("click b_bienvenida-login", "type input_email ana.carbono.test", "type input_password x", "click b_login-comenzar");
		Assert.Equal("El email es incorrecto", Game.Text("t_login-check-answer"));
		// "type" with no text empties the field.
		Game.Run("type input_email", "click b_login-comenzar");
		Assert.Equal("Es necesario introducir un email", Game.Text("t_login-check-answer"));
		Game.Run("type input_email ana@carbono.test", "type input_password", "click b_login-comenzar");
		Assert.Equal("El necesario introducir una password", Game.Text("t_login-check-answer"));
		Game.Run("type input_email", "click b_login-comenzar");
		Assert.Equal("Es necesario introducir un email y una password", Game.Text("t_login-check-answer"));
		// The check text is made fully visible when a check fails.
		Assert.Equal(1f, Game.Get<Text>("t_login-check-answer").color.a);
		// No stored token shows that no request was sent.
		Assert.Equal("", Game.Pref("token"));
	}

	[Fact]
	public void WrongPasswordAndServerFailureShowTheirMessageAndGiveTheButtonsBack()
	{
		Game.Boot();
		Game.LogIn("ana@carbono.test", "mala");
		// The server's refusal turns into the "user does not exist" message, and the button and
		// its label come back for another try.
		Assert.Equal("El usuario introducido no existe", Game.Text("t_login-check-answer"));
		Assert.True(Game.Get<Button>("b_login-comenzar").enabled);
		Assert.Equal("Comenzar", Game.Text("t_login-comenzar"));
		// FirstRun stays 0, as no login took place.
		Assert.Equal(0, PlayerPrefs.GetInt("FirstRun"));

		// Points the login at an address the test expects to fail, so the request ends in the sync
		// error.
		Object.FindObjectOfType<Login>().url = "http://127.0.0.1:9/login";
		Game.LogIn();
		Assert.Equal("Error al sincronizar la información de usuario", Game.Text("t_login-check-answer"));
		Assert.True(Game.Get<Button>("b_login-volver").enabled);
		// The login panel stays open after the failure.
		Assert.Equal(1, Game.Alpha("ImagePopupLogin"));
	}

	[Fact]
	public void SyncSendsProgressForTheNextLoginAndShowsFailures()
	{
		// A server of its own keeps this upload away from the account data other tests read from
		// the shared server; the finally restores the shared address.
		using var server = GameServer.OnFreePort();
		string shared = Scenes.serverUrl;
		Scenes.serverUrl = server.Url;
		try
		{
			Game.Boot();
			Game.LogIn("luis@carbono.test", "verde");
			// Local progress changed after login, to be uploaded by the sync button.
			PlayerPrefs.SetString("game2A", "1");
			PlayerPrefs.SetString("element2A", "1");
			PlayerPrefs.SetString("totalCoins", "77");
			PlayerPrefs.SetString("SonidoMusica", "true");
			Game.Run("click Btn_preferencias", "click b_preferencias-sincronizar");
			Assert.Equal(1, Game.Alpha("ImagePopupSincronizar"));
			Game.Run("click b_sincronizar-enviar");
			Assert.Equal(0, Game.Alpha("ImagePopupSincronizar"));

			Game.Boot();
			Game.LogIn("luis@carbono.test", "verde");
			// A fresh install that logs in gets the uploaded values back, with Percent 5 derived
			// from element2A.
			Assert.Equal("1", Game.Pref("game2A"));
			Assert.Equal("1", Game.Pref("element2A"));
			Assert.Equal("77", Game.Pref("totalCoins"));
			Assert.Equal("true", Game.Pref("SonidoMusica"));
			Assert.Equal("5", Game.Pref("Percent"));

			Object.FindObjectOfType<Login>().urlSinc = "http://127.0.0.1:9/gamesinc";
			// The buttons are hidden first so the checks below show that the failure brings them
			// back.
			Game.Obj("b_sincronizar-enviar").SetActive(false);
			Game.Obj("b_sincronizar-cerrar").SetActive(false);
			Game.Run("click Btn_preferencias", "click b_preferencias-sincronizar");
			// Called directly, then run until idle so the failing request completes.
			Object.FindObjectOfType<Login>().btnSincronizacion();
			SceneManager.RunUntilIdle();
			Assert.True(Game.Get<Text>("t_sincronizar-error").enabled);
			Assert.True(Game.Obj("b_sincronizar-enviar").activeSelf);
			Assert.True(Game.Obj("b_sincronizar-cerrar").activeSelf);
			Assert.Equal(1, Game.Alpha("ImagePopupSincronizar"));
		}
		finally
		{
			Scenes.serverUrl = shared;
		}
	}
}
