/*
 * Runs a sector quiz popup. Each sector has a list of question numbers built from saved counts,
 * and setting GameIndex draws a random question from that list, renames the popup's Text objects
 * to XML ids and fills them from texts loaded by XMLParserQuiz. CheckQuestion looks up the chosen
 * answer's XML node: a run of numberOfQuestionsForWinning correct answers grants 50 coins and
 * marks the sector passed, and a wrong answer resets the run. The from...To... methods move
 * between the intro, question, result and map panels by toggling CanvasGroup alpha,
 * interactability and raycasts. The lists are created in Awake and filled in Start, so a round can
 * begin only after both.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuizController : MonoBehaviour
{

    /// <summary>
    /// Loaded in Awake. Both findTextObject and isCorrectAnswer read from it.
    /// </summary>
    XMLParserQuiz  _xmlParsing = new XMLParserQuiz();
    //Hardcoding de Textos de Respuestas
    //Modificando esta variable, puedo controlar el mensaje en caso de acertar o fallar
    [Range(0,10)] public int numberOfQuestionsForWinning = 3;

    //Temporales
    List<List<int>> quizLevels = new List<List<int>>();
    /// <summary>
    /// Number of lists Awake creates. Sector numbers given to GetRandomQuestion must stay within 1
    /// to this count.
    /// </summary>
    public int totalLevels = 8;
    int _gameIndex = -1;
    /// <summary>
    /// Starts outside any valid position, so the first draw in GetRandomQuestion excludes nothing.
    /// </summary>
    int _questionIndex = -32;
    /// <summary>
    /// Answer texts found for the current question. The GameIndex setter resets it, findTextObject
    /// increments it, and setQuizTexts reads it to size and hide the answer buttons.
    /// </summary>
    private int _totalAnswers;
    
    public CanvasGroup cityCG;
    public CanvasGroup darkerCG;
    public CanvasGroup quizInit;
    public CanvasGroup quizQuestionCG;
    public CanvasGroup quizResult;
    
    /// <summary>
    /// The list picked by the last GetRandomQuestion call. QuestionIndex is a position in this
    /// list.
    /// </summary>
    private List<int> _currentArray; // Currently played game
    
    public GameObject buttonsContainer;
    public GameObject gameCtrl;

    public QuizResultController resultController;
    public MissionButtonClick[] missionButtons;

    string _wrongText = "¡Uy! Casi lo consigues Presidente [Nombre de jugador].\nInténtalo de nuevo y consigue tus 50 créditos oprimiendo el botón Reiniciar, o elige Salir para intentar otras misiones. Si tienes créditos suficientes, también puedes ir a la Presidencia y elegir entre varias opciones que te ayudarán a disminuir en mayor o menor cantidad, las emisiones de gases contaminantes que afectan el medio ambiente y causan el cambio climático.";
    string _correctText = "¡Muy bien Presidente [Nombre de jugador]! Has superado esta prueba del sector.\nSi tienes créditos suficientes, es el momento de tomar una importante decisión que ayude a tu país a reducir las emisiones producidas. A continuación puedes ir a la Presidencia y elegir entre varias opciones que te ayudarán a disminuir en mayor o menor cantidad las emisiones de gases contaminantes que afectan el medio ambiente y causan el cambio climático.";

    
    private CanvasGroup _thisCG;

    private Transform[] _allTransformInQuizs;

    /// <summary>
    /// Current run of correct answers. StartNewRound and any wrong answer reset it to 0.
    /// </summary>
    private int totalRightQuestions;
    
    /// <summary>
    /// Setting this starts a new question in that sector even when the value is unchanged, which
    /// ShowNextQuestion relies on.
    /// </summary>
    public int GameIndex{
        get{
            return _gameIndex;
        }

        set{
            _gameIndex = value;
            // Must be reset here because findTextObject only adds to it. Without the reset, counts
            // would pile up across questions.
            _totalAnswers = 0;

            Debug.Log("---");

            // Random.Range with ints excludes the upper bound, so Count + 1 lets it pick any of the
            // 8 lists, the last included.
            if(originalGameIndex==8){
                _gameIndex = UnityEngine.Random.Range(1, quizLevels.Count + 1);
            }
            // Assigning through the QuestionIndex property also writes the value to PlayerPrefs.
            QuestionIndex =  GetRandomQuestion(_gameIndex, out _currentArray);

            Debug.Log("New Question Index: " + QuestionIndex);

            // Without includeInactive, only Text components on active objects under this one are
            // collected.
            Text[] allText = GetComponentsInChildren<Text>();
            setQuizTexts(allText);
        }
    }

    /// <summary>
    /// Returns a position in the sector's list, not the stored question number. It redraws while
    /// the result equals the current QuestionIndex, so the same position never comes twice in a
    /// row unless the list holds only one. i_gameIndex must be 1 to quizLevels.Count.
    /// </summary>
    private int GetRandomQuestion(int i_gameIndex, out List<int> o_currentArray){
        // i_gameIndex is 1-based, so sector 1 maps to list 0.
        o_currentArray = quizLevels[i_gameIndex - 1];
        int newIndex = -1;
        do{
            newIndex = UnityEngine.Random.Range(0, o_currentArray.Count);
        } while(newIndex == QuestionIndex && o_currentArray.Count > 1);

        return newIndex;
    }

    public int QuestionIndex
    {
        get
        {
            return _questionIndex;
        }
        set
        {
            _questionIndex = value;
            // Saved so that isCorrectAnswer() can rebuild the answer id from PlayerPrefs.
            PlayerPrefs.SetInt("lorvilorQuestionIndex", _questionIndex);
        }
    }


    /// <summary>
    /// Creates one empty list per sector and loads the XML before Start fills the lists.
    /// </summary>
    void Awake()
    {
        for(int i = 0; i < totalLevels; i++) {
            quizLevels.Add(new List<int>());
        }

        _xmlParsing.initXML();
    }
    void Start()
    {
       
       _thisCG= GetComponent<CanvasGroup>();
       _allTransformInQuizs = GetComponentsInChildren<Transform>();
       // Inspector values are discarded and replaced by children found by name. A group whose name
       // is not found stays null, and later panel switches that use it would fail.
       quizInit=null;
       quizQuestionCG=null;
       quizResult=null;
        CanvasGroup[] allCG = GetComponentsInChildren<CanvasGroup>();


        foreach (CanvasGroup cg in allCG)
        {
            // Names are matched by substring. If several children match, the last one in hierarchy
            // order wins.
            if (cg.name.IndexOf("ImagePopupBeforeQuiz") != -1)
            {
                quizInit = cg;
            }
            else if (cg.name.IndexOf("ImagePopupQuizQuestion") != -1)
            {
                quizQuestionCG = cg;
            }
            else if (cg.name.IndexOf("ImagePopupQuizResult") != -1)
            {
                quizResult = cg;
            }

        }

        // Must run after Awake has created the lists it fills.
        restartAllArrays();

    }
    /// <summary>
    /// Renames each question or answer Text to "game-{sector}-quiz-{number}-{suffix}", where number
    /// is _currentArray[QuestionIndex]. For example, sector 2 with list {0,1,2,3} at position 2
    /// gives "game-2-quiz-2-respuesta-1". The suffix is kept, so the same objects match again on
    /// the next question.
    /// </summary>
    void setQuizTexts(Text[] i_allQuizTexts)
    {
        foreach (Text textObj in i_allQuizTexts)
        {
            //Cambia el texto en la pregunta y cambia los UID
            if (textObj.name.IndexOf("-pregunta") != -1)
            {
                textObj.name = "game-" + GameIndex + "-quiz-" + _currentArray[QuestionIndex] + "-pregunta";
                // findTextObject searches by the new name, so the rename has to come first.
                textObj.text = findTextObject(textObj);
            }
            else if (textObj.name.IndexOf("-respuesta-1") != -1)
            {
                textObj.name = "game-" + GameIndex + "-quiz-" + _currentArray[QuestionIndex] + "-respuesta-1";
                textObj.text = findTextObject(textObj);
            }
            else if (textObj.name.IndexOf("-respuesta-2") != -1)
            {
                textObj.name = "game-" + GameIndex + "-quiz-" + _currentArray[QuestionIndex] + "-respuesta-2";
                textObj.text = findTextObject(textObj);
            }
            else if (textObj.name.IndexOf("-respuesta-3") != -1)
            {
                textObj.name = "game-" + GameIndex + "-quiz-" + _currentArray[QuestionIndex] + "-respuesta-3";
                textObj.text = findTextObject(textObj);
            }
            else if (textObj.name.IndexOf("-respuesta-4") != -1)
            {
                textObj.name = "game-" + GameIndex + "-quiz-" + _currentArray[QuestionIndex] + "-respuesta-4";
                textObj.text = findTextObject(textObj);
            }
            else if (textObj.name.IndexOf("-respuesta-5") != -1) {
                textObj.name = "game-" + GameIndex + "-quiz-" + _currentArray[QuestionIndex] + "-respuesta-5";
                textObj.text = findTextObject(textObj);
            }
            else if (textObj.name.IndexOf("-respuesta-6") != -1) {
                textObj.name = "game-" + GameIndex + "-quiz-" + _currentArray[QuestionIndex] + "-respuesta-6";
                textObj.text = findTextObject(textObj);
            }
        }

        // Adapta el tamaño del contenedor de las respuestas de acuerdo a la cantidad de respuestas
        // que aparecerán en el pop-up
        buttonsContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(buttonsContainer.GetComponent<RectTransform>().sizeDelta[0], 105f * _totalAnswers);

        // Determina las respuestas que deberán ocultarse en el pop-up.
        RectTransform[] rtControls = buttonsContainer.GetComponentsInChildren<RectTransform>();
        // Counts answer buttons in hierarchy order, starting at 1. Buttons past _totalAnswers stay
        // in place and only get an Image alpha of 0, so with 4 answers the fifth and sixth turn
        // transparent.
        int answerCount = 1;
        foreach (RectTransform rtControl in rtControls) {
            if(rtControl.name.IndexOf("b_quiz-answer-") != -1 && answerCount > _totalAnswers) {
                rtControl.GetComponent<Image>().color = new Color(255f, 255f, 255f, 0f);
            }
            else if(rtControl.name.IndexOf("b_quiz-answer-") != -1){
                rtControl.GetComponent<Image>().color = new Color(255f, 255f, 255f, 1f);
            }

            if(rtControl.name.IndexOf("b_quiz-answer-") != -1) {
                answerCount++;
            }
        }




        //Una vez haya sido elegida la pregunta, ya da igual el propósito de la movida. 
        modifyArray(quizLevels[GameIndex - 1], QuestionIndex);
        // Shows the question panel. This needs quizInit and quizQuestionCG to have been found in
        // Start.
        fromBeforeToQuestion();
    }

    //Te devuelve el texto por nombre de objeto
    string findTextObject(Text i_text)
    {
        // Searches gameTexts in order for an id equal to the Text's name and returns the first
        // match's text, or an empty string if none matches. Only matched answer ids increment
        // _totalAnswers, so answers missing from the XML are not counted.
        Debug.Log("QuizController> findTextObject: " + i_text);
        string output = string.Empty;
        foreach (XMLParserQuiz.GameText gameText in _xmlParsing.gameTexts)
        {
            if (i_text.name.Equals(gameText.id))
            {
                if(i_text.name.IndexOf("-respuesta-") != -1) {
                    _totalAnswers++;
                }
                output = gameText.text;
                break;
            }
        }
        Debug.Log("Respuesta: " + output);
        return output;
    }

    void restartAllArrays()
    {
        // Appends 0 to n-1 to each sector list, adding to what the list already holds rather than
        // replacing it.
        for (int i = 0; i < quizLevels.Count; i++)
        {
            List<int> arrayToRestart =  quizLevels[i];
            // A missing key reads as 0, which leaves that sector's list empty.
            resetArray(ref arrayToRestart, PlayerPrefs.GetInt("TotalQuizLevel"+(i+1)));
        }
    }

    /// <summary>
    /// Adds 0 up to i_index - 1. A zero or negative i_index adds nothing.
    /// </summary>
    void resetArray(ref List<int> i_array, int i_index)
    {
        for (int i = 0; i < i_index; i++)
        {
            i_array.Add(i);
        }

       
    }

    void modifyArray(List<int> i_array, int i_valueToRemove)
    {
        if (i_array.Count > 0)
        {
            for (int i = 0; i < i_array.Count; i++)
            {
                if (i == i_valueToRemove)
                {                    break;
                }
              
            }
        }
    }

    /// <summary>
    /// Builds the answer id from the current sector, the question value saved in PlayerPrefs and
    /// the button's answer number, then looks up its XML node.
    /// </summary>
    bool isCorrectAnswer(string i_answerIndex)
    {
        string answerToFind = "game-" + GameIndex + "-quiz-" + PlayerPrefs.GetInt("lorvilorQuestionIndex") + "-respuesta-" + i_answerIndex;

        try
        {
           
            XmlNode node = _xmlParsing.getXmlNode(answerToFind);

            // Only the presence of a "correct" attribute counts. Its value is never read.
            if (node.Attributes["correct"]!=null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            // Any exception in the lookup or attribute access is logged and treated as a wrong
            // answer.
            Debug.Log(">>> ERROR: " + ex.Message);
            return false;

        }

    }

    //Ir desde el popup a preguntas
    public void goToQuestion()
    {
        // Starts a question only while the sector's "A" flag is "0". Otherwise nothing happens.
        // int.Parse throws if the saved "GameIndex" is not an integer.
        if(PlayerPrefs.GetString("game" + PlayerPrefsManager.getPlayerPrefs("GameIndex") + "A") == "0")
        {
            GameIndex = int.Parse(PlayerPrefs.GetString("GameIndex"));
            // When music is on, the game controller's track stops and this object's quiz track
            // plays.
            if (PlayerPrefsManager.getPlayerPrefs("SonidoMusica") == "true")
            {
               gameCtrl.GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().Play();
            }
        }
    }
    private void fromBeforeToQuestion()
    {
         quizInit.interactable = false;
         quizInit.blocksRaycasts = false;
         quizInit.alpha = 0;
         quizQuestionCG.interactable = true;
         quizQuestionCG.blocksRaycasts = true;
         quizQuestionCG.alpha = 1; 
    }
    //Ir desde el popup de before al mapa.
    public void fromBeforeToMap()
    {
        // The map track comes back only when music is on and the sector's "A" flag is "1".
        if (PlayerPrefsManager.getPlayerPrefs("SonidoMusica") == "true" && PlayerPrefs.GetString("game" + PlayerPrefsManager.getPlayerPrefs("GameIndex") + "A") == "1")
        {
            GetComponent<AudioSource>().Stop();
            gameCtrl.GetComponent<AudioSource>().Play();
        }
        quizInit.interactable = false;
        quizInit.blocksRaycasts = false;
        quizInit.alpha = 0;
        _thisCG.interactable = false;
        _thisCG.blocksRaycasts = false;
        _thisCG.alpha = 0;
        darkerCG.interactable = false;
        darkerCG.blocksRaycasts = false;
        darkerCG.alpha = 0;
        // Only interaction is restored on the city group. Its alpha is not changed here.
        cityCG.interactable = true;
        cityCG.blocksRaycasts = true;
    }

    //Ir de Preguntas a Resultados
    public void fromQuestionToResult()
    {
        quizQuestionCG.interactable = false;
        quizQuestionCG.blocksRaycasts = false;
        quizQuestionCG.alpha = 0;
        quizResult.interactable = true;
        quizResult.blocksRaycasts = true;
        quizResult.alpha = 1;
    }


    //Ir desde preguntas al mapa
    public void fromQuestionToMap()
    {
        if (PlayerPrefsManager.getPlayerPrefs("SonidoMusica") == "true" && PlayerPrefs.GetString("game" + PlayerPrefsManager.getPlayerPrefs("GameIndex") + "A") == "1")
        {

            GetComponent<AudioSource>().Stop();
            gameCtrl.GetComponent<AudioSource>().Play();
         }
        quizQuestionCG.interactable = false;
        quizQuestionCG.blocksRaycasts = false;
        quizQuestionCG.alpha = 0;
        _thisCG.interactable = false;
        _thisCG.blocksRaycasts = false;
        _thisCG.alpha = 0;
        darkerCG.interactable = false;
        darkerCG.blocksRaycasts = false;
        darkerCG.alpha = 0;
        cityCG.interactable = true;
        cityCG.blocksRaycasts = true;

    }

    //Ir desde el popup de resultado al mapa
    public void fromResultToMap()
    {

        if (PlayerPrefsManager.getPlayerPrefs("SonidoMusica") == "true" && PlayerPrefs.GetString("game" + PlayerPrefsManager.getPlayerPrefs("GameIndex") + "A") == "1")
        {
            GetComponent<AudioSource>().Stop();
            gameCtrl.GetComponent<AudioSource>().Play();
        }
        quizResult.interactable = false;
        quizResult.blocksRaycasts = false;
        quizResult.alpha = 0;
        _thisCG.interactable = false;
        _thisCG.blocksRaycasts = false;
        _thisCG.alpha = 0;
        darkerCG.interactable = false;
        darkerCG.blocksRaycasts = false;
        darkerCG.alpha = 0;
        cityCG.interactable = true;
        cityCG.blocksRaycasts = true;


    }

    //Ir desde el popup de resultado a la siguiente pregunta
    public void fromResultToQuestion()
    {
        // Setting GameIndex draws and fills a new question before the question panel is shown
        // again.
        GameIndex = int.Parse(PlayerPrefsManager.getPlayerPrefs("GameIndex"));

        quizResult.interactable = false;
        quizResult.blocksRaycasts = false;
        quizResult.alpha = 0;
        quizQuestionCG.interactable = true;
        quizQuestionCG.blocksRaycasts = true;
        quizQuestionCG.alpha = 1; 
    }

    /// <summary>
    /// 1-based mission number taken from PopupTexts at round start. BackToCurrentMission uses it.
    /// </summary>
    private int currentGame = -1;
    /// <summary>
    /// Sector number read at round start. A value of 8 makes the GameIndex setter pick a random
    /// sector from 1 to quizLevels.Count.
    /// </summary>
    private int originalGameIndex = -1;
    private RandomSortArray randomSorter = new RandomSortArray();

    /// <summary>
    /// originalGameIndex must be set before goToQuestion, because the GameIndex setter reads it.
    /// </summary>
    public void StartNewRound(){
        totalRightQuestions = 0;

        currentGame = FindObjectOfType<PopupTexts>().IndexMinigame;
        originalGameIndex = int.Parse(PlayerPrefs.GetString("GameIndex"));
        goToQuestion();
    }

    /// <summary>
    /// A correct answer grows the run and either shows the win screen at the target or draws
    /// another question. A wrong answer ends the run.
    /// </summary>
    public void CheckQuestion(string answerNumber){
        bool correct = isCorrectAnswer(answerNumber);

        if(correct){
            totalRightQuestions ++;

            if(totalRightQuestions == numberOfQuestionsForWinning){
                ShowCorrectAnswerScreen();
            }
            else{
                ShowNextQuestion();
            }
        }
        else{
            totalRightQuestions = 0;
            ShowWrongAnswerScreen();
        }
    }

    private void ShowNextQuestion(){
        // Self-assignment runs the setter again, so a new question is drawn from the same sector.
        GameIndex = GameIndex; //Replaces set function to select another random question
    }

    public void BackToCurrentMission(){
        fromResultToMap();
        // currentGame is 1-based, hence the minus one when indexing missionButtons.
        missionButtons[currentGame-1].missionSelected(currentGame);
    }

    private void ShowCorrectAnswerScreen(){
        Debug.Log("CORRECT!");
        // The "1" flag stops goToQuestion from starting this sector again and lets the to-map
        // methods switch the music back.
        PlayerPrefsManager.setPlayerPrefs("game" + PlayerPrefsManager.getPlayerPrefs("GameIndex") + "A", "1");
        // Coins are stored as a string. It is parsed, increased by 50 and written back, so "120"
        // becomes "170". float.Parse throws on non-numeric text.
        float _totalGems = float.Parse(PlayerPrefsManager.getPlayerPrefs("totalCoins"));
        float _gems = _totalGems+50;

        PlayerPrefsManager.setPlayerPrefs("totalCoins", _gems.ToString());

        string correctAlteredText = _correctText.Replace("[Nombre de jugador]",PlayerPrefs.GetString("username"));
        // Reports the same 50 credits that were just added.
        resultController.Setup(QuizResult.Right, correctAlteredText, 50);
        fromQuestionToResult();
    }

    private void ShowWrongAnswerScreen(){
        //Feedback
        string wrongAlteredText = _wrongText.Replace("[Nombre de jugador]",PlayerPrefs.GetString("username"));
        // A wrong answer reports 0 credits and changes no saved values.
        resultController.Setup(QuizResult.Wrong, wrongAlteredText, 0);
        fromQuestionToResult();
    }

}
