/*
 * Ordered JSON object: pairs sit in a list in insertion order, every lookup is a linear FindIndex,
 * and a missing key or index reads as a JSONLazyCreator instead of null. The string setter and
 * JSON.Parse both go through Add, which keeps keys unique by replacing in place, so ToString,
 * Serialize and Childs see each key once, in first-added order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
	/// <summary>
	/// JSON object: keys in the order they were added. Setting an existing key replaces its value.
	/// </summary>
	public class JSONClass : JSONNode
	{
		private List<KeyValuePair<string, JSONNode>> m_Dict = new List<KeyValuePair<string, JSONNode>> ();

		public override JSONNode this [string aKey] {
			get {
				// A linear search, so lookup time grows with the number of keys.
				int i = m_Dict.FindIndex (p => p.Key == aKey);
				if (i < 0)
					return new JSONLazyCreator (this);
				return m_Dict [i].Value;
			}
			set { Add (aKey, value); }
		}

		/// <summary>
		/// Positional access in insertion order; an out-of-range write is ignored and an in-range
		/// one keeps its key.
		/// </summary>
		public override JSONNode this [int aIndex] {
			get {
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return new JSONLazyCreator (this);
				return m_Dict [aIndex].Value;
			}
			set {
				if (aIndex >= 0 && aIndex < m_Dict.Count)
					m_Dict [aIndex] = new KeyValuePair<string, JSONNode> (m_Dict [aIndex].Key, value);
			}
		}

		public override int Count {
			get { return m_Dict.Count; }
		}

		/// <summary>
		/// Replacing keeps the first position: adding a, b, then a again leaves the order a, b with
		/// the new value under a.
		/// </summary>
		public override void Add (string aKey, JSONNode aItem)
		{
			int i = m_Dict.FindIndex (p => p.Key == aKey);
			if (i < 0)
				m_Dict.Add (new KeyValuePair<string, JSONNode> (aKey, aItem));
			else
				m_Dict [i] = new KeyValuePair<string, JSONNode> (aKey, aItem);
		}

		public override JSONNode Remove (int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
			JSONNode tmp = m_Dict [aIndex].Value;
			m_Dict.RemoveAt (aIndex);
			return tmp;
		}

		/// <summary>
		/// Removes every pair holding this exact node, compared by reference, and returns the
		/// argument even when nothing matched.
		/// </summary>
		public override JSONNode Remove (JSONNode aNode)
		{
			m_Dict.RemoveAll (p => p.Value == aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs {
			get {
				foreach (KeyValuePair<string, JSONNode> N in m_Dict)
					yield return N.Value;
			}
		}

		public override string ToString ()
		{
			string tmp = "{";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict) {
				// Length is 1 only before the first pair, so a comma goes between pairs and never
				// before the first.
				if (tmp.Length > 1)
					tmp += ", ";
				tmp += "\"" + Escape (N.Key) + "\":" + N.Value.ToString ();
			}
			tmp += "}";
			return tmp;
		}

		public override string ToString (string aPrefix)
		{
			string tmp = "{ ";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict) {
				// The same test against the 3-character "{ " start; with prefix "" one pair
				// "a":"1" gives "{ ", a newline, three spaces, "a" : "1", a newline and "}".
				if (tmp.Length > 3)
					tmp += ", ";
				tmp += "\n" + aPrefix + "   ";
				tmp += "\"" + Escape (N.Key) + "\" : " + N.Value.ToString (aPrefix + "   ");
			}
			tmp += "\n" + aPrefix + "}";
			return tmp;
		}

		public override void Serialize (BinaryWriter aWriter)
		{
			// Layout is the tag byte, the pair count, then each key followed by its value.
			aWriter.Write ((byte)JSONBinaryTag.Class);
			aWriter.Write (m_Dict.Count);
			foreach (KeyValuePair<string, JSONNode> N in m_Dict) {
				aWriter.Write (N.Key);
				N.Value.Serialize (aWriter);
			}
		}
	}
}
