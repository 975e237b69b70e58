/*
 * Sets the shared GameScene.gameOver flag when an object named copter enters this trigger.
 */
using UnityEngine;

public class CollisionCheck : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D c)
	{
		if (c.gameObject.name == "copter" && !GameScene.gameOver) {
			GameScene.gameOver = true;
		}
	}
}
