/*
 * Removes the projectile as soon as its collider touches anything.
 */
using UnityEngine;

public class EnemyProjectile : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        Destroy(this.gameObject);
    }
}
