using UnityEngine;

/// <summary>
/// The copter scene. gameOver is static so CollisionCheck can set it; Start clears it because a
/// static value outlives a scene reload.
/// </summary>
public class GameScene : MonoBehaviour
{
	public static bool gameOver = false;

	void Start()
	{
		gameOver = false;
	}
}
