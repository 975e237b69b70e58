/*
 * Runs the login panel: checkLogin validates the email and password fields, then BuildLogin posts
 * them, stores the returned profile and per-stage status in PlayerPrefs, and chains quizRequest
 * and gamesScoreRequest, whose bonus data also rebuilds Percent before loginFadeOut hides the
 * panel. The three requests run in order, each starting only after the previous one succeeded, and
 * each failure goes through ManageSyncError, which re-enables the buttons so the user can retry.
 * The sync region works the other way, posting the stored profile and stage status with the saved
 * token and closing the sync panel on success. Awake must run first, since the handlers use the
 * fields and texts it finds by child name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class Login : MonoBehaviour
{
    
    /// <summary>
    /// Overlay behind the login and sync panels; both fade-out methods hide it along with their own
    /// panel.
    /// </summary>
    public CanvasGroup darkerCG;

    /// <summary>
    /// Target of the login post; the next three serve quizRequest, gamesScoreRequest and
    /// sendSincronization.
    /// </summary>
    public string url = "https://game-server.example/login";
    public string urlQuiz = "https://game-server.example/quizz";
    public string urlDataScore = "https://game-server.example/bonuscoins";
    public string urlSinc = "https://game-server.example/gamesinc";


    public GameObject Popups;

    public Transform puntoBarra;
    public RectTransform barra;

    public Image nubes;

    public Transform mapLayersContainer;
    public Transform polutionLayersContainer;

    /// <summary>
    /// Their resetSounds runs after a successful login, once the sound and music values from the
    /// server are stored.
    /// </summary>
    public CheckHandler musicHandler;
    public CheckHandler fxHandler;

    /// <summary>
    /// Shown only when a sync post fails; hidden in Awake and again at each new sync attempt.
    /// </summary>
    public Text errorLabel;

    /// <summary>
    /// Found in Awake on this object and its children; null until Awake has run.
    /// </summary>
    private CanvasGroup loginCG;
    private InputField inputEmail, inputPassword;
    private Text textWarning;
    private Text textSubmit;

    public GameObject textSubmitButton;
    public GameObject backButton;
    
    int contStage1;
    int contStage2;
    int contStage3;
    int contStage4;
    int contStage5;
    int contStage6;
    int contStage7;
    int contStage8;

    public CanvasGroup syncCG;
    public GameObject syncButton;
    public GameObject syncCloseButton;

    /// <summary>
    /// Used only by BuildLogin; quizRequest and gamesScoreRequest declare locals with the same
    /// names.
    /// </summary>
    WWWForm form;
    WWW www;

    /// <summary>
    /// When set, quizRequest and gamesScoreRequest take their error path even after a successful
    /// response.
    /// </summary>
    public bool forceError1;
    public bool forceError2;

    void Awake()
    {
        loginCG = GetComponent<CanvasGroup>();
        errorLabel.enabled = false;

        // Coger los componentes que necesitamos
        InputField[] inputs = GetComponentsInChildren<InputField>();
        // Matching is by substring of the child name, so a child named input_email_1 also matches;
        // if several match, the last one found wins.
        foreach (InputField field in inputs)
        {
            if (field.name.IndexOf("input_email") != -1)
            {
                inputEmail = field;
            }

            else if (field.name.IndexOf("input_password") != -1)
            {
                inputPassword = field;
            }
        }
        Text[] texts = GetComponentsInChildren<Text>();
        foreach (Text text in texts)
        {
            if (text.name.IndexOf("t_login-check-answer") != -1)
                textWarning = text;

            else if (text.name.IndexOf("t_login-comenzar") != -1)
            {
                textSubmit = text;
            }
        }
    }
    
    /// <summary>
    /// Returns the submit button to its idle Comenzar state and re-enables it and the back button,
    /// undoing what checkLogin disables before a request.
    /// </summary>
    public void ResetButtonsText()
    {
        textSubmit.text = "Comenzar";
        textSubmitButton.SetActive(true);
        textSubmitButton.GetComponent<Button>().enabled = true;
        backButton.GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// Branches are checked in order, so an email without '@' reports that error even when the
    /// password is empty: email abc with no password shows the email message. The request starts
    /// only when both fields are filled and the email contains '@'.
    /// </summary>
    public void checkLogin()
    {
        // Only the alpha of this copy changes; assigning it back shows (1) or hides (0) the
        // warning while keeping its colour.
        Color temp = textWarning.color;
        if (inputEmail.text.Length > 0 && inputEmail.text.IndexOf("@") == -1)
        {
            temp.a = 1.0f;
            textWarning.text = "El email es incorrecto";
            textWarning.color = temp;
        }
        else if (inputEmail.text.Length == 0 && inputPassword.text.Length > 0)
        {
            temp.a = 1.0f;
            textWarning.text = "Es necesario introducir un email";
            textWarning.color = temp;
        }
        else if (inputEmail.text.Length > 0 && inputPassword.text.Length == 0)
        {
            temp.a = 1.0f;
            textWarning.text = "El necesario introducir una password";
            textWarning.color = temp;
        }
        else if (inputEmail.text.Length == 0 && inputPassword.text.Length == 0)
        {
            temp.a = 1.0f;
            textWarning.text = "Es necesario introducir un email y una password";
            textWarning.color = temp;
        }
        else if (inputEmail.text.Length > 0 && inputPassword.text.Length > 0)
        {
            temp.a = 0f;
            textWarning.color = temp;
            textSubmit.text = "Comprobando...";
			// Both buttons stay disabled until ResetButtonsText runs after a failure; on success
			// the panel is hidden instead.
			textSubmitButton.GetComponent<Button>().enabled = false;
			backButton.GetComponent<Button>().enabled = false;
            StartCoroutine(BuildLogin(inputEmail.text, inputPassword.text));
        }
    }

    IEnumerator BuildLogin(string email, string pass)
    {
        form = new WWWForm();
        form.AddField("email", email);
        form.AddField("password", pass);

        www = new WWW(url, form);
        yield return www;
        // A null error means the transfer succeeded; only then is the body read as JSON.
        if(www.error == null)
        {
            Debug.Log("WWW Ok!");
            Color temp = textWarning.color;

            string jsonResult = JSON.Parse(www.text)["result"].Value;

            // A KO result is reported as an unknown user; any other value is handled as a
            // successful login.
            if(jsonResult == "KO")
            {
                textSubmit.text = "Comenzar";
                temp.a = 1.0f;
                textWarning.text = "El usuario introducido no existe";
                textWarning.color = temp;
                ResetButtonsText();
            }
            else
            {
                textWarning.text = "Sincronizando información...";
                textWarning.color = Color.green;
                var node = JSON.Parse(www.text);
                PlayerPrefs.SetString("result", node["result"].Value);
                PlayerPrefs.SetString("token", node["token"].Value);
                PlayerPrefs.SetString("iduser", node["iduser"].Value);
                PlayerPrefs.SetString("username", node["username"].Value);
                PlayerPrefs.SetString("email", node["email"].Value);
                
                // When the server sends the text null, avatar defaults to 1 and the two totals
                // below default to 0.
                string avatar = node["avatar"].Value == "null" ? "1" : node["avatar"].Value;

                PlayerPrefs.SetString("avatar", avatar);

                string totalBonus = node["totalBonus"].Value == "null" ? "0" : node["totalBonus"].Value;

                PlayerPrefs.SetString("totalBonus",totalBonus);

                string totalCoins = node["totalCoins"].Value == "null" ? "0" : node["totalCoins"].Value;
                PlayerPrefs.SetString("totalCoins", totalCoins);
                
                // Sound flags are stored under SonidoFX and SonidoMusica, the keys
                // sendSincronization later sends back as sound and music.
                PlayerPrefs.SetString("SonidoFX", node["sound"].Value);
                PlayerPrefs.SetString("SonidoMusica", node["music"].Value);

                Debug.Log("storage SonidoFX -> " + PlayerPrefs.GetString("SonidoFX"));
                Debug.Log("storage SonidoMusica -> " + PlayerPrefs.GetString("SonidoMusica"));

                //Alcaldia values
                for(int i = 1; i <= 8; i++)
                    UpdateGameValues(node, i);
                inputEmail.text = string.Empty;
                inputPassword.text = string.Empty;

                // The token becomes the Authorization header of the next two requests; the panel
                // stays up until gamesScoreRequest finishes.
                StartCoroutine(quizRequest(JSON.Parse(www.text)["token"].Value));

            }
        }else
        {
            Debug.Log("WWW Error: " + www.error);
            // A transport failure shows the same message as the later request failures and
            // restores the buttons.
            ManageSyncError();
        }
    }

    internal void ResetDialog()
    {
        textWarning.text = string.Empty;
        ResetButtonsText();
    }

    private void ManageSyncError()
    {
        textWarning.text = "Error al sincronizar la información de usuario";
        textWarning.color = Color.red;
        ResetButtonsText();
    }

    /// <summary>
    /// Copies one stage's status object into six string preferences. For game 3 it reads
    /// statusStage3 and writes game3A to game3C and element3A to element3C; if that node is not an
    /// object, all six are written as 0, so values left from an earlier account are overwritten.
    /// </summary>
    void UpdateGameValues(JSONNode node, int game)
    {
        string A = "0", B = "0", C = "0", eA = "0", eB = "0", eC = "0";

        var statusKey = "statusStage" + game;
        var status = node[statusKey];

        if (status.AsObject != null)
        {
            A = status["gameA"].Value;
            B = status["gameB"].Value;
            C = status["gameC"].Value;
            eA = status["elementA"].Value;
            eB = status["elementB"].Value;
            eC = status["elementC"].Value;
        }

        var gameKey = "game" + game.ToString();
        var elementKey = "element" + game.ToString();

        PlayerPrefs.SetString(gameKey + "A", A);
        PlayerPrefs.SetString(gameKey + "B", B);
        PlayerPrefs.SetString(gameKey + "C", C);

        PlayerPrefs.SetString(elementKey + "A", eA);
        PlayerPrefs.SetString(elementKey + "B", eB);
        PlayerPrefs.SetString(elementKey + "C", eC);
    }

    /// <summary>
    /// Sends an authorized request whose response is only logged; its success is what lets
    /// gamesScoreRequest run.
    /// </summary>
    IEnumerator quizRequest(string i_token)
    {
        Debug.Log("quizRequest");
        WWWForm form = new WWWForm();
        // The placeholder field gives the request a body; passing post data makes WWW send a POST
        // carrying the Authorization header.
        form.AddField("name", "value");
        byte[] rawData = form.data;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Authorization", i_token);

        WWW www = new WWW(urlQuiz, rawData, headers);
        yield return www;
        if(www.error == null && !forceError1)
        {
            Debug.Log("WWW quizRequest Ok!: " + www.text);

            Debug.Log("Desactivación temporal del xml de server");
            // Waits for the score request, so the whole login chain ends inside this coroutine.
            yield return StartCoroutine(gamesScoreRequest(i_token));
        }else
        {
            Debug.Log("WWW quizRequest Error: " + www.error);
            ManageSyncError();
        }
    }

    /// <summary>
    /// Loads bonus, coins and reduccion values for stages 1 to 8 from the first element of the
    /// response array, then rebuilds Percent from them and the element flags written during
    /// BuildLogin, so it has to run after UpdateGameValues.
    /// </summary>
    IEnumerator gamesScoreRequest(string i_token)
    {
        WWWForm form = new WWWForm();
        form.AddField("name", "value");
        byte[] rawData = form.data;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Authorization", i_token);

        WWW www = new WWW(urlDataScore, rawData, headers);
        yield return www;
        if (www.error == null && !forceError2)
        {
            Debug.Log("WWW gamesScoreRequest Ok!: " + www.text);

            // The measures are now the account's, so Percent is counted again from them.
            PlayerPrefsManager.setPlayerPrefs("Percent", "0");
            for(int j = 1; j <= 8; j++)
            {
                // Yields one frame per stage, spreading the eight stages' parses and writes over
                // eight frames.
                yield return null;
                // Each line re-parses the full response; keys follow the stage and letter, e.g.
                // bonus4B comes from bonusCoinsStage4.bonusB.
                PlayerPrefsManager.setPlayerPrefs("bonus" + j.ToString() + "A", JSON.Parse(www.text)[0]["bonusCoinsStage" + j.ToString()]["bonusA"].Value);
                PlayerPrefsManager.setPlayerPrefs("bonus" + j.ToString() + "B", JSON.Parse(www.text)[0]["bonusCoinsStage" + j.ToString()]["bonusB"].Value);
                PlayerPrefsManager.setPlayerPrefs("bonus" + j.ToString() + "C", JSON.Parse(www.text)[0]["bonusCoinsStage" + j.ToString()]["bonusC"].Value);
                PlayerPrefsManager.setPlayerPrefs("coins" + j.ToString() + "A", JSON.Parse(www.text)[0]["bonusCoinsStage" + j.ToString()]["coinsA"].Value);
                PlayerPrefsManager.setPlayerPrefs("coins" + j.ToString() + "B", JSON.Parse(www.text)[0]["bonusCoinsStage" + j.ToString()]["coinsB"].Value);
                PlayerPrefsManager.setPlayerPrefs("coins" + j.ToString() + "C", JSON.Parse(www.text)[0]["bonusCoinsStage" + j.ToString()]["coinsC"].Value);
                PlayerPrefsManager.setPlayerPrefs("reduccion" + j.ToString() + "A", JSON.Parse(www.text)[0]["bonusCoinsStage" + j.ToString()]["reduccionA"].Value);
                PlayerPrefsManager.setPlayerPrefs("reduccion" + j.ToString() + "B", JSON.Parse(www.text)[0]["bonusCoinsStage" + j.ToString()]["reduccionB"].Value);
                PlayerPrefsManager.setPlayerPrefs("reduccion" + j.ToString() + "C", JSON.Parse(www.text)[0]["bonusCoinsStage" + j.ToString()]["reduccionC"].Value);

                // Each stage adds the reductions of its unlocked measures. For example,
                // element3A and element3C both "1" with reduccion3A "5" and reduccion3C "2" add 7.
                int newPercent = int.Parse(PlayerPrefsManager.getPlayerPrefs("Percent"));
                // int.Parse throws if a stored reduccion or Percent value is not an integer, which
                // ends the coroutine before the panel is hidden.
                if (PlayerPrefsManager.getPlayerPrefs("element" + j.ToString() + "C") == "1")
                    newPercent += int.Parse(PlayerPrefsManager.getPlayerPrefs("reduccion" + j.ToString() + "C"));

                if (PlayerPrefsManager.getPlayerPrefs("element" + j.ToString() + "B") == "1")
                    newPercent += int.Parse(PlayerPrefsManager.getPlayerPrefs("reduccion" + j.ToString() + "B"));

                if (PlayerPrefsManager.getPlayerPrefs("element" + j.ToString() + "A") == "1")
                    newPercent += int.Parse(PlayerPrefsManager.getPlayerPrefs("reduccion" + j.ToString() + "A"));
                
                // Written back every stage so the next iteration reads the running total.
                PlayerPrefsManager.setPlayerPrefs("Percent", newPercent.ToString());
            }

            // Called only after all eight stages are stored, so the aspect update sees the new
            // account's values.
            FindObjectOfType<AlcaldiaDetailHandler>().UpdateGameAspect();

            musicHandler.resetSounds();
            fxHandler.resetSounds();

            // FirstRun is set only here, after the whole login chain succeeded.
            PlayerPrefs.SetInt("FirstRun", 1);
            loginFadeOut();
        }
        else
        {
            Debug.Log("WWW gamesScoreRequest Error: " + www.error);
            ManageSyncError();
        }
    }

    //0.- Update de la capa de polución dependiendo del estado de cada juego 
    void polutionLayersHandler()
    {
        Debug.Log("polutionLayersHandler - Actualizando la capa de polución");
        // Includes the container's own Transform. A child whose name contains elementN, for N from
        // 1 to 7, is made fully transparent only when elementNA, elementNB and elementNC are all
        // 1; stage 5 also sets nubes to white. No branch raises alpha again, so a layer already
        // hidden stays hidden.
        Transform[] imgChilds = polutionLayersContainer.GetComponentsInChildren<Transform>();
        foreach (Transform child in imgChilds)
        {
            if (child.name.IndexOf("element1") != -1)
            {
                if (PlayerPrefsManager.getPlayerPrefs("element1C") == "1"
                    && PlayerPrefsManager.getPlayerPrefs("element1B") == "1"
                        && PlayerPrefsManager.getPlayerPrefs("element1A") == "1")
                            child.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            }
            else if (child.name.IndexOf("element2") != -1)
            {
                if (PlayerPrefsManager.getPlayerPrefs("element2C") == "1"
                    && PlayerPrefsManager.getPlayerPrefs("element2B") == "1"
                        && PlayerPrefsManager.getPlayerPrefs("element2A") == "1")
                            child.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            }
            else if (child.name.IndexOf("element3") != -1)
            {
                if (PlayerPrefsManager.getPlayerPrefs("element3C") == "1"
                    && PlayerPrefsManager.getPlayerPrefs("element3B") == "1"
                        && PlayerPrefsManager.getPlayerPrefs("element3A") == "1")
                            child.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            }
            else if (child.name.IndexOf("element4") != -1)
            {
                if (PlayerPrefsManager.getPlayerPrefs("element4C") == "1"
                    && PlayerPrefsManager.getPlayerPrefs("element4B") == "1"
                        && PlayerPrefsManager.getPlayerPrefs("element4A") == "1")
                            child.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            }
            else if (child.name.IndexOf("element5") != -1)
            {
                if (PlayerPrefsManager.getPlayerPrefs("element5C") == "1"
                    && PlayerPrefsManager.getPlayerPrefs("element5B") == "1"
                        && PlayerPrefsManager.getPlayerPrefs("element5A") == "1")
                {
                    child.GetComponent<Image>().color = new Color(255,255,255,0);
                    nubes.color = Color.white;
                }
            }
            else if (child.name.IndexOf("element6") != -1)
            {
                if (PlayerPrefsManager.getPlayerPrefs("element6C") == "1"
                    && PlayerPrefsManager.getPlayerPrefs("element6B") == "1"
                        && PlayerPrefsManager.getPlayerPrefs("element6A") == "1")
                            child.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            }
            else if (child.name.IndexOf("element7") != -1)
            {
                if (PlayerPrefsManager.getPlayerPrefs("element7C") == "1"
                    && PlayerPrefsManager.getPlayerPrefs("element7B") == "1"
                        && PlayerPrefsManager.getPlayerPrefs("element7A") == "1")
                            child.GetComponent<Image>().color = new Color(255, 255, 255, 0);
            }
        }
    }

    #region SINCRONIZACION

    /// <summary>
    /// Clears the previous failure message before each attempt; the coroutine is started by its
    /// name.
    /// </summary>
    public void btnSincronizacion()
    {
        errorLabel.enabled = false;
        StartCoroutine("sendSincronization");
    }

    /// <summary>
    /// Sends the stored profile, sound flags and eight statusStage entries with the saved token.
    /// Success hides the sync panel; failure logs the response headers, shows errorLabel and shows
    /// the sync and close buttons again so the user can retry.
    /// </summary>
    IEnumerator sendSincronization()
    {
        Debug.Log("sendSincronization");

        string token = PlayerPrefsManager.getPlayerPrefs("token");

        WWWForm form = new WWWForm();
        form.AddField("iduser", PlayerPrefsManager.getPlayerPrefs("iduser"));
        form.AddField("username", PlayerPrefsManager.getPlayerPrefs("username"));
        form.AddField("email", PlayerPrefsManager.getPlayerPrefs("email"));

        form.AddField("avatar", PlayerPrefsManager.getPlayerPrefs("avatar"));
        form.AddField("totalBonus", PlayerPrefsManager.getPlayerPrefs("totalBonus"));
        form.AddField("totalCoins", PlayerPrefsManager.getPlayerPrefs("totalCoins"));

        form.AddField("sound", PlayerPrefsManager.getPlayerPrefs("SonidoFX"));
        form.AddField("music", PlayerPrefsManager.getPlayerPrefs("SonidoMusica"));

        // Each stage is sent as one text field built by GetStringFor.
        for (int k = 1; k <= 8; k++)
            form.AddField("statusStage" + k, GetStringFor(k));

        byte[] rawData = form.data;

        Debug.Log("IdUser: " + PlayerPrefsManager.getPlayerPrefs("iduser"));
        
        Dictionary<string, string> headers = new Dictionary<string, string>();

        // Matches the url-encoded body that WWWForm builds for plain text fields.
        headers.Add("Content-Type", "application/x-www-form-urlencoded");
        headers.Add("Authorization", token);

        WWW www = new WWW(urlSinc, rawData, headers);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW quizRequest Ok!: " + www.text);

            syncFadeOut();
        }
        else
        {
            Debug.Log("WWW quizRequest Error: " + www.error);
            string error = "";
            foreach (string key in www.responseHeaders.Keys)
                error += ("\nHeader: " + key + ": " + www.responseHeaders[key]);

            Debug.Log(error);
            errorLabel.enabled = true;
            syncButton.SetActive(true);
            syncCloseButton.SetActive(true);
        }
    }

    /// <summary>
    /// Builds a brace-wrapped list of the six stage values, element letters first, with no quoting:
    /// stage 2 with element2A 1 and the rest 0 gives {elementA:1, elementB:0, elementC:0, gameA:0,
    /// gameB:0, gameC:0}.
    /// </summary>
    string GetStringFor(int t)
    {
        string str = "{";

        string gameKey = "game" + t;
        string elementKey = "element" + t;
        
        str += "elementA:" + PlayerPrefsManager.getPlayerPrefs(elementKey + "A");
        str += ", elementB:" + PlayerPrefsManager.getPlayerPrefs(elementKey + "B");
        str += ", elementC:" + PlayerPrefsManager.getPlayerPrefs(elementKey + "C");

        str += ", gameA:" + PlayerPrefsManager.getPlayerPrefs(gameKey + "A");
        str += ", gameB:" + PlayerPrefsManager.getPlayerPrefs(gameKey + "B");
        str += ", gameC:" + PlayerPrefsManager.getPlayerPrefs(gameKey + "C");

        str += "}";

        return str;
    }

    /// <summary>
    /// Holds the same six stage values as GetStringFor, as a SimpleJSON object under the same key
    /// names.
    /// </summary>
    JSONClass GetArrayFor(int t)
    {
        JSONClass status = new JSONClass();

        string gameKey = "game" + t;
        string elementKey = "element" + t;

        status["elementA"] = PlayerPrefsManager.getPlayerPrefs(elementKey + "A");
        status["elementB"] = PlayerPrefsManager.getPlayerPrefs(elementKey + "B");
        status["elementC"] = PlayerPrefsManager.getPlayerPrefs(elementKey + "C");

        status["gameA"] = PlayerPrefsManager.getPlayerPrefs(gameKey + "A");
        status["gameB"] = PlayerPrefsManager.getPlayerPrefs(gameKey + "B");
        status["gameC"] = PlayerPrefsManager.getPlayerPrefs(gameKey + "C");

        return status;
    }

    #endregion

    /// <summary>
    /// Setting interactable and blocksRaycasts false along with alpha 0 lets clicks reach what lies
    /// beneath the hidden panel and overlay.
    /// </summary>
    void loginFadeOut()
    {
        loginCG.interactable = false;
        loginCG.blocksRaycasts = false;
        loginCG.alpha = 0f;

        darkerCG.alpha = 0;
        darkerCG.interactable = false;
        darkerCG.blocksRaycasts = false;
    }

    /// <summary>
    /// Same steps as loginFadeOut, applied to the sync panel instead of the login panel.
    /// </summary>
    void syncFadeOut()
    {
        syncCG.interactable = false;
        syncCG.blocksRaycasts = false;
        syncCG.alpha = 0f;

        darkerCG.alpha = 0;
        darkerCG.interactable = false;
        darkerCG.blocksRaycasts = false;
    }
}
