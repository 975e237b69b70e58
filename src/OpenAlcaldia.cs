using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The alcaldía panel: shows the player's credits and bonus each time it opens.
/// </summary>
public class OpenAlcaldia : MonoBehaviour {

	public Text coinsText;
	public Text bonusText;

	public void openAlcaldia() {
		coinsText.text = PlayerPrefsManager.getPlayerPrefs ("totalCoins");
		bonusText.text = PlayerPrefsManager.getPlayerPrefs ("totalBonus");

		CanvasGroup cg = GetComponent<CanvasGroup> ();
		cg.alpha = 1;
		cg.interactable = true;
		cg.blocksRaycasts = true;
	}
}
