/*
 * Breaks an object into a grid of shrinking pieces that carry its material. Then it gives a small
 * push to nearby rigidbodies and removes itself.
 */
using UnityEngine;

public class explosion : MonoBehaviour {
    public GameObject explosionParticle; //Partícula de la explosió

    //Partículas
    // Use this for initialization
    void Start () {
        // The loops cover z -1..0, y -2..2 and x -5..4, 0.2 apart, giving 100 cells. Skipping the
        // origin leaves 99 pieces.
        for(int z = -1; z <1 ; z++)
        {
            for (int y = -2; y < 3; y++)
            {
                for (int x = -5; x < 5; x++)
                {
                    if (!(x == 0 && y ==0 && z == 0))
                    {
                        GameObject piece = (GameObject)Instantiate(explosionParticle,
                            new Vector3(transform.position.x + x * .2f, transform.position.y + y * .2f, transform.position.z + z * .2f),
                            Quaternion.identity);
                        // Each piece copies this object's material so it looks like the original.
                        piece.GetComponent<Renderer>().material = GetComponent<Renderer>().material;
                        piece.transform.Rotate(new Vector3(Random.value * 360, Random.value * 360, Random.value * 360));
                    }
                }
            }
        }

        Vector3 explosionPos = transform.position; //Explosion para los cercanos
        Collider[] colliders = Physics.OverlapSphere(explosionPos, 0.2f);
        foreach (Collider hit in colliders)
        {
            // Skips entries that Unity's bool conversion reports as null or destroyed.
            if (!hit)
                continue;

            if(hit.GetComponent<Rigidbody>())
            {
                // Force 1 with radius 0.2, the overlap radius, and upward modifier 10.
                hit.GetComponent<Rigidbody>().AddExplosionForce(1, explosionPos, .2f, 10);
            }

        }
    }
	
	// Update is called once per frame
	void Update () {
        // Requested every frame with a one-second delay. The pieces are separate objects and are
        // not removed with it.
        Destroy(gameObject, 1);
	}
}
