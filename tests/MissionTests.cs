/*
 * Drives the mission popups from the city map: the minigame launch rule, the quiz with its
 * three-answer streak, retries and credits, and the Bono quiz's random sector draw and answer
 * shuffle. Right answers are found by reading the quiz XML for the current game and question, so
 * the tests pass whichever question the quiz draws.
 */
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MissionTests
{
	[Fact]
	public void MissionButtonOpensItsPopupWithThePlayersNameAndCloseGivesTheMapBack()
	{
		Game.BootReturning();
		Game.Run("click b_mision-1");
		// A mission button stores its number as GameIndex and disables the map behind the dark
		// overlay; the text greets the player by the stored username.
		Assert.Equal("1", Game.Pref("GameIndex"));
		Assert.Equal(1, Game.Alpha("ImagePopup01"));
		Assert.Equal(1, Game.Alpha("PopupDarker"));
		Assert.False(Game.Get<CanvasGroup>("ImageCityMap").interactable);
		Assert.Equal("Presidente Ana, supera el quiz y el minijuego de Transporte para ganar créditos.", Game.Text("t_popup-minijuego-1-texto"));

		Game.Run("click b_cerrar-1");
		Assert.Equal(0, Game.Alpha("ImagePopup01"));
		Assert.Equal(0, Game.Alpha("PopupDarker"));
		Assert.True(Game.Get<CanvasGroup>("ImageCityMap").interactable);
	}

	[Fact]
	public void MinigameLaunchesOnlyWhileItsGameBIsNotWon()
	{
		Game.BootReturning("game4B", "1");
		Game.Run("click b_mision-4", "click b_Minijuego-4");
		// With game4B won the minigame button does nothing and the city scene stays active.
		Assert.Equal("_Carbono2050", SceneManager.activeScene);

		Game.BootReturning();
		Game.Run("click b_mision-4", "click b_Minijuego-4");
		Assert.Equal("Industria_Brickanoid_4", SceneManager.activeScene);
		Assert.StartsWith("Instrucciones de Industria", Game.Text("t_minijuego-4-instrucciones"));
	}

	/// <summary>
	/// Reads the current question from the quiz's GameIndex and the lorvilorQuestionIndex pref, and
	/// returns the number of the first of answers 1 to 6 whose XML node has a correct attribute, or
	/// null when none has.
	/// </summary>
	static string CorrectAnswer()
	{
		var quiz = Object.FindObjectOfType<QuizController>();
		var xml = new XMLParserQuiz();
		xml.initXML();
		for (int k = 1; k <= 6; k++)
			if (xml.getXmlNode("game-" + quiz.GameIndex + "-quiz-" + PlayerPrefs.GetInt("lorvilorQuestionIndex") + "-respuesta-" + k)?.Attributes["correct"] != null)
				return k.ToString();
		return null;
	}

	/// <summary>
	/// A wrong answer is 1, or 2 when 1 is the right one.
	/// </summary>
	static void Answer(bool right) =>
		Game.Run("click b_quiz-answer-" + (right ? CorrectAnswer() : CorrectAnswer() == "1" ? "2" : "1"));

	[Fact]
	public void ThreeRightAnswersWinTheQuizAndItsCredits()
	{
		Game.BootReturning("totalCoins", "10");
		Game.Run("click b_mision-3", "click b_Quiz-3", "click b_quiz-comenzar");
		Assert.Equal(1, Game.Alpha("ImagePopupQuizQuestion"));
		Assert.NotEqual("", Game.Text("game-3-quiz-" + PlayerPrefs.GetInt("lorvilorQuestionIndex") + "-pregunta"));
		// Three right answers in a row win: game3A is set and the 50 credits raise 10 to 60.
		for (int i = 0; i < 3; i++) Answer(true);

		Assert.Equal("1", Game.Pref("game3A"));
		Assert.Equal("60", Game.Pref("totalCoins"));
		Assert.Equal(1, Game.Alpha("ImagePopupQuizResult"));
		Assert.StartsWith("¡Muy bien Presidente Ana!", Game.Text("t_quiz-resultado"));
		Assert.Equal("50", Game.Text("t_quiz-creditos"));
		Assert.False(Game.Obj("b_quiz-reintentar").activeSelf);

		Game.Run("click b_quiz-mision");
		Assert.Equal(1, Game.Alpha("ImagePopup03"));
		// A won quiz does not start again.
		Game.Run("click b_Quiz-3", "click b_quiz-comenzar");
		Assert.Equal(0, Game.Alpha("ImagePopupQuizQuestion"));

		// Casas y Edificios has a single question: a right answer shows it again.
		Game.BootReturning();
		Game.Run("click b_mision-7", "click b_Quiz-7", "click b_quiz-comenzar");
		// Answered on another thread with a five-second limit, so a next question that never comes
		// fails the test instead of blocking it.
		Assert.True(Task.Run(() => Answer(true)).Wait(5000));
		Assert.Equal(1, Game.Alpha("ImagePopupQuizQuestion"));
		Assert.Equal("¿Qué bombilla gasta menos?", Game.Text("game-7-quiz-0-pregunta"));

		// On a new install free play starts the quiz, with its questions.
		Game.Boot();
		// Free play on a new install, with no stored progress, still starts the quiz.
		Game.Run("click b_bienvenida-juegolibre", "click b_juegolibre-comenzar", "click b_mision-3", "click b_Quiz-3", "click b_quiz-comenzar");
		Assert.Equal(1, Game.Alpha("ImagePopupQuizQuestion"));
		Assert.NotEqual("", Game.Text("game-3-quiz-" + PlayerPrefs.GetInt("lorvilorQuestionIndex") + "-pregunta"));
	}

	[Fact]
	public void AWrongAnswerResetsTheStreakAndOffersARetry()
	{
		Game.BootReturning("totalCoins", "10");
		Game.Run("click b_mision-6", "click b_Quiz-6", "click b_quiz-comenzar");
		Answer(true);
		Answer(true);
		// A wrong third answer ends the streak with 0 credits and a retry button.
		Answer(false);
		Assert.Equal(1, Game.Alpha("ImagePopupQuizResult"));
		Assert.True(Game.Obj("b_quiz-reintentar").activeSelf);
		Assert.Equal("0", Game.Text("t_quiz-creditos"));
		Assert.StartsWith("¡Uy! Casi lo consigues Presidente Ana.", Game.Text("t_quiz-resultado"));

		Game.Run("click b_quiz-reintentar");
		Answer(true);
		Answer(true);
		// Two right answers after the retry are not a win, as the streak needs three.
		Assert.Equal("0", Game.Pref("game6A"));
		Assert.Equal(1, Game.Alpha("ImagePopupQuizQuestion"));
		// An answer the question does not have counts as wrong.
		Game.Run("click b_quiz-answer-6");
		Assert.True(Game.Obj("b_quiz-reintentar").activeSelf);
		// The wrong click pays nothing: credits stay at 10.
		Assert.Equal("10", Game.Pref("totalCoins"));
	}

	[Fact]
	public void BonoQuizDrawsEverySectorTheLastIncluded()
	{
		Game.BootReturning();
		Game.Run("click b_mision-8", "click b_Quiz-8", "click b_quiz-comenzar");
		var quiz = Object.FindObjectOfType<QuizController>();
		var drawn = new HashSet<int>();
		for (int i = 0; i < 200; i++)
		{
			// Each call draws a question and sets GameIndex to its sector; 200 draws must cover
			// all eight, 8 included.
			quiz.fromResultToQuestion();
			drawn.Add(quiz.GameIndex);
		}
		Assert.Equal(new HashSet<int> { 1, 2, 3, 4, 5, 6, 7, 8 }, drawn);

		// The answer shuffle keeps every answer and gives a sort consistent answers.
		for (int i = 0; i < 3000; i++)
		{
			var answers = new ArrayList(Enumerable.Range(1, 17).ToArray());
			// ArrayList.Sort can throw when a comparer contradicts itself; sorting the result back
			// must give 1 to 17 each time.
			answers.Sort(new RandomSortArray());
			Assert.Equal(Enumerable.Range(1, 17), answers.Cast<int>().OrderBy(a => a));
		}
	}
}
