using UnityEngine;

/// <summary>
/// One of the map's mission buttons: opens that mission's popup over the darker and takes input
/// from the city map until PopupCloseButtonClick gives it back.
/// </summary>
public class MissionButtonClick : MonoBehaviour {

	public CanvasGroup cgPopup;
	public CanvasGroup cgDarker;
	public CanvasGroup cgCityMap;
	public PopupTexts popupTexts;

	public void missionSelected(int i_index) {
		// QuizController and MinijuegosTexts read the mission back from this pref.
		PlayerPrefsManager.setPlayerPrefs ("GameIndex", i_index.ToString ());

		cgDarker.alpha = 1;
		cgDarker.interactable = true;
		cgDarker.blocksRaycasts = true;

		cgPopup.alpha = 1;
		cgPopup.interactable = true;
		cgPopup.blocksRaycasts = true;

		cgCityMap.interactable = false;
		cgCityMap.blocksRaycasts = false;

		popupTexts.missionSelected (i_index);
	}
}
