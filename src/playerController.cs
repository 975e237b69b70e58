/*
 * Moves the paddle from the horizontal axis, or follows the mouse when enableMove is set, within
 * ±clampValue. Power-up state is static, so the static setters and pickup collisions change it for
 * every paddle, and a timer ends it after powerupDuration. Laser fires two bullets on mouse
 * release; sticky catches the ball, holds it above the paddle and launches it on the next release.
 */
using UnityEngine;

public class playerController : MonoBehaviour
{
	public float speed = 15.0f;
	private float powerupDuration = 10.0f;
	private float clampValue = 16.0f;

	public enum Powerups { none, laser, sticky };
	public static Powerups powerup = Powerups.none;

	public static bool enableMove = false;

	public GameObject leftShootPos;
	public GameObject rightShootPos;
	public GameObject bullet;

	/// <summary>
	/// Static and shared, it restarts at 0 on each setter call; Update adds scaled frame time only
	/// while a power-up is active, so more than 10 s of laser ends it.
	/// </summary>
	private static float elapsedTime = 0.0f;
	public AudioClip pew;

	public static bool ballHitPaddle = false;

	private void Start()
	{
		powerup = Powerups.none;
		ballHitPaddle = false;
	}

	public static void canShoot()
	{
		powerup = Powerups.laser;
		elapsedTime = 0.0f;
	}

	public static void isSticky()
	{
		powerup = Powerups.sticky;
		elapsedTime = 0.0f;
	}

	public static void resetPowerup()
	{
		powerup = Powerups.none;
		elapsedTime = 0.0f;
		ballHitPaddle = false;
	}

	private void Update()
	{
		float moveHorizontal = Input.GetAxis("Horizontal") * speed * Time.deltaTime;
		if (powerup != Powerups.none) {
			elapsedTime += Time.deltaTime;
			if (elapsedTime > powerupDuration) {
				powerup = Powerups.none;
				elapsedTime = 0.0f;
			}
		}

		Vector3 tmpPos = transform.position;
		tmpPos.x += moveHorizontal;

		if (enableMove) {
			// The mouse position replaces, rather than adds to, the axis movement for this frame;
			// the clamp below still applies.
			tmpPos.x = Camera.main.ScreenToWorldPoint (Input.mousePosition).x;
		}

		// Detect powerup
		if (powerup == Powerups.laser && Input.GetMouseButtonUp (0)) {
			// SONIDO!
			if ( PlayerPrefsManager.getPlayerPrefs("SonidoFX")=="true" ){
				GetComponent<AudioSource>().PlayOneShot(pew);
			}
			GameObject leftBullet = (GameObject) Instantiate (bullet, leftShootPos.transform.position, Quaternion.identity);
			GameObject rightBullet = (GameObject) Instantiate (bullet, rightShootPos.transform.position, Quaternion.identity);
			leftBullet.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 20, 0);
			rightBullet.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 20, 0);
		}

		tmpPos.x = Mathf.Clamp (tmpPos.x, -clampValue, clampValue);
		transform.position = tmpPos;

		// ballHitPaddle outlives the sticky timer: a caught ball stays held until the next mouse
		// release even after the power-up has ended.
		if (ballHitPaddle) {
			GameObject ball = GameObject.FindGameObjectWithTag ("Ball");
			ball.GetComponent<ballController> ().stopBall ();

			Vector3 tmpBallPos = ball.transform.position;
			tmpBallPos.x = transform.position.x;
			tmpBallPos.y = transform.position.y + 0.81f;
			ball.transform.position = tmpBallPos;

			if (Input.GetMouseButtonUp (0)) {
				ball.GetComponent<Rigidbody> ().velocity = new Vector3 (0f, 15.0f, 0);
				ballHitPaddle = false;
			}
		}
	}

	private void OnCollisionEnter(Collision target)
	{
		if (target.transform.tag == "Wall") {
			// Touching a wall shrinks the limit to the paddle's current distance from 0, e.g. x =
			// 15.2 gives ±15.2 on both sides; nothing here raises it again.
			clampValue = Mathf.Abs (transform.position.x);
		}

		if (target.transform.tag == "Powerup") {
			if (target.transform.GetComponent<powerupController> ().powerType == powerupController.PowerType.laser) {
				canShoot ();
			}
			if (target.transform.GetComponent<powerupController> ().powerType == powerupController.PowerType.life) {
				ScoreScript.addLife();
			}
			if(target.transform.GetComponent<powerupController>().powerType == powerupController.PowerType.slow){
				GameObject tmpBall = GameObject.FindGameObjectWithTag("Ball");
				tmpBall.GetComponent<ballController>().setBallSpeed();
			}
			if (target.transform.GetComponent<powerupController> ().powerType == powerupController.PowerType.catcher) {
				isSticky();
			}
			Destroy (target.transform.gameObject);
		}

		// Hit a ball while powered up with sticky
		if (target.transform.tag == "Ball" && powerup == Powerups.sticky) {
			ballHitPaddle = true;
		}
	}
}
