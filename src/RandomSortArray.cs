using UnityEngine;
using System.Collections;

/// <summary>
/// Comparer that answers at random, used to put answers in a shuffled order.
/// </summary>
public class RandomSortArray : System.Collections.IComparer {
	
	public RandomSortArray()
	{
	}
	
	public int Compare( System.Object x, System.Object y )
	{
		// Returns 1 or -1, never 0, so no two items ever compare equal.
		return ( Random.value < 0.5f )?1:-1;
	}
}
