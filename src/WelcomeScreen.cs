/*
 * Drives the welcome menu by showing one CanvasGroup panel and hiding another, and resets the city
 * map to its starting look when a new game begins. Each panel switch sets alpha, interactable and
 * blocksRaycasts together, with no animation. The reset path runs from handlerSessionButton
 * through RestartGameAspect into the map and pollution resets, which find scene objects and
 * restore default sprites, colors and active states.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeScreen : MonoBehaviour 
{
	public CanvasGroup darkerCG;
	public CanvasGroup loginCG;
	public CanvasGroup juegolibreCG;
	public CanvasGroup preferenciasCG;
	public CanvasGroup sincronizarCG;
	public Transform puntoBarra;
	public RectTransform barra;
	public Color grayCloudsColor;
	public Image nubes;
	public Image baseMap;
	public Transform mapLayersContainer;
	public Transform polutionLayersContainer;
	public CheckHandler musicHandler;
	public CheckHandler fxHandler;
	public Image rubbishImage;
	public GameObject bikeLanes;
	public GameObject[] gaviotas;
	public Image polucionRio;
	public Sprite basePolutionRio;

	/// <summary>
	/// Cached in Start, and the switches to and from the welcome panel need it set.
	/// </summary>
	CanvasGroup _thisCG;
	
	// Use this for initialization
	void Start () 
	{
		_thisCG = GetComponent<CanvasGroup>();
	}

	//Inicio sesión o crear cuenta
	public void handlerSessionButton()
	{
		// A missing key reads as 0, and only the values 0 and 1 act, so any other value leaves the
		// screen unchanged.
		if(PlayerPrefs.GetInt("FirstRun")==0)
		{
			StartCoroutine("fadeFromPreferenciasToLogin");
		}

		else if(PlayerPrefs.GetInt("FirstRun")==1)
		{
			PlayerPrefsManager.deleteAllPlayerPrefs();
			// Set after the clearing call, so that call cannot wipe the new value.
			PlayerPrefs.SetInt("FirstRun", 0);

			// The overlay stays shown until loginFadeOut or juegolibreFadeOut hides it again.
			darkerCG.alpha = 1f;
			darkerCG.interactable = true;
			darkerCG.blocksRaycasts = true;

			// DETALLE ALCALDIA
			AlcaldiaDetailHandler alcaldiaReference = FindObjectOfType<AlcaldiaDetailHandler>();
			// Needs an AlcaldiaDetailHandler in the scene, and its aspect is updated after the
			// prefs are cleared.
			alcaldiaReference.UpdateGameAspect();

			// Map and pollution layers go back to defaults before the welcome panel returns.
			RestartGameAspect();
			fadeFromPreferenciasToWelcome();
		}
	}

	void RestartGameAspect()
	{
		resetMapLayersHandler();
		resetPolutionLayersHandler();

	}

	private void resetMapLayersHandler()
	{
		Debug.Log("mapLayersHandler - Reseteando las capas del mapa a sus valores por defecto");

		//Reinicia los avatares
		VechicleAspect[] avatares = FindObjectsOfType<VechicleAspect>();
		
		// Every vehicle in the scene returns to its normal sprite with smoke on.
		foreach(VechicleAspect avatar in avatares)
		{
			avatar.SetNormalAspect();
		}

		//Busca y reinicia los elementos del mapa
		Transform[] transforms = mapLayersContainer.GetComponentsInChildren<Transform>();
		
		//recorre los elementos que tiene que actualizar
		foreach(Transform child in transforms)
		{
			// Names are matched by substring and the first branch wins, so a child named element12
			// takes the element1 branch, and the list also includes the container itself.
			if(child.name.IndexOf("element1") != -1)
			{
				// element1 only hides the bike lanes and leaves the child's own sprite as it is.
				bikeLanes.SetActive(false);
			}
			else if(child.name.IndexOf("element2") != -1)
			{
				child.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element20");
				rubbishImage.enabled = true;
			}
			else if(child.name.IndexOf("element3") != -1)
			{
				child.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element30");
				// gaviotas needs at least two entries, or this line throws.
				gaviotas[0].SetActive(true);
				gaviotas[1].SetActive(true);
			}
			else if(child.name.IndexOf("element4") != -1)
			{
				child.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element40");
				polucionRio.enabled = true;
				polucionRio.overrideSprite = basePolutionRio;
			}
			else if(child.name.IndexOf("element5") != -1)
			{
				// element5 to element7 only get their default sprites back, and no linked objects
				// change.
				child.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element50");
			}
			else if(child.name.IndexOf("element6") != -1)
			{
				child.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element60");
			}
			else if(child.name.IndexOf("element7") != -1)
			{
				child.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element70");
			}
		}
	}

	private void resetPolutionLayersHandler()
	{
		Debug.Log("polutionLayersHandler - Reseteando capa de polución a sus valores por defecto");
		
		//Busca y reinicia los elementos de la polución
		Image[] levels = polutionLayersContainer.GetComponentsInChildren<Image>();
		foreach(Image level in levels)
		{
			level.gameObject.SetActive(true);
			level.color = new Color(255,255,255,1f);
		}
		
		// Clouds and base map return to their starting gray color and base0 sprite.
		nubes.color = grayCloudsColor;
		baseMap.overrideSprite = Resources.Load<Sprite>("UI/base0");
		
		//Reinicia la máscara de los túneles
		TunnelMaskController[] tunelesMask = FindObjectsOfType<TunnelMaskController>();
		// Every tunnel mask goes back to its normal sprite.
		foreach(TunnelMaskController tunelMask in tunelesMask)
		{
			tunelMask.SetNormalMask();
		}
	}

	public void loginFadeOut()
	{
		// Hides the login panel and the darker overlay together, so that neither can catch clicks.
		loginCG.alpha = 0f;
		loginCG.interactable = false;
		loginCG.blocksRaycasts = false;

		darkerCG.alpha = 0f;
		darkerCG.interactable = false;
		darkerCG.blocksRaycasts = false;
	}

	public void juegolibreFadeOut()
	{
		juegolibreCG.alpha = 0f;
		juegolibreCG.interactable = false;
		juegolibreCG.blocksRaycasts = false;
		
		darkerCG.alpha = 0f;
		darkerCG.interactable = false;
		darkerCG.blocksRaycasts = false;
	}

	public void fadeFromWelcomeToJuegolibre()
	{
		_thisCG.alpha = 0f;
		_thisCG.interactable = false;
		_thisCG.blocksRaycasts = false;
		
		juegolibreCG.alpha = 1f;
		juegolibreCG.interactable = true;
		juegolibreCG.blocksRaycasts = true;
	}

	public void fadeFromWelcomeToLogin()
	{
		_thisCG.alpha = 0f;
		_thisCG.interactable = false;
		_thisCG.blocksRaycasts = false;
		
		loginCG.alpha = 1f;
		loginCG.interactable = true;
		loginCG.blocksRaycasts = true;
		// The login panel must carry a Login component, and its dialog is reset each time the
		// panel opens.
		loginCG.GetComponent<Login>().ResetDialog();
	}
	
	public void fadeFromLoginToWelcome()
	{
		loginCG.alpha = 0f;
		loginCG.interactable = false;
		loginCG.blocksRaycasts = false;
		
		_thisCG.alpha = 1f;
		_thisCG.interactable = true;
		_thisCG.blocksRaycasts = true;
	}
	
	public void fadeFromJuegolibreToWelcome()
	{
		juegolibreCG.alpha = 0f;
		juegolibreCG.interactable = false;
		juegolibreCG.blocksRaycasts = false;
		
		_thisCG.alpha = 1;
		_thisCG.interactable = true;
		_thisCG.blocksRaycasts = true;
	}
	
	public void fadeFromPreferenciasToWelcome()
	{
		preferenciasCG.alpha = 0f;
		preferenciasCG.interactable = false;
		preferenciasCG.blocksRaycasts = false;
		
		_thisCG.alpha = 1f;
		_thisCG.interactable = true;
		_thisCG.blocksRaycasts = true;
	}

	public void fadeFromPreferenciasToLogin()
	{
		preferenciasCG.alpha = 0f;
		preferenciasCG.interactable = false;
		preferenciasCG.blocksRaycasts = false;
		
		loginCG.alpha = 1f;
		loginCG.interactable = true;
		loginCG.blocksRaycasts = true;
		// Same reset as the welcome-to-login switch, so the dialog opens fresh from either path.
		loginCG.GetComponent<Login>().ResetDialog();
	}

	public void fadeFromPreferenciasToSincronizar()
	{
		preferenciasCG.alpha = 0f;
		preferenciasCG.interactable = false;
		preferenciasCG.blocksRaycasts = false;
		
		// Only this switch shows the sync panel, and nothing in this class hides it again.
		sincronizarCG.alpha = 1f;
		sincronizarCG.interactable = true;
		sincronizarCG.blocksRaycasts = true;
	}

}
