/*
 * Removes any object tagged Bullet or Powerup that collides with this object, leaving other
 * colliders untouched.
 */
using UnityEngine;

public class DestroyOnTouch : MonoBehaviour
{
  
    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Bullet") || other.gameObject.CompareTag("Powerup"))
        {
            Destroy(other.gameObject);
        }
    }
}
