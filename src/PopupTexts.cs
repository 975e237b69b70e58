/*
 * Fills a popup's text labels with mission texts from XMLParser when a mission is picked, putting
 * the stored username in place of a player-name marker.
 */
using UnityEngine;

public class PopupTexts : MonoBehaviour {

	private int _indexMinigame = -1;

	private string _username;

	private XMLParser _xmlParsing = new XMLParser();

	// Use this for initialization
	void Start () {
		_xmlParsing.initXML ();

		_username = PlayerPrefsManager.getPlayerPrefs ("username");
	}

	public void missionSelected(int i_index) {
		Debug.Log ("PopupTexts > missionSelected" + i_index);

		IndexMinigame = i_index;
	}

	public int IndexMinigame {

		get {
			return _indexMinigame;
		}

		set {
			_indexMinigame = value;

			// text que se va a cambiar...
			UnityEngine.UI.Text[] list = GetComponentsInChildren<UnityEngine.UI.Text>();
			foreach (UnityEngine.UI.Text t in list) {

				if (t.name.IndexOf ("minijuego") != -1) {
					t.text = findTextObject(t);
				}
			}
		}
	}

	string findTextObject(UnityEngine.UI.Text i_text) {
		
		string result = string.Empty;

		foreach(XMLParser.GameText gameText in _xmlParsing.gameTexts) {
			if (i_text.name.Equals (gameText.id)) {
				result = gameText.text;

				// Only one casing of the marker is replaced. If both appear, the capitalized one
				// wins.
				if (result.IndexOf ("[Nombre del jugador]") != -1) {
					result = result.Replace("[Nombre del jugador]", PlayerPrefsManager.getPlayerPrefs ("username"));
				} else if (result.IndexOf ("[nombre del jugador]") != -1) {
					result = result.Replace("[nombre del jugador]", PlayerPrefsManager.getPlayerPrefs ("username"));
				}

				break;
			}
		}

		return result;
	}
}
