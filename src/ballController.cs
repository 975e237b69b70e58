/*
 * Bounces the ball at a constant, slowly rising speed. It plays a sound on wall or paddle hits,
 * steers by paddle offset, and reports a lost ball by costing a life and sending the ballLost
 * message. Sound is on only when the SonidoFX preference was "true" at Start.
 */
using UnityEngine;

public class ballController : MonoBehaviour {
    public float ballSpeed = 20;
    public AudioClip wallSound, brickSound, paddleSound;

    private bool playAudio;
    private AudioSource audio;

    private Rigidbody body;

    // Use this for initialization
    void Start () {
        // Cached once at Start, so changing the preference later does not affect this ball.
        playAudio = PlayerPrefsManager.getPlayerPrefs("SonidoFX") == "true"; 
        audio = GetComponent<AudioSource>();
        body= GetComponent<Rigidbody>();

	}
	
	// Update is called once per frame
	void Update () {
		
	}

      void OnCollisionEnter(Collision target)
    {
        Vector3 velocity = body.velocity;
        if(target.transform.tag == "Wall" )
        {
            if (playAudio)
                audio.PlayOneShot(wallSound);
        }
        if (target.transform.tag == "Player")
        {
            if (playAudio)
                audio.PlayOneShot(paddleSound);
            // Hitting right of the paddle centre pushes the ball right. An offset of 0.5 adds 4 to
            // velocity.x before normalising.
            float x = (transform.position.x - target.transform.position.x) * 8;
            velocity.x += x;
        }
        // SendMessageUpwards calls ballLost on this object and its ancestors.
        if (target.transform.tag == "BallLost")
        {
            ScoreScript.Lives-=1;
            SendMessageUpwards("ballLost");
        }
        // Normalising then scaling keeps only the direction, so the speed is always ballSpeed
        // after any collision.
        velocity.Normalize();
        velocity *= ballSpeed;
        body.velocity = velocity;
        // Each collision raises the speed by 0.1%, so 20 becomes 20.02.
        ballSpeed *= 1.001f;
    }

    public void setBallSpeed()
    {
        // Resets to 12 but keeps the current direction.
        ballSpeed = 12;
        Vector3 velocity = body.velocity;
        velocity.Normalize();
        velocity *= ballSpeed;
        body.velocity = velocity;
    }

    public void stopBall()
    {
        body.velocity = new Vector3(0, 0);
    }
}
