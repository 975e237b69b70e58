/*
 * Sets the Text on this object to a sign-in label when the saved FirstRun is 0 and a sign-out
 * label when it is 1. Any other value leaves the text unchanged.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SessionTextHandler : MonoBehaviour
{

    void Start(){
        UpdateSessionText();
    }

    public void UpdateSessionText(){
        Debug.Log("Updating text - First run: " + PlayerPrefs.GetInt("FirstRun"));

        if(PlayerPrefs.GetInt("FirstRun") == 0){
            GetComponent<Text>().text = "Iniciar sesión";
        }
        else if (PlayerPrefs.GetInt("FirstRun") == 1)
        {
            GetComponent<Text>().text = "Cerrar sesión";
        }
    }
}
