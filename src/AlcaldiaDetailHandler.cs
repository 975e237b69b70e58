/*
 * Runs a detail screen for one mission's three purchasable measures and for the city map that
 * reflects them, with progress and purchase state kept as strings in PlayerPrefsManager. Opening a
 * mission, either directly or from an image popup, renames its Text children to mission-specific
 * ids and fills them from the XML text table. It then fills each slide's cost, reduction and
 * image, redraws the progress bar, map layers and pollution layers, and releases unused assets.
 * salesHandler enforces the purchase order A, then B, then C, debits coins, adds bonus and
 * reduction percent, and redraws the slides. The three slides sit side by side in slideContainer
 * and are scrolled by coroutines, while the transition methods swap which CanvasGroup is visible
 * and clickable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Expects a CanvasGroup on the same GameObject, read in Start, and every public reference assigned
/// in the Inspector; the methods below dereference them without null checks.
/// </summary>
public class AlcaldiaDetailHandler : MonoBehaviour
{
	/// <summary>
	/// Index of the slide in view, kept between 1 and 3 by the navigation methods. The container's
	/// resting x is -834 * (currentSlide - 2), so slide 1 sits at 834, slide 2 at 0 and slide 3 at
	/// -834.
	/// </summary>
	private int currentSlide = 1;
	/// <summary>
	/// Holds the id-to-text table that findTextObject searches; initXML fills it in Start.
	/// </summary>
	private XMLParser _xmlParsing = new XMLParser();
	private CanvasGroup _thisCG;
	/// <summary>
	/// Selected mission, 1 to 8 in the keys and tables used here. It is -1 until a mission is
	/// opened, and PercentForGame cannot index that value.
	/// </summary>
	private int _gameIndex;
	/// <summary>
	/// Image popup that opened this screen, found by buttonIdentifier. It stays set between calls,
	/// so a later call that finds no visible popup reuses the previous one.
	/// </summary>
	private CanvasGroup _cgPopupOn;

	public Image btnLeft;
	public Image btnRight;
	/// <summary>
	/// Parent of the three slides laid side by side; its local x decides which slide is in view.
	/// </summary>
	public GameObject slideContainer;
	public CanvasGroup slide1;
	public CanvasGroup slide2;
	public CanvasGroup slide3;
	public CanvasGroup alcaldiaCG;

	public Transform mapLayersContainer;
	public Transform polutionLayersContainer;

	public Image nubes;
	public Image baseMap;

	/// <summary>
	/// Marker that pointHandler moves along barra and tints with the current band colour.
	/// </summary>
	public Transform puntoBarra;
	public Transform allPopups;
	public RectTransform barra;
	
	public OpenAlcaldia openAlcaldia;

	/// <summary>
	/// Progress colours by band: index 0 for 0 to 33, index 1 for 34 to 66 and index 2 for 67 to
	/// 100, so at least three entries are required.
	/// </summary>
	public Color[] barColors;

	public Image polucionRio;
	/// <summary>
	/// Indexed 0, 1 and 2 for the element4 states none, A and B bought; once C is bought the river
	/// image is disabled instead.
	/// </summary>
	public Sprite[] polucionRioSprites;

	/// <summary>
	/// Needs at least two entries: index 1 is deactivated once 3B is bought, and both once 3C is.
	/// </summary>
	public GameObject[] gaviotas;

	/// <summary>
	/// The first car and the first bus switch to the eco look after 1A and 1B, so both lists need
	/// at least one element once those measures are bought.
	/// </summary>
	public List<VechicleAspect> cars;
	public List<VechicleAspect> buses;
	public GameObject bikeLanes;

	public Text percentText;

	public TunnelMaskController tunnelMaskControllerBg;
	public TunnelMaskController tunnelMaskControllerFg;

	public Text warningMessageText;

	public Image rubbishImage;

	// Use this for initialization
	void Start () {
		// Must run before setAlcaldiaTextsDetail or any transition, because all of them use
		// _thisCG.
		_thisCG = GetComponent<CanvasGroup>();
		GameIndex = -1;
		_cgPopupOn = null;
		// Loads the text table now so that findTextObject has entries when a mission is opened.
		_xmlParsing.initXML();
	}

	/// <summary>
	/// Redraws everything driven by saved state: the progress bar from Percent, the map sprites
	/// from the element flags and the pollution overlay layers. It then starts unloading assets,
	/// because each redraw loads sprites through Resources.Load.
	/// </summary>
	public void UpdateGameAspect()
	{
		pointHandler();
		mapLayersHandler();
		UpdatePolutionLayers();
		// Started last, after the sprite swaps made by the calls above have dropped their
		// references to the previous sprites.
		StartCoroutine(FreeUnusedResourcesCoroutine());
	}

	private IEnumerator FreeUnusedResourcesCoroutine()
	{
		Debug.Log("Unloading unused resources...");
		// Unloads assets that nothing references any more, such as sprites replaced through
		// overrideSprite. The loop yields one frame at a time until the operation reports done.
		AsyncOperation freeOp = Resources.UnloadUnusedAssets();
		while (!freeOp.isDone) {
			yield return null;
		}
	}

	public void EasyMoney()
	{
		// Works only in development builds, and it overwrites the coin total with 500 rather than
		// adding to it.
		if (Debug.isDebugBuild) {
			PlayerPrefsManager.setPlayerPrefs("totalCoins", "500");
		}
	}

	/// <summary>
	/// Entry point for showing a mission; Start must have run first. The order matters: GameIndex
	/// is set first because the renaming, setValuesToSlides and the purchase keys all read it, and
	/// the panel is shown last, once the slides and map are filled.
	/// </summary>
	public void setAlcaldiaTextsDetail(int i_index)
	{
		//Guardo el index del juego seleccionado...
		GameIndex = i_index;
		//Busco los textos del alcaldía...
		foreach (Text txt in _thisCG.GetComponentsInChildren<Text>())
		{
			// Takes texts whose name contains t_item-detalle- or does not contain -titulo. Any
			// Text child without -titulo is therefore also looked up in the XML table, and it
			// keeps its current text when no id matches.
			if (txt.name.IndexOf("t_item-detalle-")  != -1 || txt.name.IndexOf("-titulo")  == -1)
			{
				//Identifico los textos según la misión...
				switch(GameIndex)
				{
					// Each case appends the mission suffix to the slide text names. The substring
					// tests still match a name already renamed for another mission:
					// t_item-detalle-1-subtitulo-energias contains -1-subtitulo, so reopening with
					// index 1 turns it back into the -transporte name. Indices outside 1 to 8
					// leave the names unchanged.
					case 1:
						if (txt.name.IndexOf("-1-subtitulo")  != -1) { txt.name = "t_item-detalle-1-subtitulo-transporte";}
						if (txt.name.IndexOf("-1-descripcion")  != -1) { txt.name = "t_item-detalle-1-descripcion-transporte";}
						if (txt.name.IndexOf("-1-emisiones-texto")  != -1) { txt.name = "t_item-detalle-1-emisiones-texto-transporte";}
						if (txt.name.IndexOf("-1-creditos")  != -1) { txt.name = "t_item-detalle-1-creditos-transporte";}
						
						if (txt.name.IndexOf("-2-subtitulo")  != -1) { txt.name = "t_item-detalle-2-subtitulo-transporte";}
						if (txt.name.IndexOf("-2-descripcion")  != -1) { txt.name = "t_item-detalle-2-descripcion-transporte";}
						if (txt.name.IndexOf("-2-emisiones-texto")  != -1) { txt.name = "t_item-detalle-2-emisiones-texto-transporte";}
						if (txt.name.IndexOf("-2-creditos")  != -1) { txt.name = "t_item-detalle-2-creditos-transporte";}
						
						if (txt.name.IndexOf("-3-subtitulo")  != -1) { txt.name = "t_item-detalle-3-subtitulo-transporte";}
						if (txt.name.IndexOf("-3-descripcion")  != -1) { txt.name = "t_item-detalle-3-descripcion-transporte";}
						if (txt.name.IndexOf("-3-emisiones-texto")  != -1) { txt.name = "t_item-detalle-3-emisiones-texto-transporte";}
						if (txt.name.IndexOf("-3-creditos")  != -1) { txt.name = "t_item-detalle-3-creditos-transporte";}
						break;
					case 2:
						if (txt.name.IndexOf("-1-subtitulo")  != -1) { txt.name = "t_item-detalle-1-subtitulo-energias";}
						if (txt.name.IndexOf("-1-descripcion")  != -1) { txt.name = "t_item-detalle-1-descripcion-energias";}
						if (txt.name.IndexOf("-1-emisiones-texto")  != -1) { txt.name = "t_item-detalle-1-emisiones-texto-energias";}
						if (txt.name.IndexOf("-1-creditos")  != -1) { txt.name = "t_item-detalle-1-creditos-energias";}
						
						if (txt.name.IndexOf("-2-subtitulo")  != -1) { txt.name = "t_item-detalle-2-subtitulo-energias";}
						if (txt.name.IndexOf("-2-descripcion")  != -1) { txt.name = "t_item-detalle-2-descripcion-energias";}
						if (txt.name.IndexOf("-2-emisiones-texto")  != -1) { txt.name = "t_item-detalle-2-emisiones-texto-energias";}
						if (txt.name.IndexOf("-2-creditos")  != -1) { txt.name = "t_item-detalle-2-creditos-energias";}
						
						if (txt.name.IndexOf("-3-subtitulo")  != -1) { txt.name = "t_item-detalle-3-subtitulo-energias";}
						if (txt.name.IndexOf("-3-descripcion")  != -1) { txt.name = "t_item-detalle-3-descripcion-energias";}
						if (txt.name.IndexOf("-3-emisiones-texto")  != -1) { txt.name = "t_item-detalle-3-emisiones-texto-energias";}
						if (txt.name.IndexOf("-3-creditos")  != -1) { txt.name = "t_item-detalle-3-creditos-energias";}
						break;
					case 3:
						if (txt.name.IndexOf("-1-subtitulo")  != -1) { txt.name = "t_item-detalle-1-subtitulo-residuos";}
						if (txt.name.IndexOf("-1-descripcion")  != -1) { txt.name = "t_item-detalle-1-descripcion-residuos";}
						if (txt.name.IndexOf("-1-emisiones-texto")  != -1) { txt.name = "t_item-detalle-1-emisiones-texto-residuos";}
						if (txt.name.IndexOf("-1-creditos")  != -1) { txt.name = "t_item-detalle-1-creditos-residuos";}

						if (txt.name.IndexOf("-2-subtitulo")  != -1) { txt.name = "t_item-detalle-2-subtitulo-residuos";}
						if (txt.name.IndexOf("-2-descripcion")  != -1) { txt.name = "t_item-detalle-2-descripcion-residuos";}
						if (txt.name.IndexOf("-2-emisiones-texto")  != -1) { txt.name = "t_item-detalle-2-emisiones-texto-residuos";}
						if (txt.name.IndexOf("-2-creditos")  != -1) { txt.name = "t_item-detalle-2-creditos-residuos";}
						
						if (txt.name.IndexOf("-3-subtitulo")  != -1) { txt.name = "t_item-detalle-3-subtitulo-residuos";}
						if (txt.name.IndexOf("-3-descripcion")  != -1) { txt.name = "t_item-detalle-3-descripcion-residuos";}
						if (txt.name.IndexOf("-3-emisiones-texto")  != -1) { txt.name = "t_item-detalle-3-emisiones-texto-residuos";}
						if (txt.name.IndexOf("-3-creditos")  != -1) { txt.name = "t_item-detalle-3-creditos-residuos";}
						break;
					case 4:
						if (txt.name.IndexOf("-1-subtitulo")  != -1) { txt.name = "t_item-detalle-1-subtitulo-industria";}
						if (txt.name.IndexOf("-1-descripcion")  != -1) { txt.name = "t_item-detalle-1-descripcion-industria";}
						if (txt.name.IndexOf("-1-emisiones-texto")  != -1) { txt.name = "t_item-detalle-1-emisiones-texto-industria";}
						if (txt.name.IndexOf("-1-creditos")  != -1) { txt.name = "t_item-detalle-1-creditos-industria";}

						if (txt.name.IndexOf("-2-subtitulo")  != -1) { txt.name = "t_item-detalle-2-subtitulo-industria";}
						if (txt.name.IndexOf("-2-descripcion")  != -1) { txt.name = "t_item-detalle-2-descripcion-industria";}
						if (txt.name.IndexOf("-2-emisiones-texto")  != -1) { txt.name = "t_item-detalle-2-emisiones-texto-industria";}
						if (txt.name.IndexOf("-2-creditos")  != -1) { txt.name = "t_item-detalle-2-creditos-industria";}
						
						if (txt.name.IndexOf("-3-subtitulo")  != -1) { txt.name = "t_item-detalle-3-subtitulo-industria";}
						if (txt.name.IndexOf("-3-descripcion")  != -1) { txt.name = "t_item-detalle-3-descripcion-industria";}
						if (txt.name.IndexOf("-3-emisiones-texto")  != -1) { txt.name = "t_item-detalle-3-emisiones-texto-industria";}
						if (txt.name.IndexOf("-3-creditos")  != -1) { txt.name = "t_item-detalle-3-creditos-industria";}
						break;
					case 5:
						if (txt.name.IndexOf("-1-subtitulo")  != -1) { txt.name = "t_item-detalle-1-subtitulo-bosques";}
						if (txt.name.IndexOf("-1-descripcion")  != -1) { txt.name = "t_item-detalle-1-descripcion-bosques";}
						if (txt.name.IndexOf("-1-emisiones-texto")  != -1) { txt.name = "t_item-detalle-1-emisiones-texto-bosques";}
						if (txt.name.IndexOf("-1-creditos")  != -1) { txt.name = "t_item-detalle-1-creditos-bosques";}
						
						if (txt.name.IndexOf("-2-subtitulo")  != -1) { txt.name = "t_item-detalle-2-subtitulo-bosques";}
						if (txt.name.IndexOf("-2-descripcion")  != -1) { txt.name = "t_item-detalle-2-descripcion-bosques";}
						if (txt.name.IndexOf("-2-emisiones-texto")  != -1) { txt.name = "t_item-detalle-2-emisiones-texto-bosques";}
						if (txt.name.IndexOf("-2-creditos")  != -1) { txt.name = "t_item-detalle-2-creditos-bosques";}
						
						if (txt.name.IndexOf("-3-subtitulo")  != -1) { txt.name = "t_item-detalle-3-subtitulo-bosques";}
						if (txt.name.IndexOf("-3-descripcion")  != -1) { txt.name = "t_item-detalle-3-descripcion-bosques";}
						if (txt.name.IndexOf("-3-emisiones-texto")  != -1) { txt.name = "t_item-detalle-3-emisiones-texto-bosques";}
						if (txt.name.IndexOf("-3-creditos")  != -1) { txt.name = "t_item-detalle-3-creditos-bosques";}
						break;
					case 6:
						if (txt.name.IndexOf("-1-subtitulo")  != -1) { txt.name = "t_item-detalle-1-subtitulo-agricultura";}
						if (txt.name.IndexOf("-1-descripcion")  != -1) { txt.name = "t_item-detalle-1-descripcion-agricultura";}
						if (txt.name.IndexOf("-1-emisiones-texto")  != -1) { txt.name = "t_item-detalle-1-emisiones-texto-agricultura";}
						if (txt.name.IndexOf("-1-creditos")  != -1) { txt.name = "t_item-detalle-1-creditos-agricultura";}

						if (txt.name.IndexOf("-2-subtitulo")  != -1) { txt.name = "t_item-detalle-2-subtitulo-agricultura";}
						if (txt.name.IndexOf("-2-descripcion")  != -1) { txt.name = "t_item-detalle-2-descripcion-agricultura";}
						if (txt.name.IndexOf("-2-emisiones-texto")  != -1) { txt.name = "t_item-detalle-2-emisiones-texto-agricultura";}
						if (txt.name.IndexOf("-2-creditos")  != -1) { txt.name = "t_item-detalle-2-creditos-agricultura";}
						
						if (txt.name.IndexOf("-3-subtitulo")  != -1) { txt.name = "t_item-detalle-3-subtitulo-agricultura";}
						if (txt.name.IndexOf("-3-descripcion")  != -1) { txt.name = "t_item-detalle-3-descripcion-agricultura";}
						if (txt.name.IndexOf("-3-emisiones-texto")  != -1) { txt.name = "t_item-detalle-3-emisiones-texto-agricultura";}
						if (txt.name.IndexOf("-3-creditos")  != -1) { txt.name = "t_item-detalle-3-creditos-agricultura";}
						break;
					case 7:
						if (txt.name.IndexOf("-1-subtitulo")  != -1) { txt.name = "t_item-detalle-1-subtitulo-casas";}
						if (txt.name.IndexOf("-1-descripcion")  != -1) { txt.name = "t_item-detalle-1-descripcion-casas";}
						if (txt.name.IndexOf("-1-emisiones-texto")  != -1) { txt.name = "t_item-detalle-1-emisiones-texto-casas";}
						if (txt.name.IndexOf("-1-creditos")  != -1) { txt.name = "t_item-detalle-1-creditos-casas";}
						
						if (txt.name.IndexOf("-2-subtitulo")  != -1) { txt.name = "t_item-detalle-2-subtitulo-casas";}
						if (txt.name.IndexOf("-2-descripcion")  != -1) { txt.name = "t_item-detalle-2-descripcion-casas";}
						if (txt.name.IndexOf("-2-emisiones-texto")  != -1) { txt.name = "t_item-detalle-2-emisiones-texto-casas";}
						if (txt.name.IndexOf("-2-creditos")  != -1) { txt.name = "t_item-detalle-2-creditos-casas";}
						
						if (txt.name.IndexOf("-3-subtitulo")  != -1) { txt.name = "t_item-detalle-3-subtitulo-casas";}
						if (txt.name.IndexOf("-3-descripcion")  != -1) { txt.name = "t_item-detalle-3-descripcion-casas";}
						if (txt.name.IndexOf("-3-emisiones-texto")  != -1) { txt.name = "t_item-detalle-3-emisiones-texto-casas";}
						if (txt.name.IndexOf("-3-creditos")  != -1) { txt.name = "t_item-detalle-3-creditos-casas";}
						break;
					case 8:
						if (txt.name.IndexOf("-1-subtitulo")  != -1) { txt.name = "t_item-detalle-1-subtitulo-bono";}
						if (txt.name.IndexOf("-1-descripcion")  != -1) { txt.name = "t_item-detalle-1-descripcion-bono";}
						if (txt.name.IndexOf("-1-emisiones-texto")  != -1) { txt.name = "t_item-detalle-1-emisiones-texto-bono";}
						if (txt.name.IndexOf("-1-creditos")  != -1) { txt.name = "t_item-detalle-1-creditos-bono";}

						if (txt.name.IndexOf("-2-subtitulo")  != -1) { txt.name = "t_item-detalle-2-subtitulo-bono";}
						if (txt.name.IndexOf("-2-descripcion")  != -1) { txt.name = "t_item-detalle-2-descripcion-bono";}
						if (txt.name.IndexOf("-2-emisiones-texto")  != -1) { txt.name = "t_item-detalle-2-emisiones-texto-bono";}
						if (txt.name.IndexOf("-2-creditos")  != -1) { txt.name = "t_item-detalle-2-creditos-bono";}
						
						if (txt.name.IndexOf("-3-subtitulo")  != -1) { txt.name = "t_item-detalle-3-subtitulo-bono";}
						if (txt.name.IndexOf("-3-descripcion")  != -1) { txt.name = "t_item-detalle-3-descripcion-bono";}
						if (txt.name.IndexOf("-3-emisiones-texto")  != -1) { txt.name = "t_item-detalle-3-emisiones-texto-bono";}
						if (txt.name.IndexOf("-3-creditos")  != -1) { txt.name = "t_item-detalle-3-creditos-bono";}
						break;
				}

				// Replaces the text with the XML entry whose id equals the object name, which may
				// just have been renamed.
				txt.text = findTextObject(txt);
			}
		}

		// Hides any purchase warning left over from a previous mission or attempt.
		warningMessageText.enabled = false;

		//Asigno valores a los textos.
		setValuesToSlides();

		fromAlcaldiaToDetalle();
	}

	/// <summary>
	/// Searches the parsed texts in order for an exact, case-sensitive match on the object name,
	/// and the first match wins. When nothing matches it returns the text already shown, so the
	/// Text is left as it was.
	/// </summary>
	private string findTextObject(Text i_text)
	{
		foreach (XMLParser.GameText gt in _xmlParsing.gameTexts)
		{
			if (i_text.name.Equals(gt.id))
			{
				return(gt.text);
			}			
		}
		return(i_text.text);
	}
	
	/// <summary>
	/// Scans every CanvasGroup under allPopups, allPopups included, and keeps the last one whose
	/// name contains ImagePopup0 and whose alpha is above zero. If none qualifies, _cgPopupOn keeps
	/// its earlier value.
	/// </summary>
	private void buttonIdentifier()
	{
		//Busco cual popup de imagen es el que se encuentra activo.
		foreach (CanvasGroup cg in allPopups.GetComponentsInChildren<CanvasGroup>())
		{
			if (cg.name.IndexOf("ImagePopup0") != -1 && cg.alpha > 0)
			{
				_cgPopupOn = cg;
			}
		}
	}

	/// <summary>
	/// Fills the three slides for GameIndex. Slide 1 uses measure A and column 0, slide 2 uses B
	/// and column 1, and slide 3 uses C and column 2. Children are found by name pattern, so each
	/// matching Transform must carry a Text or an Image. The method ends in UpdateGameAspect, so
	/// the map is redrawn whenever the slides are.
	/// </summary>
	private void setValuesToSlides()
	{
		//Slide 1
		foreach (Transform item in slide1.GetComponentsInChildren<Transform>())
		{
			// For example, mission 1 on slide 1 reads reductionsPerfect[0, 0] = 3.62 and shows
			// 3.62 % in the current culture's format.
			if (item.name.StartsWith("t_item-detalle-") && item.name.IndexOf("-emisiones-numero") != -1) 
			{
				//Reducción de emisiones...
				item.GetComponent<Text>().text = PercentForGame(GameIndex, 0);
			}
			// The element flag is "0" when not bought and "1" when bought. For example, mission 2
			// shows the price stored under coins2A, or Comprado once bought; any other stored
			// value leaves the text unchanged.
			if (item.name.StartsWith("t_item-detalle-") && item.name.IndexOf("-coste") != -1) 
			{
				//Precio de la medida, o adquirida...
				if (PlayerPrefsManager.getPlayerPrefs("element" + GameIndex + "A") == "0") { item.GetComponent<Text>().text = PlayerPrefsManager.getPlayerPrefs("coins" + GameIndex + "A"); }
				else if (PlayerPrefsManager.getPlayerPrefs("element" + GameIndex + "A") == "1") { item.GetComponent<Text>().text = "Comprado"; }
			}
			// Loads the measure image from Resources at UI/element{n}A. If that sprite is missing,
			// Resources.Load returns null and the Image falls back to its own sprite.
			if (item.name.IndexOf("i_item-detalle-1-item") != -1) 
			{
				//Imágen de la medida.
				item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element" + GameIndex + "A");
			}
		}

		//Slide 2
		foreach (Transform item in slide2.GetComponentsInChildren<Transform>())
		{
			if (item.name.StartsWith("t_item-detalle-") && item.name.IndexOf("-emisiones-numero") != -1) 
			{
				//Reducción de emisiones...
				item.GetComponent<Text>().text = PercentForGame(GameIndex, 1);
			}
			if (item.name.StartsWith("t_item-detalle-") && item.name.IndexOf("-coste") != -1) 
			{
				//Precio de la medida, o adquirida...
				if (PlayerPrefsManager.getPlayerPrefs("element" + GameIndex + "B") == "0") { item.GetComponent<Text>().text = PlayerPrefsManager.getPlayerPrefs("coins" + GameIndex + "B"); }
				else if (PlayerPrefsManager.getPlayerPrefs("element" + GameIndex + "B") == "1") { item.GetComponent<Text>().text = "Comprado"; }
			}
			if (item.name.IndexOf("i_item-detalle-2-item") != -1) 
			{
				//Imágen de la medida.
				item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element" + GameIndex + "B");
			}
		}
		
		//Slide 3
		foreach (Transform item in slide3.GetComponentsInChildren<Transform>())
		{
			if (item.name.StartsWith("t_item-detalle-") && item.name.IndexOf("-emisiones-numero") != -1) 
			{
				//Reducción de emisiones...
				item.GetComponent<Text>().text = PercentForGame(GameIndex, 2);
			}
			if (item.name.StartsWith("t_item-detalle-") && item.name.IndexOf("-coste") != -1) 
			{
				//Precio de la medida, o adquirida...
				if (PlayerPrefsManager.getPlayerPrefs("element" + GameIndex + "C") == "0") { item.GetComponent<Text>().text = PlayerPrefsManager.getPlayerPrefs("coins" + GameIndex + "C"); }
				else if (PlayerPrefsManager.getPlayerPrefs("element" + GameIndex + "C") == "1") { item.GetComponent<Text>().text = "Comprado"; }
			}
			if (item.name.IndexOf("i_item-detalle-3-item") != -1) 
			{
				//Imágen de la medida.
				item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element" + GameIndex + "C");
			}
		}
		// Both opening a mission and a successful purchase reach this call, so each of them
		// redraws the map and starts one asset unload.
		UpdateGameAspect();
	}

	/// <summary>
	/// i_item 1, 2 and 3 select measures A, B and C; any other value does nothing. Purchases unlock
	/// once game{n}A or game{n}B is "1". B requires A, and C requires both A and B. Picking a
	/// measure that is already bought does nothing and shows no message. Stored values are read
	/// with Parse, so a missing or non-numeric value throws FormatException.
	/// </summary>
	public void salesHandler(int i_item)
	{
		Debug.Log("Trying to purchase " + i_item);
		// Parsed as a float and then truncated, so a stored "500.9" counts as 500 coins.
		int totalCoins = (int) float.Parse(PlayerPrefsManager.getPlayerPrefs("totalCoins"));
		float totalBonus = float.Parse(PlayerPrefsManager.getPlayerPrefs("totalBonus"));
		int diffTotalCoins = -1;

		bool itemBought = false;

		if (!HasWonAGameFrom(GameIndex)) {
			ShowNotEnoughGamesWonText();
			return;
		}
		
		// The three purchase flags are read once, before any change is saved.
		bool itemAbought = PlayerPrefsManager.getPlayerPrefs("element" + GameIndex + "A") == "1";
		bool itemBbought = PlayerPrefsManager.getPlayerPrefs("element" + GameIndex + "B") == "1";
		bool itemCbought = PlayerPrefsManager.getPlayerPrefs("element" + GameIndex + "C") == "1";

		if (i_item == 1 && !itemAbought)
		{
			int elementAValue = int.Parse(PlayerPrefsManager.getPlayerPrefs("coins" + GameIndex + "A"));
			// For example, with 500 coins and coins{n}A = 200 the purchase goes through and 300 is
			// saved. With 150 coins nothing is saved and the money warning is shown.
			if (totalCoins >= elementAValue) {
				diffTotalCoins = totalCoins - elementAValue;
				PlayerPrefsManager.setPlayerPrefs("totalCoins", diffTotalCoins.ToString());
				// Bonus is kept as a float string; for example, a total of 1.5 plus a bonus{n}A of
				// 2 saves 3.5, parsed and formatted with the current culture.
				totalBonus = totalBonus + float.Parse(PlayerPrefsManager.getPlayerPrefs("bonus" + GameIndex + "A"));
				PlayerPrefsManager.setPlayerPrefs("totalBonus", totalBonus.ToString());
				PlayerPrefsManager.setPlayerPrefs("element" + GameIndex + "A", "1");
	
				// Adds the measure's stored reduction to the running Percent that drives the
				// progress bar and the pollution layers; for example, reduccion1A = 4 and Percent
				// = 10 saves 14.
				int diffReduccion = int.Parse(PlayerPrefsManager.getPlayerPrefs("reduccion" + GameIndex + "A")) + int.Parse(PlayerPrefsManager.getPlayerPrefs("Percent"));
				PlayerPrefsManager.setPlayerPrefs("Percent", diffReduccion.ToString());

				warningMessageText.enabled = false;
				itemBought = true;
			} else {
				ShowNotEnoughMoneyText();
			}
		}
		else if (i_item == 2)
		{
			if (!itemBbought) {
				// B can only be bought after A; otherwise the previous-measure warning is shown.
				if (itemAbought) {
					int elementBValue = int.Parse(PlayerPrefsManager.getPlayerPrefs("coins" + GameIndex + "B"));
					if (totalCoins >= elementBValue) {
						diffTotalCoins = totalCoins - elementBValue;
						PlayerPrefsManager.setPlayerPrefs("totalCoins", diffTotalCoins.ToString());
						totalBonus = totalBonus + float.Parse(PlayerPrefsManager.getPlayerPrefs("bonus" + GameIndex + "B"));
						PlayerPrefsManager.setPlayerPrefs("totalBonus", totalBonus.ToString());
						PlayerPrefsManager.setPlayerPrefs("element" + GameIndex + "B", "1");
			
						int diffReduccion = int.Parse(PlayerPrefsManager.getPlayerPrefs("reduccion" + GameIndex + "B")) + int.Parse(PlayerPrefsManager.getPlayerPrefs("Percent"));
						PlayerPrefsManager.setPlayerPrefs("Percent", diffReduccion.ToString());

						warningMessageText.enabled = false;
						itemBought = true;
					} else {
						ShowNotEnoughMoneyText();
					}
				} else {
					ShowNeedPreviousItemText();
				}
			}	
		}
		else if (i_item == 3 && !itemCbought)
		{
			// C needs both A and B bought; if either is missing, the previous-measure warning is
			// shown.
			if (itemAbought && itemBbought) {
				int elementCValue = int.Parse(PlayerPrefsManager.getPlayerPrefs("coins" + GameIndex + "C"));
				if (totalCoins >= elementCValue) {
					diffTotalCoins = totalCoins - elementCValue;
					PlayerPrefsManager.setPlayerPrefs("totalCoins", diffTotalCoins.ToString());
					totalBonus = totalBonus + float.Parse(PlayerPrefsManager.getPlayerPrefs("bonus" + GameIndex + "C"));
					PlayerPrefsManager.setPlayerPrefs("totalBonus", totalBonus.ToString());
					PlayerPrefsManager.setPlayerPrefs("element" + GameIndex + "C", "1");
	
					int diffReduccion = int.Parse(PlayerPrefsManager.getPlayerPrefs("reduccion" + GameIndex + "C")) + int.Parse(PlayerPrefsManager.getPlayerPrefs("Percent"));
					PlayerPrefsManager.setPlayerPrefs("Percent", diffReduccion.ToString());

					warningMessageText.enabled = false;
					itemBought = true;
				}
				else {
					ShowNotEnoughMoneyText();
				}
			} else {
				ShowNeedPreviousItemText();
			}
		}

		// Slides and map are redrawn only when state changed. A failed attempt keeps the current
		// slides and shows its warning.
		if (itemBought) {
			setValuesToSlides();
		}
	}
	
	private void ShowNotEnoughMoneyText()
	{
		warningMessageText.text = "¡No tienes suficiente dinero para adquirir esta medida!";
		warningMessageText.enabled = true;
	}

	private void ShowNotEnoughGamesWonText()
	{
		// A GameIndex outside 1 to 8 puts the placeholder name from NumberToMissionName into the
		// message.
		warningMessageText.text = "¡Debes superar al menos un juego de la misión " + NumberToMissionName(GameIndex) + "!";
		warningMessageText.enabled = true;
	}

	private void ShowNeedPreviousItemText()
	{
		warningMessageText.text = "¡Debes comprar la medida anterior antes de poder adquirir esta!";
		warningMessageText.enabled = true;
	}

	/// <summary>
	/// Winning either of the mission's two games, stored as game{n}A or game{n}B equal to "1", is
	/// enough to unlock purchases.
	/// </summary>
	private bool HasWonAGameFrom(int gameIndex)
	{
		return	
			PlayerPrefsManager.getPlayerPrefs("game" + gameIndex + "A") == "1" ||
			PlayerPrefsManager.getPlayerPrefs("game" + gameIndex + "B") == "1";
	}
	
	/// <summary>
	/// Moves and colours the progress marker from Percent and writes the percentage label. Percent
	/// 0 to 100 maps to a displacement of 0 to 700 units along the bar.
	/// </summary>
	public void pointHandler()
	{
		Debug.Log("Actualizando barra de progreso: " + PlayerPrefsManager.getPlayerPrefs("Percent"));
		int data = int.Parse(PlayerPrefsManager.getPlayerPrefs("Percent"));
		// Index 0 of sizeDelta is the width of the bar's RectTransform.
		float barWidth = barra.sizeDelta[0];

		// Computed in integers before the conversion to float. For example, Percent 45 gives 45 *
		// 700 = 31500, divided by 100 to make 315, so the marker x becomes 10 + 315 - barWidth /
		// 2.
		float displace = data * 700 / 100;

		puntoBarra.localPosition = new Vector3(10 + displace - (barWidth * .5f), puntoBarra.localPosition.y, puntoBarra.localPosition.z);

		Color c = Color.white;
		// Values outside 0 to 100 match no band, so both images turn white.
		if (data >= 0 && data <= 33) 
		{	
			c = barColors[0];
		}
		else if (data > 33 && data <= 66) 
		{
			c = barColors[1];
		}
		else if (data > 66 && data <= 100) 
		{
			c = barColors[2];
		}
		
		puntoBarra.GetComponent<Image>().color = c;
		barra.GetComponent<Image>().color = c;

		// Custom format with a quoted percent sign: 5 shows as 05%, 45 as 45% and 100 as 100%.
		percentText.text = data.ToString("00'%'");
	}
		
	/// <summary>
	/// For each of the missions 1 to 7, the highest bought measure decides the look, checked in the
	/// order C, B, A, so C wins even when the lower flags are not set. Children are matched by
	/// substring. By default GetComponentsInChildren returns only active objects and also includes
	/// the container itself, so an inactive layer is not updated.
	/// </summary>
	public void mapLayersHandler()
	{
		Debug.Log("mapLayersHandler - Actualizando capas del mapa");
		
		foreach (Transform item in mapLayersContainer.GetComponentsInChildren<Transform>())
		{
			// Mission 1 changes vehicles instead of a sprite. C turns on the bike lanes and makes
			// every vehicle eco; B makes the first car and the first bus eco; A makes only the
			// first car eco; with nothing bought, every vehicle is reset to normal.
			if (item.name.IndexOf("element1")  != -1) 
			{
				if (PlayerPrefsManager.getPlayerPrefs("element1C") == "1") 
				{	
					bikeLanes.SetActive(true);
					cars.ForEach((va) => va.SetEcoAspect());
					buses.ForEach((va) => va.SetEcoAspect());
				}
				else if (PlayerPrefsManager.getPlayerPrefs("element1B") == "1") 
				{	
					bikeLanes.SetActive(false);
					cars.ForEach((va) => va.SetNormalAspect());
					buses.ForEach((va) => va.SetNormalAspect());
					cars[0].SetEcoAspect();
					buses[0].SetEcoAspect();
				}
				else if (PlayerPrefsManager.getPlayerPrefs("element1A") == "1") 
				{	
					bikeLanes.SetActive(false);
					cars.ForEach((va) => va.SetNormalAspect());
					buses.ForEach((va) => va.SetNormalAspect());
					cars[0].SetEcoAspect();
				}
				else
				{
					bikeLanes.SetActive(false);
					cars.ForEach((va) => va.SetNormalAspect());
					buses.ForEach((va) => va.SetNormalAspect());
				}
			}
			else if (item.name.IndexOf("element2")  != -1) 
			{
				// Sprite names end in 0 to 3 for none, A, B or C bought. rubbishImage is enabled
				// only while none of the element2 measures is bought.
				if (PlayerPrefsManager.getPlayerPrefs("element2C") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element23"); rubbishImage.enabled = false; }
				else if (PlayerPrefsManager.getPlayerPrefs("element2B") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element22"); rubbishImage.enabled = false; }
				else if (PlayerPrefsManager.getPlayerPrefs("element2A") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element21"); rubbishImage.enabled = false; }
				else { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element20"); rubbishImage.enabled = true; }
			}
			else if (item.name.IndexOf("element3")  != -1) 
			{			
				// Only the C and B states change the gaviotas, and both only deactivate them.
				if (PlayerPrefsManager.getPlayerPrefs("element3C") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element33"); gaviotas[0].SetActive(false); gaviotas[1].SetActive(false); }
				else if (PlayerPrefsManager.getPlayerPrefs("element3B") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element32"); gaviotas[1].SetActive(false); }
				else if (PlayerPrefsManager.getPlayerPrefs("element3A") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element31"); }
				else { item.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element30"); }
			}
			else if (item.name.IndexOf("element4")  != -1) 
			{
				// The river overlay follows the bought level: sprite 0, 1 or 2 for none, A or B,
				// and the image is disabled at C.
				if (PlayerPrefsManager.getPlayerPrefs("element4C") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element43"); polucionRio.enabled = false; }
				else if (PlayerPrefsManager.getPlayerPrefs("element4B") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element42"); polucionRio.overrideSprite = polucionRioSprites[2]; }
				else if (PlayerPrefsManager.getPlayerPrefs("element4A") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element41"); polucionRio.overrideSprite = polucionRioSprites[1]; }
				else { item.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element40"); polucionRio.overrideSprite = polucionRioSprites[0]; }
			}
			else if (item.name.IndexOf("element5")  != -1) 
			{
				// Missions 5 to 7 only swap the layer sprite, from element{n}0 to element{n}3.
				if (PlayerPrefsManager.getPlayerPrefs("element5C") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element53"); }
				else if (PlayerPrefsManager.getPlayerPrefs("element5B") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element52"); }
				else if (PlayerPrefsManager.getPlayerPrefs("element5A") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element51"); }
				else { item.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element50"); }
			}
			else if (item.name.IndexOf("element6")  != -1) 
			{
				if (PlayerPrefsManager.getPlayerPrefs("element6C") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element63"); }
				else if (PlayerPrefsManager.getPlayerPrefs("element6B") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element62"); }
				else if (PlayerPrefsManager.getPlayerPrefs("element6A") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element61"); }
				else { item.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element60"); }      
			}
			else if (item.name.IndexOf("element7")  != -1) 
			{
				if (PlayerPrefsManager.getPlayerPrefs("element7C") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element73"); }
				else if (PlayerPrefsManager.getPlayerPrefs("element7B") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element72"); }
				else if (PlayerPrefsManager.getPlayerPrefs("element7A") == "1") { item.GetComponent<Image>().overrideSprite =	Resources.Load<Sprite>("UI/element71"); }
				else { item.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("UI/element70"); }      
			}
		}      
	}


	private void polutionLayersHandler()
	{
		Debug.Log("polutionLayersHandler");
		Debug.Log("element1A " + PlayerPrefsManager.getPlayerPrefs("element1A"));
		Debug.Log("element1B " + PlayerPrefsManager.getPlayerPrefs("element1B"));
		Debug.Log("element1C " + PlayerPrefsManager.getPlayerPrefs("element1C"));

		//Seteo los valores de polución.
		foreach (Transform item in polutionLayersContainer.GetComponentsInChildren<Transform>())
		{

			if (item.name.IndexOf("element1")  != -1) 
			{
				if (PlayerPrefsManager.getPlayerPrefs("element1C") == "1" && PlayerPrefsManager.getPlayerPrefs("element1B") == "1" && PlayerPrefsManager.getPlayerPrefs("element1A") == "1") { item.GetComponent<Image>().color = new Color(255,255,255,0); }
			}
			else if (item.name.IndexOf("element2")  != -1) 
			{
				if (PlayerPrefsManager.getPlayerPrefs("element2C") == "1" && PlayerPrefsManager.getPlayerPrefs("element2B") == "1" && PlayerPrefsManager.getPlayerPrefs("element2A") == "1") { item.GetComponent<Image>().color = new Color(255,255,255,0); }
			}
			else if (item.name.IndexOf("element3")  != -1) 
			{
				if (PlayerPrefsManager.getPlayerPrefs("element3C") == "1" && PlayerPrefsManager.getPlayerPrefs("element3B") == "1" && PlayerPrefsManager.getPlayerPrefs("element3A") == "1") { item.GetComponent<Image>().color = new Color(255,255,255,0); }
			}
			else if (item.name.IndexOf("element4")  != -1) 
			{
				if (PlayerPrefsManager.getPlayerPrefs("element4C") == "1" && PlayerPrefsManager.getPlayerPrefs("element4B") == "1" && PlayerPrefsManager.getPlayerPrefs("element4A") == "1") { item.GetComponent<Image>().color = new Color(255,255,255,0); }
			}
			else if (item.name.IndexOf("element5")  != -1) 
			{
				if (PlayerPrefsManager.getPlayerPrefs("element5C") == "1" && PlayerPrefsManager.getPlayerPrefs("element5B") == "1" && PlayerPrefsManager.getPlayerPrefs("element5A") == "1") 
				{ 
					item.GetComponent<Image>().color = new Color(255,255,255,0); nubes.color = Color.white; baseMap.overrideSprite =	Resources.Load<Sprite>("UI/base1"); }
				}
				else if (item.name.IndexOf("element6")  != -1) 
				{
					if (PlayerPrefsManager.getPlayerPrefs("element6C") == "1" && PlayerPrefsManager.getPlayerPrefs("element6B") == "1" && PlayerPrefsManager.getPlayerPrefs("element6A") == "1")  { item.GetComponent<Image>().color = new Color(255,255,255,0); }
				}
				else if (item.name.IndexOf("element7")  != -1) 
				{
					if (PlayerPrefsManager.getPlayerPrefs("element7C") == "1" && PlayerPrefsManager.getPlayerPrefs("element7B") == "1" && PlayerPrefsManager.getPlayerPrefs("element7A") == "1")  { item.GetComponent<Image>().color = new Color(255,255,255,0); }
				}
			}
		}
	
		/// <summary>
		/// Hides the first N overlay layers and shows the rest, with N = (int)(Percent / 12.85), so
		/// seven steps cover 0 to 90. Percent 30 gives 2.33, truncated to 2, which hides element1
		/// and element2 and shows element3 to element7. Percent 89 gives 6 and hides six layers;
		/// Percent 90 gives 7.004 and hides all seven.
		/// </summary>
		private void UpdatePolutionLayers()
		{
			int polutionPercent = int.Parse(PlayerPrefsManager.getPlayerPrefs("Percent"));
			int visibleUntilIndex = (int)(polutionPercent / 12.85f);

			// Set hidden layers (from 1 to N)
			for (int i = 1; i <= visibleUntilIndex; i++)
			{
				// FindChild looks only at direct children with an exact name, and a layer that is
				// not found is skipped.
				Transform layer = polutionLayersContainer.FindChild("element" + i.ToString());
				if (layer != null) {
					layer.gameObject.SetActive(false);
				}
			}

			// Set visible layers (from N+1 to 7)
			for (int i = visibleUntilIndex + 1; i <= 7; i++)
			{
				Transform layer = polutionLayersContainer.FindChild("element" + i.ToString());
				if (layer != null) {
					layer.gameObject.SetActive(true);
				}
			}

			// Set transparent layer for facture!

			if (PlayerPrefsManager.getPlayerPrefs("element5C") == "1" && PlayerPrefsManager.getPlayerPrefs("element5B") == "1" && PlayerPrefsManager.getPlayerPrefs("element5A") == "1") { 
				// When all three mission 5 flags are set, its overlay becomes transparent and the
				// clouds, base map and tunnel masks switch to the green look; otherwise all of
				// them are restored, so this part follows the flags in both directions. element5
				// must exist as a direct child, because otherwise FindChild returns null and the
				// GetComponent call throws.
				polutionLayersContainer.FindChild("element5").GetComponent<Image>().color = new Color(255,255,255,0); 
				nubes.color = Color.white; 
				baseMap.overrideSprite =	Resources.Load<Sprite>("UI/base1");
				tunnelMaskControllerBg.SetGreenMask();
				tunnelMaskControllerFg.SetGreenMask();
		
			} else {
				polutionLayersContainer.FindChild("element5").GetComponent<Image>().color = new Color(255,255,255,1); 
				nubes.color = Color.grey; 
				baseMap.overrideSprite =	Resources.Load<Sprite>("UI/base0");
				tunnelMaskControllerBg.SetNormalMask();
				tunnelMaskControllerFg.SetNormalMask();
			}
		}

		//Funciones de transición.
		public void fromDetailToAlcaldia()
		{
			//Actualizando la alcaldía del juego...
			openAlcaldia.openAlcaldia();
			//DetalleMedida
			_thisCG.alpha = 0;
			// Alpha 0 only hides the panel, so interactable and blocksRaycasts are cleared too,
			// which stops it from taking clicks meant for the city view.
			_thisCG.interactable = false;
			_thisCG.blocksRaycasts = false;
			//Alcaldía
			alcaldiaCG.alpha = 1;
			alcaldiaCG.interactable = true;
			alcaldiaCG.blocksRaycasts = true;
			//Reseteo a valores iniciales slide
			currentSlide = 1;
			// Resets to slide 1: the left button is dimmed, the right button is at full alpha, and
			// x is 834, the resting position -834 * (1 - 2) that the slide coroutines use.
			btnLeft.color = new Color(255, 255, 255, 0.3f);
			btnRight.color = new Color(255, 255, 255, 1f);
			slideContainer.transform.localPosition = new Vector2(834, 0);
		}

		/// <summary>
		/// Makes every slide CanvasGroup under slideContainer visible and clickable, then swaps the
		/// city view for the detail panel. It runs through setAlcaldiaTextsDetail, after the slides
		/// are filled.
		/// </summary>
		private void fromAlcaldiaToDetalle()
		{
			//Alto los paneles del slide panel...
			foreach (CanvasGroup slide in slideContainer.GetComponentsInChildren<CanvasGroup>())
			{
				slide.alpha = 1;
				slide.interactable = true;
				slide.blocksRaycasts = true;
			}
			//Alcaldía
			alcaldiaCG.alpha = 0;
			alcaldiaCG.interactable = false;
			alcaldiaCG.blocksRaycasts = false;
			//DetalleMedida
			_thisCG.alpha = 1;
			_thisCG.interactable = true;
			_thisCG.blocksRaycasts = true;
		}

		/// <summary>
		/// buttonIdentifier must run while the source popup still has alpha above zero, because
		/// that is how it finds the popup. If neither this call nor an earlier one found a popup,
		/// _cgPopupOn is null and hiding it throws.
		/// </summary>
		public void fromPopupToDetalle(int i_index)
		{
			Debug.Log("¿Funciona?");
			//Botón inicial: detecto el botón, para setear el botón inicial en el slide.
			buttonIdentifier();
			//Set inicial:
			setAlcaldiaTextsDetail(i_index);
			//Popup
			_cgPopupOn.alpha = 0;
			_cgPopupOn.interactable = false;
			_cgPopupOn.blocksRaycasts = false;
			//DetalleMedida
			_thisCG.alpha = 1;
			_thisCG.interactable = true;
			_thisCG.blocksRaycasts = true;
		}

		//Events:
		public void goToSlideToLeft()
		{
			// Advances to the next slide by moving the container to the left, and does nothing at
			// slide 3. currentSlide changes before the coroutine starts, because the coroutine
			// reads it to get its target.
			if (currentSlide < 3)
			{
				warningMessageText.enabled = false;
				currentSlide = currentSlide + 1;
				StartCoroutine("slideToLeft");
			}
		}
		
		
		/// <summary>
		/// Goes back one slide by moving the container to the right, and does nothing at slide 1.
		/// </summary>
		public void goToSlideToRight()
		{
			if (currentSlide > 1)
			{
				warningMessageText.enabled = false;
				currentSlide = currentSlide - 1;
				StartCoroutine("slideToRight");
			}
		}
		
		//Corrutinas:
		IEnumerator slideToLeft()
		{
			// Moves left at 1500 units per second until it passes the target, then snaps to it.
			// For example, going from slide 1 to 2 runs from 834 to 0 in about 0.56 s.
			float posX = slideContainer.transform.localPosition.x;
			int n = -834 * (currentSlide - 2);
			while (posX > n)
			{
				posX -= 1500 * Time.deltaTime;
				slideContainer.transform.localPosition = new Vector2(posX, slideContainer.transform.localPosition.y);
				yield return null;
			}
			slideContainer.transform.localPosition = new Vector2(-834 * (currentSlide - 2), slideContainer.transform.localPosition.y);
			//Botones
			if (currentSlide > 1) {btnLeft.color = new Color(255, 255, 255, 1f);} else {btnLeft.color = new Color(255, 255, 255, 0.3f);}
			if (currentSlide < 3) {btnRight.color = new Color(255, 255, 255, 1f);} else {btnRight.color = new Color(255, 255, 255, 0.3f);}
		}
		
		/// <summary>
		/// Mirror of slideToLeft that moves right. Here the loop recomputes its target from
		/// currentSlide every frame before the final snap; for example, going from slide 3 to 2
		/// runs from -834 to 0.
		/// </summary>
		IEnumerator slideToRight()
		{
			float posX = slideContainer.transform.localPosition.x;
			while (posX < (-834 * (currentSlide - 2)))
			{
				posX += 1500 * Time.deltaTime;
				slideContainer.transform.localPosition = new Vector2(posX, slideContainer.transform.localPosition.y);
				yield return null;
			}
			slideContainer.transform.localPosition = new Vector2(-834 * (currentSlide - 2), slideContainer.transform.localPosition.y);
			//Botones
			if (currentSlide < 3) {btnRight.color = new Color(255, 255, 255, 1f);} else {btnRight.color = new Color(255, 255, 255, 0.3f);}
			if (currentSlide > 1) {btnLeft.color = new Color(255, 255, 255, 1f);} else {btnLeft.color = new Color(255, 255, 255, 0.3f);} 
		}
		
		//getter and setters de la variable
		public int GameIndex {
			get {
				return _gameIndex;
			}
			set {
				_gameIndex = value;
			}
		}

		/// <summary>
		/// Display name used in the locked-mission warning. Indices outside 1 to 8 return a
		/// placeholder string instead of throwing.
		/// </summary>
		public static string NumberToMissionName(int n) 
		{
			switch (n)
			{
				case 1: return "Transporte";
				case 2: return "Energias Limpias";
				case 3: return "Residuos";
				case 4: return "Industria";
				case 5: return "Bosques";
				case 6: return "Agricultura y Ganadería";
				case 7: return "Casas y Edificios";
				case 8: return "Bono";
				default: return "Unknown mission index";
			}
		}

		/// <summary>
		/// Rows are missions 1–8 and columns are measures A–C, in percent.
		/// </summary>
		private float[,] reductionsPerfect = new float[,] 
		{
			{3.62f, 2.48f, 2.38f},
			{4.95f, 3.24f, 5.14f},
			{3.38f, 2.36f, 4.06f},
			{0.73f, 0.88f, 0.81f},
			{1.66f, 1.82f, 3.26f},
			{5.92f, 5.29f, 7.12f},
			{20.46f, 11.52f, 8.91f},
			{25f, 25f, 25f}
		};

		/// <summary>
		/// gameIndex must be 1 to 8 and measure 0 to 2 for A to C. Any other value, including the
		/// initial GameIndex of -1, throws IndexOutOfRangeException.
		/// </summary>
		private string PercentForGame(int gameIndex, int measure)
		{
			// The value is divided by 100 because "P2" multiplies by 100. For example, 3.62
			// becomes 0.0362 and then "3.62 %", with separator and spacing set by the current
			// culture.
			return (reductionsPerfect[gameIndex - 1, measure] / 100f).ToString("P2");
		}
	}
