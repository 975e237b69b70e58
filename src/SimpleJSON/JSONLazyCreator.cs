using System;

namespace SimpleJSON
{
	/// <summary>
	/// Stands where a key or position is missing: its Value is empty and every lookup through it
	/// gives another lazy creator.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node = null;

		public JSONLazyCreator (JSONNode aNode)
		{
			m_Node = aNode;
		}
	}
}
