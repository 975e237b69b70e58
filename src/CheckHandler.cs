/*
 * Drives one on/off checkbox for either music or sound effects, chosen by whether the object's
 * name contains "-musica" or "-fx". Start reads the saved "SonidoMusica" or "SonidoFX" value, sets
 * the check sprite and onOff, and applies it. For music it starts or stops the AudioSource on
 * gameCtrl; for effects it mutes or unmutes the button AudioSources found under the two canvases.
 * handlerOnOff flips onOff, saves the new value and reapplies it through disableAllSounds or
 * enableAllSounds, which rely on the child arrays Start filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckHandler : MonoBehaviour {

	public Transform canvas;
	public Transform canvasUI;
	public Transform gameCtrl;

	private Image check;
	private bool onOff;
	/// <summary>
	/// Filled in Start. GetComponentsInChildren without includeInactive skips inactive objects, so
	/// buttons inactive at that moment are never muted or unmuted, and the canvas root itself is
	/// part of the list.
	/// </summary>
	private Transform[] _allTransformInCanvas;
	private Transform[] _allTransformInCanvasUI;

	void Start () {
		check = GetComponent<Image>(); 

		_allTransformInCanvas = canvas.GetComponentsInChildren<Transform>(); 
		_allTransformInCanvasUI = canvasUI.GetComponentsInChildren<Transform>(); 

		// A saved value other than "true" or "false", such as one never set, matches neither
		// branch, leaving onOff and the sprite as they were (false and unchanged on the first
		// Start).
		if (PlayerPrefsManager.getPlayerPrefs("SonidoMusica")=="true") {
			if (this.name.IndexOf("-musica") != -1) {
				this.onOff = true;
				this.check.overrideSprite = Resources.Load<Sprite>("UI/check_on");
				// Music already playing goes on rather than starting over.
				if (!gameCtrl.GetComponent<AudioSource>().isPlaying) gameCtrl.GetComponent<AudioSource>().Play();
			}
		} else if (PlayerPrefsManager.getPlayerPrefs("SonidoMusica")=="false") {
			if (this.name.IndexOf("-musica") != -1) {
				this.onOff = false;
				this.check.overrideSprite = Resources.Load<Sprite>("UI/check_off");
				gameCtrl.GetComponent<AudioSource>().Stop();
			}
		}

		if (PlayerPrefsManager.getPlayerPrefs("SonidoFX")=="true") {
			if (this.name.IndexOf("-fx") != -1) {
				this.onOff = true;
				this.check.overrideSprite = Resources.Load<Sprite>("UI/check_on");
				
				// SONIDO en botones del Canvas
				foreach(Transform child in _allTransformInCanvas){
					// Only names starting with "Btn_" count here, while the CanvasUI pass below
					// uses "b_"; each matching object is expected to carry its own AudioSource.
					if(child.name.StartsWith("Btn_")){
						child.GetComponent<AudioSource>().mute = false;
					}
				}

				// SONIDO en botones del CanvasUI
				foreach(Transform child in _allTransformInCanvasUI){
					if(child.name.StartsWith("b_")){
						child.GetComponent<AudioSource>().mute = false;
					}
				}
			}
		} else if (PlayerPrefsManager.getPlayerPrefs("SonidoFX")=="false") {
			if (this.name.IndexOf("-fx") != -1) {
				this.onOff = false;
				this.check.overrideSprite = Resources.Load<Sprite>("UI/check_off");
				
				// SONIDO en botones del Canvas
				foreach(Transform child in _allTransformInCanvas){
					if(child.name.StartsWith("Btn_")){
						child.GetComponent<AudioSource>().mute = true;
					}
				}
				
				// SONIDO en botones del CanvasUI
				foreach(Transform child in _allTransformInCanvasUI){
					if(child.name.StartsWith("b_")){
						child.GetComponent<AudioSource>().mute = true;
					}
				}
			}
		}
	}

	public void resetSounds(){
		Debug.Log ("resetSounds");
		// Re-runs Start, which also re-collects both child arrays, so buttons added or activated
		// since the first Start get the saved mute state.
		this.Start ();
	}
	
	public void handlerOnOff() {
		Debug.Log ("handlerOnOff " + this.name);
		// onOff is the state before the click, e.g. a checked music box saves "false" and then
		// stops gameCtrl's music.
		if (this.onOff) {
			this.onOff = false;
			this.check.overrideSprite = Resources.Load<Sprite>("UI/check_off");

			if (this.name.IndexOf("-musica") != -1) {
				PlayerPrefsManager.setPlayerPrefs("SonidoMusica","false");
			} else if (this.name.IndexOf("-fx") != -1) {
				PlayerPrefsManager.setPlayerPrefs("SonidoFX","false");
			}

			this.disableAllSounds();
		} else {
			this.onOff = true;
			this.check.overrideSprite = Resources.Load<Sprite>("UI/check_on");

			if (this.name.IndexOf("-musica") != -1) {
				PlayerPrefsManager.setPlayerPrefs("SonidoMusica","true");
			} else if (this.name.IndexOf("-fx") != -1) {
				PlayerPrefsManager.setPlayerPrefs("SonidoFX","true");
			}

			this.enableAllSounds();
		}
	}

	/// <summary>
	/// Music is stopped rather than muted, so turning it back on with Play starts the clip over
	/// from the beginning.
	/// </summary>
	private void disableAllSounds() {
		if (this.name.IndexOf("-musica") != -1) {
			gameCtrl.GetComponent<AudioSource>().Stop();
		} else if (this.name.IndexOf("-fx") != -1) {
			// SONIDO en botones del Canvas
			foreach(Transform child in _allTransformInCanvas){
				if(child.name.StartsWith("Btn_")){
					child.GetComponent<AudioSource>().mute = true;
				}
			}
			
			// SONIDO en botones del CanvasUI
			foreach(Transform child in _allTransformInCanvasUI){
				if(child.name.StartsWith("b_")){
					child.GetComponent<AudioSource>().mute = true;
				}
			}
		}
	}

	private void enableAllSounds() {
		if (this.name.IndexOf("-musica") != -1) {
			gameCtrl.GetComponent<AudioSource>().Play();
		} else if (this.name.IndexOf("-fx") != -1) {
			// SONIDO en botones del Canvas
			foreach(Transform child in _allTransformInCanvas){
				if(child.name.StartsWith("Btn_")){
					child.GetComponent<AudioSource>().mute = false;
				}
			}
			
			// SONIDO en botones del CanvasUI
			foreach(Transform child in _allTransformInCanvasUI){
				if(child.name.StartsWith("b_")){
					child.GetComponent<AudioSource>().mute = false;
				}
			}
		}
	}
}
