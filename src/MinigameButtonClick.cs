/*
 * Hides the background and popup canvas groups when startMinigame runs; at Start, either group
 * whose alpha is below zero is made visible and interactive.
 */
using UnityEngine;

public class MinigameButtonClick : MonoBehaviour {
	
	public CanvasGroup cgBackground;
	public CanvasGroup cgPopup;

	void Start () 
	{
		if(cgBackground.alpha < 0 )
		{
			cgBackground.alpha = 1;
			cgBackground.interactable = true;
			cgBackground.blocksRaycasts = true;
		}
		
		if(cgPopup.alpha < 0)
		{
			cgPopup.alpha = 1;
			cgPopup.interactable = true;
			cgPopup.blocksRaycasts = true;
		}
	}

	public void startMinigame()
	{
		cgBackground.alpha = 0;
		cgBackground.interactable = false;
		cgBackground.blocksRaycasts = false;
		
		cgPopup.alpha = 0;
		cgPopup.interactable = false;
		cgPopup.blocksRaycasts = false;
	}
}
