/*
 * Spawns a falling, spinning pickup whose type is drawn at random in Start, which also loads the
 * matching material; a BallLost contact destroys it. FixedUpdate spins it 3 degrees a step and
 * drops it 3 units per second, since Time.deltaTime there is the fixed step.
 */
using UnityEngine;

public class powerupController : MonoBehaviour
{
	private float rotationSpeed = 3.0f;
	private float fallSpeed = -3.0f;

	public enum PowerType { slow, catcher, expand, disrupt, laser, warp, life };
	public PowerType powerType;

	private void Start()
	{
		// rand runs 0 to 99: 70–74 give slow, 75–79 catcher, 95–99 life, and the other 85 values
		// all give laser.
		int rand = Random.Range (0, 100);

		if (rand < 70) {
			powerType = PowerType.laser;
			GetComponent<Renderer> ().material = Resources.Load ("Brickanoid/Materials/Laser") as Material;
		}

		if (rand >= 70 && rand < 75) {
			powerType = PowerType.slow;
			GetComponent<Renderer> ().material = Resources.Load ("Brickanoid/Materials/Speed") as Material;
		}

		if (rand >= 75 && rand < 80) {
			powerType = PowerType.catcher;
			GetComponent<Renderer> ().material = Resources.Load ("Brickanoid/Materials/Catch") as Material;
		}

		if (rand >= 80 && rand < 85) {
			powerType = PowerType.laser;
			GetComponent<Renderer> ().material = Resources.Load ("Brickanoid/Materials/Laser") as Material;
		}

		if (rand >= 85 && rand < 90) {
			powerType = PowerType.laser;
			GetComponent<Renderer> ().material = Resources.Load ("Brickanoid/Materials/Laser") as Material;
		}

		if (rand >= 90 && rand < 95) {
			powerType = PowerType.laser;
			GetComponent<Renderer> ().material = Resources.Load ("Brickanoid/Materials/Laser") as Material;
		}

		if (rand >= 95 && rand < 100) {
			powerType = PowerType.life;
			GetComponent<Renderer> ().material = Resources.Load ("Brickanoid/Materials/Player") as Material;
		}
			
	}

	private void FixedUpdate()
	{
		// Rotation is per fixed step, not per second, so its speed follows the physics rate.
		transform.Rotate(new Vector3(0, rotationSpeed, 0), Space.Self);
		Vector3 tmpPos = transform.position;
		tmpPos.y += fallSpeed * Time.deltaTime;
		transform.position = tmpPos;
	}

	private void OnCollisionEnter(Collision target)
	{
		if (target.gameObject.CompareTag("BallLost"))
		{
			Destroy(gameObject);
		}
	}
}
