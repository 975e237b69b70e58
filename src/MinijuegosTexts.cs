/*
 * At Start, loads the texts through XMLParser and fills each child Text whose name contains
 * t_minijuego-{GameIndex}-instrucciones, e.g. t_minijuego-3-instrucciones for GameIndex 3, with
 * the entry whose id equals that object's full name.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinijuegosTexts : MonoBehaviour {

    private XMLParser _xmlParsing = new XMLParser();

    // Use this for initialization
    void Start () {

        _xmlParsing.initXML();
        Transform[] tr = this.GetComponentsInChildren<Transform>();
        string gameIndex = PlayerPrefsManager.getPlayerPrefs("GameIndex");

        foreach (Transform t in tr)
        {

            //Instrucciones
            if (t.name.IndexOf("t_minijuego-" + gameIndex + "-instrucciones") != -1)
            {
                Text tInstrucciones = t.GetComponent<Text>();
                tInstrucciones.text = findTextObject(tInstrucciones);
            }
        }
    }

    /// <summary>
    /// Returns the text of the first entry whose id matches, or an empty string if none does. Only
    /// one placeholder spelling is replaced: when the capitalised form is present, the lowercase
    /// form is left as it is.
    /// </summary>
    private string findTextObject(Text i_text)
    {

       
        string stringFinal = string.Empty;

       
        foreach (XMLParser.GameText xmlText in _xmlParsing.gameTexts)
        {
            if (i_text.name.Equals(xmlText.id))
            {
                stringFinal = xmlText.text;
                if (stringFinal.IndexOf("[Nombre del jugador]") != -1)
                {
                    stringFinal = stringFinal.Replace("[Nombre del jugador]", PlayerPrefsManager.getPlayerPrefs("username"));
                }else if (stringFinal.IndexOf("[nombre del jugador]") != -1)
                {
                    stringFinal = stringFinal.Replace("[nombre del jugador]", PlayerPrefsManager.getPlayerPrefs("username"));
                }
                    

                break;
            }
                
        }

        return stringFinal;
    }
}
