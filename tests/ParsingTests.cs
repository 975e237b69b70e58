/*
 * Checks that SimpleJSON reads server-style answers, including nulls, absent keys and non-JSON
 * bodies, and that the quiz and text XML loaders fill PlayerPrefs counts, answer nodes and text
 * entries.
 */
using SimpleJSON;
using UnityEngine;
using Xunit;

public class ParsingTests
{
	[Fact]
	public void ServerAnswersReadAsLoginReadsThem()
	{
		JSONNode login = JSON.Parse("{\"result\":\"OK\",\"avatar\":null,\"totalCoins\":120,\"sound\":true,\"statusStage1\":{\"gameA\":\"1\",\"elementB\":0},\"statusStage2\":null}");
		Assert.Equal("OK", login["result"].Value);
		// A JSON null reads back as the text "null", not as an empty string.
		Assert.Equal("null", login["avatar"].Value);
		Assert.Equal("120", login["totalCoins"].Value);
		Assert.Equal("true", login["sound"].Value);
		Assert.Equal("1", login["statusStage1"]["gameA"].Value);
		Assert.Equal("0", login["statusStage1"]["elementB"].Value);
		Assert.NotNull(login["statusStage1"].AsObject);
		Assert.Null(login["statusStage2"].AsObject);
		// Lookups through absent keys and indexes never throw; each step gives a node with an
		// empty Value.
		Assert.Equal("", login["missing"]["deeper"][3].Value);

		JSONNode bonus = JSON.Parse("[{\"bonusCoinsStage1\":{\"bonusA\":\"9.24\",\"coinsA\":40}}]");
		Assert.Equal("9.24", bonus[0]["bonusCoinsStage1"]["bonusA"].Value);
		Assert.Equal("40", bonus[0]["bonusCoinsStage1"]["coinsA"].Value);
		Assert.Equal("", bonus[1]["bonusCoinsStage1"]["bonusA"].Value);

		// Non-JSON and empty bodies both end in an empty result rather than an exception.
		Assert.Equal("", JSON.Parse("<html>Bad Gateway</html>")["result"].Value);
		Assert.Equal("", JSON.Parse("")["result"].Value);
	}

	[Fact]
	public void ShippedXmlGivesQuizCountsTextsAndCorrectAnswers()
	{
		// Clearing first keeps counts from an earlier run from passing for what initXML writes.
		PlayerPrefs.DeleteAll();
		var quiz = new XMLParserQuiz();
		quiz.initXML();
		for (int s = 1; s <= 8; s++)
			Assert.Equal(s == 7 ? 1 : 2, PlayerPrefs.GetInt("TotalQuizLevel" + s));
		Assert.NotNull(quiz.getXmlNode("game-1-quiz-0-respuesta-1").Attributes["correct"]);
		// A correct answer is marked only by having a "correct" attribute.
		Assert.Null(quiz.getXmlNode("game-1-quiz-0-respuesta-2").Attributes["correct"]);

		var texts = new XMLParser();
		texts.initXML();
		Assert.Contains(texts.gameTexts, t => t.id == "t_item-detalle-2-subtitulo-bono" && t.text.Length > 0);
		Assert.Contains(texts.gameTexts, t => t.id == "t_minijuego-4-instrucciones");
	}
}
