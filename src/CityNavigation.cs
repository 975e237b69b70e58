/*
 * Lets the player pan the city map with one finger and pinch-zoom it with two, keeping the scaled
 * image over the whole screen. Start makes the camera show Screen.height world units and sets the
 * zoom range from a screen-height fit up to scale 1. On later runs it also hides the mission popup
 * and darker overlay. Update sends touches to moveGesture or zoomGesture; passing a limit clears
 * isZoom, isMoveX or isMoveY and starts a coroutine that eases the map back and sets the flag
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CityNavigation : MonoBehaviour {

	public  Camera cam;
	public  Image cityMap;
	public  RectTransform cityMapRectTransform;
	public  GameObject canvasUI;
	private float speed = 2.5f;
	private float maxScale, minScale, currentScale;
	/// <summary>
	/// Cleared while a reset coroutine snaps the scale back; zoom steps and the edge clamp wait
	/// until it is set again.
	/// </summary>
	private bool isZoom = true;
	private bool isMoveX = true;
	private bool isMoveY = true;

	private const float MAP_WIDTH = 3840f;
	private const float MAP_HEIGHT = 2160f;
	private int _firstRun;

	void Start () {
		Debug.Log ("CityNavigation > Start");
		Time.timeScale = 1.0f;

		// Checkea si es la primera vez que corre la app desde que fue instalada
		_firstRun = PlayerPrefs.GetInt ("FirstRun");
		if (_firstRun == 0) {
			// First Run, muestra el dialogo de login
			Debug.Log ("First Run - Muestra login");
			PlayerPrefsManager.setPlayerPrefs("Percent","0");
		} else {
			Debug.Log ("NOT First Run - Oculta dialogo de login. User: "+PlayerPrefsManager.getPlayerPrefs("username"));
			AlcaldiaDetailHandler alcaldiaDetailHandler = FindObjectOfType<AlcaldiaDetailHandler>(); 
			// Returning players get the game aspect refreshed and both popups hidden; a
			// CanvasGroup with alpha 0 and interactable and blocksRaycasts off is invisible and
			// takes no input.
			alcaldiaDetailHandler.UpdateGameAspect ();

			// Oculta el dialogo de Login y Darker
			CanvasGroup[] dialogGroup = canvasUI.GetComponentsInChildren<CanvasGroup>();
			foreach (CanvasGroup dialogItem in dialogGroup) {
				if (dialogItem.name.IndexOf ("ImagePopupMision") != -1) {
					dialogItem.alpha = 0;
					dialogItem.interactable = false;
					dialogItem.blocksRaycasts = false;
				} else if (dialogItem.name.IndexOf ("PopupDarker") != -1) {
					dialogItem.alpha = 0;
					dialogItem.interactable = false;
					dialogItem.blocksRaycasts = false;
				}
			}
		}

		cam.orthographicSize = Screen.height * 0.5f;
		cam.pixelRect = new Rect (0, 0, Screen.width, Screen.height);
		// minScale fits the map's height to the screen: a 1080-pixel-tall screen gives 1080 / 2160
		// = 0.5.
		currentScale = minScale = Screen.height / MAP_HEIGHT;
		maxScale = 1;
		cityMapRectTransform.localScale = new Vector3 (minScale, minScale, 1);
	}

	void Update () {
		if (Input.touchCount == 1){
			moveGesture ();
		} else if (Input.touchCount == 2){
			zoomGesture ();
		}
	}

	private void zoomGesture () {
		Touch touchZero = Input.GetTouch (0);
		Touch touchOne = Input.GetTouch (1);

		Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
		Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
		
		float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
		float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

		float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

		// Aleja
		if (deltaMagnitudeDiff < 0) {
			// Each frame scales by 1.5%; the check comes before the step, so the scale can pass
			// maxScale once (0.99 becomes 1.005) before the next frame triggers the reset.
			if (currentScale < maxScale && isZoom) {
				cityMapRectTransform.localScale = new Vector3 (cityMapRectTransform.localScale.x * 1.015f, cityMapRectTransform.localScale.y * 1.015f, 1);
				currentScale = cityMapRectTransform.localScale.x;
			} else {
				isZoom = false;
				StartCoroutine("resetImgSizeZoomIn");
			}
		}

		// Acerca
		else if (deltaMagnitudeDiff > 0) {
			if (currentScale > minScale && isZoom) {
				cityMapRectTransform.localScale = new Vector3 (cityMapRectTransform.localScale.x * 0.985f, cityMapRectTransform.localScale.y * 0.985f, 1);
				currentScale = cityMapRectTransform.localScale.x;
			} else {
				isZoom = false;
				StartCoroutine("resetImgSizeZoomOut");
			}
		}

		// Checkea que ninguna parte de la imagen quede brillando
		if (isZoom) {
			// Treats localPosition as the offset from the screen centre: on a 1920-wide screen a
			// 3840-wide map at scale 0.5 has half width 960, so position 100 puts the left edge at
			// -860, inside -960, and tmpPosX snaps to 0.
			float tmpPosX = cityMapRectTransform.localPosition.x;
			float tmpPosY = cityMapRectTransform.localPosition.y;

			float sizeX1 = cityMapRectTransform.localPosition.x - cityMapRectTransform.sizeDelta[0] * currentScale * 0.5f;
			float sizeX2 = cityMapRectTransform.localPosition.x + cityMapRectTransform.sizeDelta[0] * currentScale * 0.5f;

			// Horiz
			if (sizeX1 > Screen.width * -0.5f) {
				tmpPosX = (cityMapRectTransform.sizeDelta[0] * currentScale * 0.5f - Screen.width * 0.5f);
			} else if (sizeX2 < Screen.width * 0.5f) {
				tmpPosX = (Screen.width * 0.5f - cityMapRectTransform.sizeDelta[0] * currentScale * 0.5f);
			}
			
			// sizeY1 is the top edge and sizeY2 the bottom; a top edge below the screen top is
			// pulled up to it, otherwise a bottom edge above the screen bottom is pulled down to
			// it.
			float sizeY1 = cityMapRectTransform.localPosition.y + cityMapRectTransform.sizeDelta[1] * currentScale * 0.5f;
			float sizeY2 = cityMapRectTransform.localPosition.y - cityMapRectTransform.sizeDelta[1] * currentScale * 0.5f;
			 // Vert
			if (sizeY1 < Screen.height * 0.5f) {
				tmpPosY = (Screen.height * 0.5f - cityMapRectTransform.sizeDelta[1] * currentScale * 0.5f);
			} else if (sizeY2 > Screen.height * -0.5f) {
				tmpPosY = (cityMapRectTransform.sizeDelta[1] * currentScale * 0.5f - Screen.height * 0.5f);
			}
			cityMapRectTransform.localPosition = new Vector3(tmpPosX, tmpPosY, 0f);
		}
	}

	private void moveGesture () {
		// Bounds are screen pixels from the bottom-left corner, compared with the map's world
		// position: the centre may move half the overflow either side of the screen centre, e.g.
		// screen 1920 and scaled width 2400 give 720 to 1200.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) {
			Vector2 delta = Input.GetTouch (0).deltaPosition;

			// X
			if (delta.x < 0) {
				float posX = (cityMapRectTransform.sizeDelta [0] * currentScale - Screen.width) * -0.5f + Screen.width * 0.5f;
				// The test uses the position before this move, so a fast drag can overshoot by one
				// step, which xToLeft then walks back.
				if (cityMap.transform.position.x > posX && isMoveX == true) {
					cityMap.transform.Translate (delta.x * speed, 0, 0);
				} else if (isMoveX) {
					isMoveX = false;
					StartCoroutine ("xToLeft");
				}
			} else if (delta.x > 0) {
				float posX = (cityMapRectTransform.sizeDelta[0] * currentScale - Screen.width) * 0.5f + Screen.width * 0.5f;
				if (cityMap.transform.position.x < posX && isMoveX == true) {
					cityMap.transform.Translate (delta.x * speed, 0, 0);
				} else if (isMoveX) {
					isMoveX = false;
					StartCoroutine ("xToRight");
				}
			}

			// Y
			if (delta.y > 0) {
				float posY = (cityMapRectTransform.sizeDelta [1] * currentScale - Screen.height) * 0.5f + Screen.height * 0.5f;
				if (cityMap.transform.position.y < posY && isMoveY == true) {
					cityMap.transform.Translate (0, delta.y * speed, 0);
				} else if (isMoveY) {
					isMoveY = false;
					StartCoroutine ("yToUp");
				}
			} else if (delta.y < 0) {
				float posY = (cityMapRectTransform.sizeDelta [1] * currentScale - Screen.height) * -0.5f + Screen.height * 0.5f;
				if (cityMap.transform.position.y > posY && isMoveY == true) {
					cityMap.transform.Translate (0, delta.y * speed, 0);
				} else if (isMoveY) {
					isMoveY = false;
					StartCoroutine ("yToDown");
				}
			}
		}
	}

	private void zoomMouseWheel () {
		// Changes sizeDelta rather than localScale: a wheel value of 0.1 gives ×1.1 and -0.1 gives
		// ×0.9, and the reset coroutines read this sizeDelta.
		if (Input.GetAxis ("Mouse ScrollWheel")> 0f) {
			cityMap.GetComponent<RectTransform>().sizeDelta += (cityMap.GetComponent<RectTransform>().sizeDelta * Input.GetAxis("Mouse ScrollWheel" ));

		} else  if (Input.GetAxis ("Mouse ScrollWheel")< 0f) {
			cityMap.GetComponent<RectTransform>().sizeDelta -= (cityMap.GetComponent<RectTransform>().sizeDelta * - Input.GetAxis("Mouse ScrollWheel" ));
		}
	}

	/// <summary>
	/// The loop length depends only on sizeDelta width, which scaling leaves alone: at or below
	/// 3840 it ends at once, while 3850 runs four frames of 1.5% growth before the scale snaps to
	/// maxScale.
	/// </summary>
	private IEnumerator resetImgSizeZoomIn () {
		float width = cityMapRectTransform.sizeDelta[0];

		while (width > MAP_WIDTH) {
			cityMapRectTransform.localScale = new Vector3 (cityMapRectTransform.localScale.x*1.015f, cityMapRectTransform.localScale.y*1.015f, 1);
			currentScale = cityMapRectTransform.localScale.x;
			yield return null;
			width -= speed;
		}

		cityMapRectTransform.localScale = new Vector3 (maxScale, maxScale, 1);
		currentScale = maxScale;
		isZoom = true;
	}

	/// <summary>
	/// Same pattern for zooming out: frames run while sizeDelta height, raised by 2.5 each frame,
	/// is below the screen height, then the scale snaps to minScale.
	/// </summary>
	private IEnumerator resetImgSizeZoomOut () {
		float height = cityMapRectTransform.sizeDelta [1];
		
		while (height < Screen.height){
			cityMapRectTransform.localScale = new Vector3 (cityMapRectTransform.localScale.x*0.985f, cityMapRectTransform.localScale.y*0.985f, 1);
			currentScale = cityMapRectTransform.localScale.x;
			yield return null;
			height += speed;
		}
		
		cityMapRectTransform.localScale = new Vector3 (minScale, minScale, 1);
		currentScale = minScale;
		isZoom = true;
	}

	/// <summary>
	/// Moves the map 1.5 units per frame from where it stopped up to the left-drag bound, computed
	/// once at the start, then re-enables horizontal dragging.
	/// </summary>
	private IEnumerator xToLeft () {
		float posX = (cityMapRectTransform.sizeDelta[0] * currentScale - Screen.width)*-0.5f + Screen.width * 0.5f;
		float pos = cityMap.transform.position.x;

		while (pos< posX) {
			cityMap.transform.position = new Vector2 (pos, cityMap.transform.position.y);
			yield return null;
			pos += 1.5f;
		}

		isMoveX = true;
	}

	private IEnumerator xToRight () {
		float posX = (cityMapRectTransform.sizeDelta[0] * currentScale - Screen.width)*0.5f + Screen.width * 0.5f;
		float pos = cityMap.transform.position.x;

		while (pos> posX) {
			cityMap.transform.position = new Vector2 (pos, cityMap.transform.position.y);
			yield return null;
			pos -= 1.5f;
		}
		isMoveX = true;
	}

	/// <summary>
	/// Steps the y position down 1.5 per frame until it is back at the upper bound used for upward
	/// drags, then re-enables vertical dragging.
	/// </summary>
	private IEnumerator yToUp () {
		float posY = (cityMapRectTransform.sizeDelta[1] * currentScale - Screen.height)*0.5f + Screen.height * 0.5f;
		float pos = cityMap.transform.position.y;
		
		while (pos> posY) {
			cityMap.transform.position = new Vector2 (cityMap.transform.position.x, pos);
			yield return null;
			pos -= 1.5f;
		}
		isMoveY = true;
	}

	private IEnumerator yToDown () {
		float posY = (cityMapRectTransform.sizeDelta[1] * currentScale - Screen.height)*-0.5f + Screen.height * 0.5f;
		float pos = cityMap.transform.position.y;
		
		while (pos < posY) {
			cityMap.transform.position = new Vector2 (cityMap.transform.position.x, pos);
			yield return null;
			pos += 1.5f;
		}
		isMoveY = true;
	}
}
