/*
 * Stores a JSON array as an ordered list of JSONNode children and implements indexing, removal,
 * text output and binary serialization over that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
	public class JSONArray : JSONNode, IEnumerable
	{
		private List<JSONNode> m_List = new List<JSONNode>();

		public JSONArray ()
		{
		}

		public override JSONNode this [int aIndex] {
			get {
				// An out-of-range read does not throw. It returns a new JSONLazyCreator bound to
				// this array.
				if (aIndex < 0 || aIndex >= m_List.Count)
					return new JSONLazyCreator (this);
				return m_List [aIndex];
			}
			set {
				// An out-of-range write, including -1 or Count, appends the value instead of
				// throwing.
				if (aIndex < 0 || aIndex >= m_List.Count)
					m_List.Add (value);
				else
					m_List [aIndex] = value;
			}
		}

		/// <summary>
		/// The key is ignored. Reads return a lazy creator and writes append.
		/// </summary>
		public override JSONNode this [string aKey] {
			get { return new JSONLazyCreator (this); }
			set { m_List.Add (value); }
		}

		public override int Count {
			get { return m_List.Count; }
		}

		public override void Add (string aKey, JSONNode aItem)
		{
			m_List.Add (aItem);
		}

		public override JSONNode Remove (int aIndex)
		{
			// Returns null for an out-of-range index and leaves the list unchanged.
			if (aIndex < 0 || aIndex >= m_List.Count)
				return null;
			JSONNode tmp = m_List [aIndex];
			m_List.RemoveAt (aIndex);
			return tmp;
		}

		public override JSONNode Remove (JSONNode aNode)
		{
			m_List.Remove (aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs {
			get {
				foreach (JSONNode N in m_List) {
					yield return N;
				}
			}
		}

		public IEnumerator GetEnumerator ()
		{
			foreach (JSONNode N in m_List)
				yield return N;
		}

		public override string ToString ()
		{
			string tmp = "[ ";
			foreach (JSONNode N in m_List) {
				// The length passes 2 once an item has been written after "[ ", so every item but
				// the first is preceded by ", ".
				if (tmp.Length > 2)
					tmp += ", ";
				tmp += N.ToString ();
			}
			tmp += " ]";
			return tmp;
		}

		public override string ToString (string aPrefix)
		{
			string tmp = "[ ";
			foreach (JSONNode N in m_List) {
				if (tmp.Length > 3)
					tmp += ", ";
				tmp += "\n" + aPrefix + "   ";
				tmp += N.ToString (aPrefix + "   ");
			}
			tmp += "\n" + aPrefix + "]";
			return tmp;
		}

		/// <summary>
		/// Writes the Array tag byte, then the child count as an int, then each child's own
		/// serialization in list order.
		/// </summary>
		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write ((byte)JSONBinaryTag.Array);
			aWriter.Write (m_List.Count);
			for (int i = 0; i < m_List.Count; i++) {
				m_List [i].Serialize (aWriter);
			}
		}
	}
}
