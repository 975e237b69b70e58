/*
 * Runs one breakable block. Its type sets its colour, how many hits it takes and how many points
 * it gives. Any collision costs a hit, and a Bullet is also destroyed. At zero hits the block
 * plays its pre-made explosion, adds points, may drop a powerup and destroys itself.
 */
using UnityEngine;

public class blockScript : MonoBehaviour {

    /// <summary>
    /// Order matters: the enum value is both the blockColor index and the score, so Red gives 0
    /// points and White gives 8.
    /// </summary>
    public enum BlockType {Red, Green, Blue, Gray, Pink, Orange, Cyan, Yellow, White};
    public GameObject explosion, powerup;
    private ParticleSystem explosionParticles;

    private int hitCount; //Cantidad de golpesque le quedan a los gris
    public BlockType blockType;
    public Color[] blockColor;
    public AudioClip shatter;
    private bool playSFX;

    [Range(0, 1)]
    public float powerupChance = 0.1f;
	// Use this for initialization
	void Start () {
        setBlockType(blockType);
        //Fx de explosión
        explosionParticles = ((GameObject)Instantiate(explosion, transform.position, Quaternion.identity)).GetComponent<ParticleSystem>();
        explosionParticles.gameObject.SetActive(false);
        playSFX = PlayerPrefsManager.getPlayerPrefs("SonidoFX")=="true";// Reproducir audio
    }

    private void reactToCollision()
    {
        hitCount--;
        if(PlayerPrefsManager.getPlayerPrefs("SonidoFX") == "true") //Reproducir audio
        {
            GetComponent<AudioSource>().PlayOneShot(shatter);
        }

        // Gray blocks reach zero on the third hit and all others on the first.
        if(hitCount==0)
        {
            explosionParticles.gameObject.SetActive(true);
            explosionParticles.Play(); //Explosión parti´culas
            // Uses the enum value as points, for example 3 for Gray.
            ScoreScript.addScore((int)blockType); //Sumar puntos
            // Random.value is in [0,1], so the default 0.1 drops a powerup about one time in ten.
            if (Random.value < powerupChance)
            {
                // The drop is placed at z 1.5 and turned 90 degrees about z.
                Instantiate(powerup, new Vector3(transform.position.x, transform.position.y, 1.5f),
                    Quaternion.Euler(new Vector3(0f,0f,90)));
            }

            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision target)
    {
        if(target.gameObject.CompareTag("Bullet"))//Destruye las balas al chocar
        {
            Destroy(target.gameObject);
        }
        reactToCollision();
    }

    public void setBlockType(BlockType block)
    {
        blockType = block;
        // blockColor needs an entry at the index of every type used, or this throws.
        GetComponent<SpriteRenderer>().color = blockColor[(int)block];
        if (block == BlockType.Gray)
        {
            hitCount = 3;
        }
        else
        {
            hitCount = 1;
        }
    }

}
