using UnityEngine;

/// <summary>
/// Runs once, survives scene loads so its audio source stays alive, then opens the menu scene.
/// </summary>
public class soundOptions : MonoBehaviour {

	private bool isMuted = false;

	void Start () {
		DontDestroyOnLoad (this);

		// A new install gets the saved data's defaults once, before anything reads them.
		if (!PlayerPrefs.HasKey ("FirstRun")) {
			PlayerPrefsManager.deleteAllPlayerPrefs ();
			PlayerPrefs.SetInt ("FirstRun", 0);
		}

		// Only the exact value "false" mutes it; any other stored value leaves sound on.
		if (PlayerPrefsManager.getPlayerPrefs("SonidoFX")=="false") {
			GetComponent<AudioSource>().mute = true;
		}

		Application.LoadLevel ("menu");
	}

}
