using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Loads the game texts from the Resources asset "texts". Unlike XMLParserQuiz it keeps no counts.
/// </summary>
public class XMLParser
{
	public struct GameText
	{
		public string id;
		public string text;
	}

	public List<GameText> gameTexts;

	private XmlDocument _xmlDoc;

	public void initXML()
	{
		gameTexts = new List<GameText> ();
		_xmlDoc = new XmlDocument ();
		_xmlDoc.LoadXml ((Resources.Load("texts", typeof(TextAsset)) as TextAsset).text);

		foreach (XmlNode node in _xmlDoc.DocumentElement.ChildNodes)
		{
			GameText gameText = new GameText ();
			gameText.id = node.Attributes ["id"].Value;
			gameText.text = node.InnerXml;
			gameTexts.Add (gameText);
		}
	}
}
