using UnityEngine;
using UnityEngine.UI;

public class MinigamesLauncher : MonoBehaviour
{

    private CanvasGroup
        _cgPopupOn,
        _cgAlcaldia,
        _cgQuizs,
        _cgBeforeQuizs;

    /// <summary>
    /// The transforms are cached once in Start, so popup buttons added later are not searched.
    /// </summary>
    private Transform[] _allTransformInPopups;

    // Use this for initialization
    void Start()
    {
        _allTransformInPopups = this.GetComponentsInChildren<Transform>();
    }

    private void buttonIdentifier()
    {
        // _cgPopupOn is only set for an "ImagePopup0" group that is visible at this moment. Other
        // "ImagePopup0..." names with alpha 0 fall through to the other tests.
        CanvasGroup[] cgs = this.GetComponentsInChildren<CanvasGroup>();
        foreach (CanvasGroup cg in cgs)
        {
            if (cg.name.IndexOf("ImagePopup0") != -1
                && cg.alpha > 0)
            {
                _cgPopupOn = cg;
            }
            else if (cg.name.IndexOf("ImagePopupAlcaldia") != -1)
            {
                _cgAlcaldia = cg;
            }
            else if (cg.name.IndexOf("ImagePopupQuizs") != -1)
            {
                _cgQuizs = cg;
            }
            else if (cg.name.IndexOf("ImagePopupBeforeQuiz") != -1)
            {
                _cgBeforeQuizs = cg;
            }
        }
    }

    /// <summary>
    /// Index 0 only logs. Other stages launch only while game{n}B is "0", and any other value does
    /// nothing.
    /// </summary>
    public void minigameSelected(int i_index)
    {
        Debug.Log("MinigamesLauncher > minigameSelected: " + i_index);

        //0.- Alcaldía
        if (i_index == 0)
        {
            switchScene(i_index);
        }
        else if (PlayerPrefsManager.getPlayerPrefs("game" + i_index + "B") == "0")
        {
            foreach (Transform tr in _allTransformInPopups)
            {
                // The label is set and the scene is loaded for every button whose name starts with
                // the prefix. "b_Minijuego-1" also matches "b_Minijuego-10".
                if (tr.name.StartsWith("b_Minijuego-" + i_index))
                {
                    Text textB = tr.GetComponentInChildren<Text>();
                    textB.text = "Cargando";
                    switchScene(i_index);
                }
            }
        }
    }

    private void switchScene(int i_num)
    {
        Debug.Log("> switchScene: " + i_num);
        switch (i_num)
        {
            //0.- Alcaldía
            case 0:
                Debug.Log(">>> 0.- Alcaldía ¿?");
                break;
            //1.- Dependiendo del PlayerPrefKey de turno cargamos a ese juego - Update: Copter del Sector Transporte
            case 1:
                Debug.Log(">>> 1.- Transporte_Copter_1");
                Application.LoadLevel("Transporte_Copter_1");
                break;
            //2.- Dependiendo del PlayerPrefKey de turno cargamos a ese juego - Update: Starter del Sector Energía - 
            case 2:
                Debug.Log(">>> 2.- EnergiasLimpias_Smash_2");
                Application.LoadLevel("EnergiasLimpias_Smash_2");
                break;
            //3.- Dependiendo del PlayerPrefKey de turno cargamos a ese juego - Update: Flappy Bird del Sector Residuos
            case 3:
                Debug.Log(">>> 3.- Residuos_Bird_3");
                Application.LoadLevel("Residuos_Bird_3");
                break;
            //4.- Dependiendo del PlayerPrefKey de turno cargamos a ese juego - Update: Arkanoid del Sector Industria
            case 4:
                Debug.Log(">>> 4.- Industria_Brickanoid_4");
                Application.LoadLevel("Industria_Brickanoid_4");
                break;
            //5.- Dependiendo del PlayerPrefKey de turno cargamos a ese juego - Update: Flappy Bird del Sector Bosques
            case 5:
                Debug.Log(">>> 5.- Bosques_Bird_5");
                Application.LoadLevel("Bosques_Bird_5");
                break;
            //6.- Dependiendo del PlayerPrefKey de turno cargamos a ese juego - Update: Copter del Sector Agricultura y Ganadería
            case 6:
                Debug.Log(">>> 6.- AgriculturaGanaderia_Copter_6");
                Application.LoadLevel("AgriculturaGanaderia_Copter_6");
                break;
            //7.- Dependiendo del PlayerPrefKey de turno cargamos a ese juego - Update: Starter del Sector Casas y Edificios
            case 7:
                Debug.Log(">>> 7.- CasasEdificios_Smash_7");
                Application.LoadLevel("CasasEdificios_Smash_7");
                break;
            //8.- Dependiendo del PlayerPrefKey de turno cargamos a ese juego - Update: Arkanoid del Sector Bono
            case 8:
                Debug.Log(">>> 8.- Bono_Brickanoid_8");
                Application.LoadLevel("Bono_Brickanoid_8");
                break;
        }
       
    }

    public void goToQuizGame()
    {
        buttonIdentifier();
        fadeToQuizGame();
    }

    /// <summary>
    /// Finds the open popup and the alcaldía first, as goToQuizGame does.
    /// </summary>
    public void alcaldiaFadeIn()
    {
        buttonIdentifier();
        _cgPopupOn.alpha = 0;
        _cgPopupOn.interactable = false;
        _cgPopupOn.blocksRaycasts = false;
        
        _cgAlcaldia.alpha = 1;
        _cgAlcaldia.interactable = true;
        _cgAlcaldia.blocksRaycasts = true;
    }

    private void fadeToQuizGame()
    {
        _cgPopupOn.alpha = 0;
        _cgPopupOn.interactable = false;
        _cgPopupOn.blocksRaycasts = false;

        _cgQuizs.alpha = 1;
        _cgQuizs.interactable = true;
        _cgQuizs.blocksRaycasts = true;

        _cgBeforeQuizs.alpha = 1;
        _cgBeforeQuizs.interactable = true;
        _cgBeforeQuizs.blocksRaycasts = true;
    }
}
