/// <summary>
/// Outcome of one answered quiz question: either right or wrong.
/// </summary>
public enum QuizResult
{
	Right,
	Wrong
}
