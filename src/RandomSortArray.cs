using UnityEngine;
using System.Collections;

/// <summary>
/// Comparer that answers at random, used to put answers in a shuffled order.
/// </summary>
public class RandomSortArray : System.Collections.IComparer {
	
	// Each item keeps the random key it drew first, so the answers agree and a sort never fails.
	private Hashtable keys = new Hashtable();

	public RandomSortArray()
	{
	}
	
	public int Compare( System.Object x, System.Object y )
	{
		if (!keys.ContainsKey(x)) keys[x] = Random.value;
		if (!keys.ContainsKey(y)) keys[y] = Random.value;
		return ((float)keys[x]).CompareTo((float)keys[y]);
	}
}
