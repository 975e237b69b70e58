using UnityEngine;

public class explosionParticle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 scale = transform.localScale;
        // Shrinking 5% per frame reaches under 0.02 after about 76 frames from a scale of 1.
        scale *= 0.95f; //Se va reduciendo el tamaño de la particula en cada frame
        transform.localScale = scale;
        if(transform.localScale.x < 0.02f)
        {
            Destroy(gameObject); //Se destruye cuando el tamaño es cercano a 0
        }
	}
}
