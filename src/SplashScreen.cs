/*
 * Loads the named scene from Start with a plain load, while the coroutine loads it asynchronously
 * and holds activation until both loading and splashTime finish.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {
	public float splashTime = 3f;
	public string sceneToLoad = "_Carbono2050";
	
	void Start () {
		Application.LoadLevel(sceneToLoad);
	}

	IEnumerator LoadMainSceneCoroutine()
	{
		float endTime = Time.time + splashTime; 

		AsyncOperation sceneAsync = Application.LoadLevelAsync (sceneToLoad);
		sceneAsync.allowSceneActivation = false;

		// With activation held, Unity stops reported progress at 0.9, so reaching that value means
		// the load is done.
		while (sceneAsync.progress<0.9f)
		{
			Debug.Log ("Progreso: "+sceneAsync.progress);
			yield return new WaitForSeconds(0.1f);
		}
		
		while (Time.time < endTime)
		{
			yield return new WaitForSeconds(0.1f);
		}

		Debug.Log ("Tiempo finalizado");
		sceneAsync.allowSceneActivation = true;
		Debug.Log ("Escena cargada");
	}
}
