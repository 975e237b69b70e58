/*
 * Reads and writes the game's saved values through Unity's PlayerPrefs store, with every working
 * method static. getAllPlayerPrefs reads a fixed list of login, settings and per-stage progress
 * keys and returns them as one JSON text, escaping each value through jsonPlayerPrefs as it is
 * spliced in. deleteAllPlayerPrefs resets every key getAllPlayerPrefs reads, and many more, to
 * starting values. It only overwrites, so keys it does not name keep whatever they held.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPrefsManager : MonoBehaviour {

	/// <summary>
	/// Every member that does work is static, so nothing here reads instance state and this
	/// constructor has nothing to set up.
	/// </summary>
	public PlayerPrefsManager () {
	}

	// setPlayerPrefs
	public static void setPlayerPrefs(string i_name, string i_value){
		// Overwrites any earlier value under i_name. This wrapper only stores strings, so numbers
		// and flags such as "0" or "false" go in as text.
		PlayerPrefs.SetString (i_name, i_value);
	}

	// getPlayerPrefs
	public static string getPlayerPrefs(string i_name){
		// An unset key comes back as an empty string, so a caller cannot tell it apart from a key
		// set to String.Empty, as deleteAllPlayerPrefs does for the login fields.
		return PlayerPrefs.GetString (i_name);
	}


	// A stored value escaped for getAllPlayerPrefs, an apostrophe as \u0027 so the quote swap keeps it.
	private static string jsonPlayerPrefs(string i_name){
		return SimpleJSON.JSONNode.Escape (PlayerPrefs.GetString (i_name)).Replace ("'", "\\u0027");
	}

	/// <summary>
	/// Builds the JSON by splicing values between single-quoted keys, then converts every quote in
	/// one pass. Every field comes out as a JSON string, counts included. The eight statusStageN
	/// objects each hold gameNA to gameNC and elementNA to elementNC. The output names sound and
	/// music, but their values are read from the SonidoFX and SonidoMusica keys. Example: username
	/// Ana gives 'username':'Ana', which the final swap turns into "username":"Ana". After
	/// deleteAllPlayerPrefs, totalCoins gives "totalCoins":"0".
	/// </summary>
	public static string getAllPlayerPrefs() {

		
		// Values are escaped as they are spliced in. Keys never written read back as an empty
		// string through GetString's default.
		string data = "{'result':'"+ jsonPlayerPrefs("result") + "'," +
			"'token':'"+ jsonPlayerPrefs("token") + "'," +
			"'iduser':'"+ jsonPlayerPrefs("iduser") + "'," +
			"'username':'"+ jsonPlayerPrefs("username") + "'," +
			"'email':'"+ jsonPlayerPrefs("email") + "'," +
			"'avatar':'"+ jsonPlayerPrefs("avatar") + "'," +
			"'totalBonus':'"+ jsonPlayerPrefs("totalBonus") + "'," +
			"'totalCoins':'"+ jsonPlayerPrefs("totalCoins") + "'," +
			"'sound':'"+ jsonPlayerPrefs("SonidoFX") + "'," +
			"'music':'"+ jsonPlayerPrefs("SonidoMusica") + "'," +
			"'statusStage1': {" +
				"'game1A':'"+ jsonPlayerPrefs("game1A") + "'," +
				"'game1B':'"+ jsonPlayerPrefs("game1B") + "'," +
				"'game1C':'"+ jsonPlayerPrefs("game1C") + "'," +
				"'element1A':'"+ jsonPlayerPrefs("element1A") + "'," +
				"'element1B':'"+ jsonPlayerPrefs("element1B") + "'," +
				"'element1C':'"+ jsonPlayerPrefs("element1C") + "'" +
			"}," +
			"'statusStage2': {" +
				"'game2A':'"+ jsonPlayerPrefs("game2A") + "'," +
				"'game2B':'"+ jsonPlayerPrefs("game2B") + "'," +
				"'game2C':'"+ jsonPlayerPrefs("game2C") + "'," +
				"'element2A':'"+ jsonPlayerPrefs("element2A") + "'," +
				"'element2B':'"+ jsonPlayerPrefs("element2B") + "'," +
				"'element2C':'"+ jsonPlayerPrefs("element2C") + "'" +
			"}," +
			"'statusStage3': {" +
				"'game3A':'"+ jsonPlayerPrefs("game3A") + "'," +
				"'game3B':'"+ jsonPlayerPrefs("game3B") + "'," +
				"'game3C':'"+ jsonPlayerPrefs("game3C") + "'," +
				"'element3A':'"+ jsonPlayerPrefs("element3A") + "'," +
				"'element3B':'"+ jsonPlayerPrefs("element3B") + "'," +
				"'element3C':'"+ jsonPlayerPrefs("element3C") + "'" +
			"}," +
			"'statusStage4': {" +
				"'game4A':'"+ jsonPlayerPrefs("game4A") + "'," +
				"'game4B':'"+ jsonPlayerPrefs("game4B") + "'," +
				"'game4C':'"+ jsonPlayerPrefs("game4C") + "'," +
				"'element4A':'"+ jsonPlayerPrefs("element4A") + "'," +
				"'element4B':'"+ jsonPlayerPrefs("element4B") + "'," +
				"'element4C':'"+ jsonPlayerPrefs("element4C") + "'" +
			"}," +
			"'statusStage5': {" +
				"'game5A':'"+ jsonPlayerPrefs("game5A") + "'," +
				"'game5B':'"+ jsonPlayerPrefs("game5B") + "'," +
				"'game5C':'"+ jsonPlayerPrefs("game5C") + "'," +
				"'element5A':'"+ jsonPlayerPrefs("element5A") + "'," +
				"'element5B':'"+ jsonPlayerPrefs("element5B") + "'," +
				"'element5C':'"+ jsonPlayerPrefs("element5C") + "'" +
			"}," +
			"'statusStage6': {" +
				"'game6A':'"+ jsonPlayerPrefs("game6A") + "'," +
				"'game6B':'"+ jsonPlayerPrefs("game6B") + "'," +
				"'game6C':'"+ jsonPlayerPrefs("game6C") + "'," +
				"'element6A':'"+ jsonPlayerPrefs("element6A") + "'," +
				"'element6B':'"+ jsonPlayerPrefs("element6B") + "'," +
				"'element6C':'"+ jsonPlayerPrefs("element6C") + "'" +
			"}," +
			"'statusStage7': {" +
				"'game7A':'"+ jsonPlayerPrefs("game7A") + "'," +
				"'game7B':'"+ jsonPlayerPrefs("game7B") + "'," +
				"'game7C':'"+ jsonPlayerPrefs("game7C") + "'," +
				"'element7A':'"+ jsonPlayerPrefs("element7A") + "'," +
				"'element7B':'"+ jsonPlayerPrefs("element7B") + "'," +
				"'element7C':'"+ jsonPlayerPrefs("element7C") + "'" +
			"}," +
			"'statusStage8': {" +
				"'game8A':'"+ jsonPlayerPrefs("game8A") + "'," +
				"'game8B':'"+ jsonPlayerPrefs("game8B") + "'," +
				"'game8C':'"+ jsonPlayerPrefs("game8C") + "'," +
				"'element8A':'"+ jsonPlayerPrefs("element8A") + "'," +
				"'element8B':'"+ jsonPlayerPrefs("element8B") + "'," +
				"'element8C':'"+ jsonPlayerPrefs("element8C") + "'" +
			"}" +
		"}";

		// Single quotes keep the literal readable in C#; a stored value holds none by now, so
		// swapping them all for double quotes only touches the literal.
		return data.Replace("'", "\"");
	}
	// deleteAllPlayerPrefs
	public static void deleteAllPlayerPrefs(){

		//USER LOGIN DATA
		PlayerPrefs.SetString ("result", String.Empty);
		// Every step here is an overwrite, not a removal, so afterwards each listed key exists
		// with its starting value. Login fields become empty strings, while totalBonus and
		// totalCoins start at "0".
		PlayerPrefs.SetString ("token", String.Empty);
		PlayerPrefs.SetString ("iduser", String.Empty);
		PlayerPrefs.SetString ("username", String.Empty);
		PlayerPrefs.SetString ("email", String.Empty);
		PlayerPrefs.SetString ("avatar", String.Empty);
		PlayerPrefs.SetString ("totalBonus", "0");
		PlayerPrefs.SetString ("totalCoins", "0");
		// These plain sound and music keys are not the ones getAllPlayerPrefs reports. The values
		// it shows as sound and music are set to "false" further down under SonidoMusica and
		// SonidoFX.
		PlayerPrefs.SetString ("sound", String.Empty);
		PlayerPrefs.SetString ("music", String.Empty);

		//GAMES COMPLETED STAGE 1
		PlayerPrefs.SetString ("game1A", "0");
		// Each of the eight stages gets the same six flags reset to "0". These are exactly the
		// keys getAllPlayerPrefs nests under statusStage1 to statusStage8, so adding a stage means
		// editing both methods.
		PlayerPrefs.SetString ("game1B", "0");
		PlayerPrefs.SetString ("game1C", "0");
		PlayerPrefs.SetString ("element1A", "0");
		PlayerPrefs.SetString ("element1B", "0");
		PlayerPrefs.SetString ("element1C", "0");

		//GAMES COMPLETED STAGE 2
		PlayerPrefs.SetString ("game2A", "0");
		PlayerPrefs.SetString ("game2B", "0");
		PlayerPrefs.SetString ("game2C", "0");
		PlayerPrefs.SetString ("element2A", "0");
		PlayerPrefs.SetString ("element2B", "0");
		PlayerPrefs.SetString ("element2C", "0");

		//GAMES COMPLETED STAGE 3
		PlayerPrefs.SetString ("game3A", "0");
		PlayerPrefs.SetString ("game3B", "0");
		PlayerPrefs.SetString ("game3C", "0");
		PlayerPrefs.SetString ("element3A", "0");
		PlayerPrefs.SetString ("element3B", "0");
		PlayerPrefs.SetString ("element3C", "0");

		//GAMES COMPLETED STAGE 4
		PlayerPrefs.SetString ("game4A", "0");
		PlayerPrefs.SetString ("game4B", "0");
		PlayerPrefs.SetString ("game4C", "0");
		PlayerPrefs.SetString ("element4A", "0");
		PlayerPrefs.SetString ("element4B", "0");
		PlayerPrefs.SetString ("element4C", "0");

		//GAMES COMPLETED STAGE 5
		PlayerPrefs.SetString ("game5A", "0");
		PlayerPrefs.SetString ("game5B", "0");
		PlayerPrefs.SetString ("game5C", "0");
		PlayerPrefs.SetString ("element5A", "0");
		PlayerPrefs.SetString ("element5B", "0");
		PlayerPrefs.SetString ("element5C", "0");

		//GAMES COMPLETED STAGE 6
		PlayerPrefs.SetString ("game6A", "0");
		PlayerPrefs.SetString ("game6B", "0");
		PlayerPrefs.SetString ("game6C", "0");
		PlayerPrefs.SetString ("element6A", "0");
		PlayerPrefs.SetString ("element6B", "0");
		PlayerPrefs.SetString ("element6C", "0");

		//GAMES COMPLETED STAGE 7
		PlayerPrefs.SetString ("game7A", "0");
		PlayerPrefs.SetString ("game7B", "0");
		PlayerPrefs.SetString ("game7C", "0");
		PlayerPrefs.SetString ("element7A", "0");
		PlayerPrefs.SetString ("element7B", "0");
		PlayerPrefs.SetString ("element7C", "0");

		//GAMES COMPLETED STAGE 8
		PlayerPrefs.SetString ("game8A", "0");
		PlayerPrefs.SetString ("game8B", "0");
		PlayerPrefs.SetString ("game8C", "0");
		PlayerPrefs.SetString ("element8A", "0");
		PlayerPrefs.SetString ("element8B", "0");
		PlayerPrefs.SetString ("element8C", "0");


		//BONUS STAGE 1
		PlayerPrefs.SetString ("bonus1A", "9.24");
		// From here each stage N gets bonusN, coinsN and reduccionN values for A, B and C. They
		// are fixed starting values, not zeros, written as text such as "9.24", and
		// getAllPlayerPrefs reports none of them.
		PlayerPrefs.SetString ("bonus1B", "15.58");
		PlayerPrefs.SetString ("bonus1C", "21.68");

		//COINS STAGE 1
		PlayerPrefs.SetString ("coins1A", "40");
		PlayerPrefs.SetString ("coins1B", "20");
		PlayerPrefs.SetString ("coins1C", "30");

		//REDUCTION MINIGAME STAGE 1
		PlayerPrefs.SetString ("reduccion1A", "4");
		PlayerPrefs.SetString ("reduccion1B", "2");
		PlayerPrefs.SetString ("reduccion1C", "3");

		//BONUS STAGE 2
		PlayerPrefs.SetString ("bonus2A", "12.66");
		PlayerPrefs.SetString ("bonus2B", "20.93");
		PlayerPrefs.SetString ("bonus2C", "34.08");

		//COINS STAGE 2
		PlayerPrefs.SetString ("coins2A", "40");
		PlayerPrefs.SetString ("coins2B", "20");
		PlayerPrefs.SetString ("coins2C", "30");

		//REDUCTION MINIGAME STAGE 2
		PlayerPrefs.SetString ("reduccion2A", "5");
		PlayerPrefs.SetString ("reduccion2B", "3");
		PlayerPrefs.SetString ("reduccion2C", "5");

		//BONUS STAGE 3
		PlayerPrefs.SetString ("bonus3A", "8.64");
		PlayerPrefs.SetString ("bonus3B", "14.67");
		PlayerPrefs.SetString ("bonus3C", "25.04");

		//COINS STAGE 3
		PlayerPrefs.SetString ("coins3A", "40");
		PlayerPrefs.SetString ("coins3B", "20");
		PlayerPrefs.SetString ("coins3C", "30");

		//REDUCTION MINIGAME STAGE 3
		PlayerPrefs.SetString ("reduccion3A", "3");
		PlayerPrefs.SetString ("reduccion3B", "3");
		PlayerPrefs.SetString ("reduccion3C", "4");

		//BONUS STAGE 4
		PlayerPrefs.SetString ("bonus4A", "1.86");
		PlayerPrefs.SetString ("bonus4B", "4.11");
		PlayerPrefs.SetString ("bonus4C", "6.19");

		//COINS STAGE 4
		PlayerPrefs.SetString ("coins4A", "40");
		PlayerPrefs.SetString ("coins4B", "20");
		PlayerPrefs.SetString ("coins4C", "30");

		//REDUCTION MINIGAME STAGE 4
		PlayerPrefs.SetString ("reduccion4A", "1");
		PlayerPrefs.SetString ("reduccion4B", "1");
		PlayerPrefs.SetString ("reduccion4C", "1");

		//BONUS STAGE 5
		PlayerPrefs.SetString ("bonus5A", "4.24");
		PlayerPrefs.SetString ("bonus5B", "8.88");
		PlayerPrefs.SetString ("bonus5C", "17.21");

		//COINS STAGE 5
		PlayerPrefs.SetString ("coins5A", "40");
		PlayerPrefs.SetString ("coins5B", "20");
		PlayerPrefs.SetString ("coins5C", "30");

		//REDUCTION MINIGAME STAGE 5
		PlayerPrefs.SetString ("reduccion5A", "2");
		PlayerPrefs.SetString ("reduccion5B", "2");
		PlayerPrefs.SetString ("reduccion5C", "3");

		//BONUS STAGE 6
		PlayerPrefs.SetString ("bonus6A", "15.13");
		PlayerPrefs.SetString ("bonus6B", "28.65");
		PlayerPrefs.SetString ("bonus6C", "46.85");

		//COINS STAGE 6
		PlayerPrefs.SetString ("coins6A", "40");
		PlayerPrefs.SetString ("coins6B", "20");
		PlayerPrefs.SetString ("coins6C", "30");

		//REDUCTION MINIGAME STAGE 6
		PlayerPrefs.SetString ("reduccion6A", "6");
		PlayerPrefs.SetString ("reduccion6B", "5");
		PlayerPrefs.SetString ("reduccion6C", "7");

		//BONUS STAGE 7
		PlayerPrefs.SetString ("bonus7A", "52.30");
		PlayerPrefs.SetString ("bonus7B", "81.75");
		PlayerPrefs.SetString ("bonus7C", "104.54");

		//COINS STAGE 7
		PlayerPrefs.SetString ("coins7A", "40");
		PlayerPrefs.SetString ("coins7B", "20");
		PlayerPrefs.SetString ("coins7C", "30");

		//REDUCTION MINIGAME STAGE 7
		PlayerPrefs.SetString ("reduccion7A", "21");
		PlayerPrefs.SetString ("reduccion7B", "11");
		PlayerPrefs.SetString ("reduccion7C", "8");

		//BONUS STAGE 8
		PlayerPrefs.SetString ("bonus8A", "130");
		PlayerPrefs.SetString ("bonus8B", "68");
		PlayerPrefs.SetString ("bonus8C", "336");

		//COINS STAGE 8
		PlayerPrefs.SetString ("coins8A", "836");
		// Stage 8 breaks the pattern of stages 1 to 7, whose coins are 40, 20 and 30 for A, B and
		// C in every stage.
		PlayerPrefs.SetString ("coins8B", "793");
		PlayerPrefs.SetString ("coins8C", "700");

		//REDUCTION MINIGAME STAGE 8
		PlayerPrefs.SetString ("reduccion8A", "25");
		PlayerPrefs.SetString ("reduccion8B", "25");
		PlayerPrefs.SetString ("reduccion8C", "25");

		//SETTINGS SOUND AND MUSIC
		PlayerPrefs.SetString ("SonidoMusica", "false");
		// These two keys are the ones getAllPlayerPrefs reports as music and sound, so both start
		// as the text "false", not as a bool.
		PlayerPrefs.SetString ("SonidoFX", "false");

		// The quiz totals are the only entries here written with SetInt, so they are stored as
		// integers, while Percent just after them is stored as the string "0".
		PlayerPrefs.SetInt ("TotalQuizLevel1", 0);
		PlayerPrefs.SetInt ("TotalQuizLevel2", 0);
		PlayerPrefs.SetInt ("TotalQuizLevel3", 0);
		PlayerPrefs.SetInt ("TotalQuizLevel4", 0);
		PlayerPrefs.SetInt ("TotalQuizLevel5", 0);
		PlayerPrefs.SetInt ("TotalQuizLevel6", 0);
		PlayerPrefs.SetInt ("TotalQuizLevel7", 0);
		PlayerPrefs.SetInt ("TotalQuizLevel8", 0);
		PlayerPrefs.SetString ("Percent", "0");


		// Logged only after every key above has been written.
		Debug.Log ("deleteAllPlayerPrefs");

	}

	

}
