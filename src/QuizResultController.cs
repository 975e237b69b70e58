using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the quiz result popup. The retry button only shows after a wrong answer.
/// </summary>
public class QuizResultController : MonoBehaviour {

	public Text resultText;
	public Text creditsText;
	public GameObject retryButton;

	public void Setup(QuizResult i_result, string i_text, int i_credits) {
		resultText.text = i_text;
		creditsText.text = i_credits.ToString ();
		retryButton.SetActive (i_result == QuizResult.Wrong);
	}
}
