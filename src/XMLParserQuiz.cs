/*
 * Loads quiz texts from the quiz TextAsset in Resources, keeps each child of the root as an
 * id/text pair, and stores per-level question counts in PlayerPrefs. readXml needs loadXML first,
 * since it reads the document and list that loadXML creates. initXML runs the two in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;

public class XMLParserQuiz
{
	public struct GameText
	{
		public string id;
		public string text;
	}
	
	public List<GameText> gameTexts;
	
	private XmlDocument _xmlDoc;
	/// <summary>
	/// Per-level question counts are never reset, so reading again adds to the earlier totals.
	/// </summary>
	private int contQuizs1;
	private int contQuizs2;
	private int contQuizs3;
	private int contQuizs4;
	private int contQuizs5;
	private int contQuizs6;
	private int contQuizs7;
	private int contQuizs8;

	public XmlDocument XMLDoc
	{
		get{return _xmlDoc;}
	}

	public void initXML()
	{
		loadXML();
		readXml();
		
	}

	public void loadXML()
	{
		gameTexts = new List<GameText> ();
		_xmlDoc = new XmlDocument ();
		_xmlDoc.LoadXml ((Resources.Load("quiz", typeof(TextAsset)) as TextAsset).text);
	}

	public void readXml()
	{
		string idTest;
		foreach (XmlNode node in _xmlDoc.DocumentElement.ChildNodes)
		{

			//inicialización de la estructura
			GameText gameText;
			gameText	= new GameText ();
			// Every child of the root must carry an id attribute, or this line throws.
			gameText.id = node.Attributes ["id"].Value;
			// InnerXml keeps any markup inside the element, not just its text.
			gameText.text	= node.InnerXml;

			//añadimos la estructura a la lista
			gameTexts.Add (gameText);


			if(gameText.id.IndexOf("-pregunta") != -1)
			{
				// An id that contains -pregunta is at least nine characters long, so reading its
				// sixth character stays in range. A sixth character of 3 counts toward level 3,
				// and characters outside 1 to 8 count toward no level.
				idTest = gameText.id.Substring (5, 1);
				if(idTest == "1")
				{
					contQuizs1++;
				} else if(idTest == "2")
				{
					contQuizs2++;
				} else if(idTest == "3")
				{
					contQuizs3++;
				} else if(idTest == "4")
				{
					contQuizs4++;
				} else if(idTest == "5")
				{
					contQuizs5++;
				} else if(idTest == "6")
				{
					contQuizs6++;
				} else if(idTest == "7")
				{
					contQuizs7++;
				} else if(idTest == "8")
				{
					contQuizs8++;
				}
				
			}
		}
		
		//Seteo la cantidad de quizs de cada nivel
		PlayerPrefs.SetInt ("TotalQuizLevel1", contQuizs1);
		PlayerPrefs.SetInt ("TotalQuizLevel2", contQuizs2);
		PlayerPrefs.SetInt ("TotalQuizLevel3", contQuizs3);
		PlayerPrefs.SetInt ("TotalQuizLevel4", contQuizs4);
		PlayerPrefs.SetInt ("TotalQuizLevel5", contQuizs5);
		PlayerPrefs.SetInt ("TotalQuizLevel6", contQuizs6);
		PlayerPrefs.SetInt ("TotalQuizLevel7", contQuizs7);
		PlayerPrefs.SetInt ("TotalQuizLevel8", contQuizs8);

		Debug.Log ("TotalQuizLevel1 ha cambiado a " + contQuizs1);
		Debug.Log ("TotalQuizLevel2 ha cambiado a " + contQuizs2);
		Debug.Log ("TotalQuizLevel3 ha cambiado a " + contQuizs3);
		Debug.Log ("TotalQuizLevel4 ha cambiado a " + contQuizs4);
		Debug.Log ("TotalQuizLevel5 ha cambiado a " + contQuizs5);
		Debug.Log ("TotalQuizLevel6 ha cambiado a " + contQuizs6);
		Debug.Log ("TotalQuizLevel7 ha cambiado a " + contQuizs7);
		Debug.Log ("TotalQuizLevel8 ha cambiado a " + contQuizs8);
	}

	public XmlNode getXmlNode (string id)
	{
		// The absolute path expects a content root with string children, and no match returns
		// null.
		return _xmlDoc.DocumentElement.SelectSingleNode("/content/string[@id='" + id + "']");
	}

}
