/*
 * Closes a popup by hiding the darkening layer and the popup's own CanvasGroup, then gives input
 * back to the city map.
 */
using UnityEngine;
using System.Collections;

public class PopupCloseButtonClick : MonoBehaviour {

	public CanvasGroup imageCityMap;
	public CanvasGroup imagePopupDarker;
	private CanvasGroup _thisCG;

	// Use this for initialization
	void Start () {
		_thisCG = GetComponentInParent<CanvasGroup> ();
	}

	public void clickHandleButtonClose() {
		imagePopupDarker.alpha = 0.0f;
		imagePopupDarker.interactable = false;
		imagePopupDarker.blocksRaycasts = false;

		// The coroutine does all its work before its first yield, so the popup is hidden at once
		// rather than faded.
		StartCoroutine ("popupFadeOut");
	}

	IEnumerator popupFadeOut() {

		_thisCG.interactable = false;
		_thisCG.blocksRaycasts = false;
		_thisCG.alpha = 0.0f;

		imageCityMap.interactable = true;
		imageCityMap.blocksRaycasts = true;

		yield return null;
	}
}
