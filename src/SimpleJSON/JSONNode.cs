/*
 * Base node and parser. Each virtual member has a harmless default (empty Value, zero Count, lazy
 * creators from both indexers, ignored writes), so reading a missing path such as
 * node["a"]["b"].Value yields "" instead of throwing. JSON.Parse is a recursive-descent reader
 * over one position passed by ref: ParseValue dispatches on the first non-space character to
 * objects, arrays, strings or bare tokens, and any exception or leftover text turns the result
 * into an empty lazy creator. Escape is shared by the subclasses' ToString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// Base of every node. A key or position that is not there reads as a lazy creator, whose Value
	/// is empty, so chained lookups never throw.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this [int aIndex] {
			get { return new JSONLazyCreator (this); }
			set { }
		}

		public virtual JSONNode this [string aKey] {
			get { return new JSONLazyCreator (this); }
			set { }
		}

		/// <summary>
		/// Empty rather than null, so Value on a node that does not override it is never null.
		/// </summary>
		public virtual string Value {
			get { return ""; }
			set { }
		}

		public virtual int Count {
			get { return 0; }
		}

		public virtual void Add (string aKey, JSONNode aItem)
		{
		}

		public virtual JSONNode Remove (int aIndex)
		{
			return null;
		}

		public virtual JSONNode Remove (JSONNode aNode)
		{
			return aNode;
		}

		public virtual IEnumerable<JSONNode> Childs {
			get { yield break; }
		}

		/// <summary>
		/// Null for anything but an object.
		/// </summary>
		public JSONClass AsObject {
			get { return this as JSONClass; }
		}

		public override string ToString ()
		{
			return "";
		}

		public virtual string ToString (string aPrefix)
		{
			return ToString ();
		}

		public virtual void Serialize (BinaryWriter aWriter)
		{
		}

		/// <summary>
		/// Lets a plain string stand where a node is expected, as in obj["k"] = "v", which stores a
		/// JSONData.
		/// </summary>
		public static implicit operator JSONNode (string s)
		{
			return new JSONData (s);
		}

		/// <summary>
		/// Escapes only backslash, double quote, newline, carriage return and tab; every other
		/// character, other control characters included, is copied as it is.
		/// </summary>
		internal static string Escape (string aText)
		{
			StringBuilder sb = new StringBuilder ();
			foreach (char c in aText) {
				switch (c) {
				case '\\': sb.Append ("\\\\"); break;
				case '\"': sb.Append ("\\\""); break;
				case '\n': sb.Append ("\\n"); break;
				case '\r': sb.Append ("\\r"); break;
				case '\t': sb.Append ("\\t"); break;
				default: sb.Append (c); break;
				}
			}
			return sb.ToString ();
		}
	}

	/// <summary>
	/// Reads objects, arrays, strings, numbers, true, false and null. Numbers, booleans and a bare
	/// null are kept as their text. A body that is not JSON gives an empty node instead of throwing.
	/// </summary>
	public static class JSON
	{
		/// <summary>
		/// Parsing counts only if the value is followed by nothing but whitespace: "{} x" stops at
		/// x and gives a lazy creator. An empty string fails on its first character read and gives
		/// one too.
		/// </summary>
		public static JSONNode Parse (string aJSON)
		{
			int pos = 0;
			try {
				JSONNode node = ParseValue (aJSON, ref pos);
				SkipSpace (aJSON, ref pos);
				if (pos == aJSON.Length)
					return node;
			} catch (Exception) {
			}
			return new JSONLazyCreator (null);
		}

		static void SkipSpace (string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace (s [pos]))
				pos++;
		}

		static JSONNode ParseValue (string s, ref int pos)
		{
			SkipSpace (s, ref pos);
			// Reading past the end throws, which Parse catches; truncated input such as {"a": ends
			// this way.
			char c = s [pos];
			if (c == '{') {
				JSONClass obj = new JSONClass ();
				pos++;
				SkipSpace (s, ref pos);
				if (s [pos] == '}') {
					pos++;
					return obj;
				}
				while (true) {
					SkipSpace (s, ref pos);
					string key = ParseString (s, ref pos);
					SkipSpace (s, ref pos);
					Expect (s, ref pos, ':');
					obj.Add (key, ParseValue (s, ref pos));
					SkipSpace (s, ref pos);
					// Reads the separator and steps past it; anything but '}' or ',' fails. A
					// trailing comma, as in {"a":1,}, fails when ParseString finds '}' instead of
					// a quote.
					if (s [pos++] == '}')
						return obj;
					if (s [pos - 1] != ',')
						throw new FormatException ();
				}
			}
			if (c == '[') {
				JSONArray arr = new JSONArray ();
				pos++;
				SkipSpace (s, ref pos);
				if (s [pos] == ']') {
					pos++;
					return arr;
				}
				while (true) {
					// Array elements are added with a null key.
					arr.Add (null, ParseValue (s, ref pos));
					SkipSpace (s, ref pos);
					if (s [pos++] == ']')
						return arr;
					if (s [pos - 1] != ',')
						throw new FormatException ();
				}
			}
			if (c == '"')
				return new JSONData (ParseString (s, ref pos));
			// A bare token is a run of letters, digits, '-', '+' and '.', kept as text only if it
			// is true, false, null or a number in the invariant culture; e.g. "-1.5e3" is kept as
			// that text.
			int start = pos;
			while (pos < s.Length && (char.IsLetterOrDigit (s [pos]) || s [pos] == '-' || s [pos] == '+' || s [pos] == '.'))
				pos++;
			string token = s.Substring (start, pos - start);
			if (token == "true" || token == "false" || token == "null" || double.TryParse (token, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _))
				return new JSONData (token);
			throw new FormatException ();
		}

		static void Expect (string s, ref int pos, char c)
		{
			if (s [pos++] != c)
				throw new FormatException ();
		}

		static string ParseString (string s, ref int pos)
		{
			Expect (s, ref pos, '"');
			StringBuilder sb = new StringBuilder ();
			while (s [pos] != '"') {
				char c = s [pos++];
				if (c == '\\') {
					c = s [pos++];
					switch (c) {
					case 'n': c = '\n'; break;
					case 'r': c = '\r'; break;
					case 't': c = '\t'; break;
					case 'b': c = '\b'; break;
					case 'f': c = '\f'; break;
					case 'u': c = (char)Convert.ToInt32 (s.Substring (pos, 4), 16); pos += 4; break;
					}
				}
				sb.Append (c);
			}
			// Steps over the closing quote.
			pos++;
			return sb.ToString ();
		}
	}
}
