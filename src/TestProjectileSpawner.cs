/*
 * Fires a projectile on a fixed timer for testing. The prefab spawns at bulletSpawn's position and
 * rotation, and its Rigidbody gets one impulse of the inspector's force vector.
 */
using UnityEngine;

public class TestProjectileSpawner : MonoBehaviour
{
    [SerializeField] private GameObject projectile;
    [SerializeField] private Vector3 force;
    [SerializeField] private GameObject bulletSpawn;
    [SerializeField] private float projectileCooldown = 3f;
    /// <summary>
    /// Keeps the starting cooldown so the field can count down and be reset after each shot.
    /// </summary>
    private float interval;

    void Start()
    {
        interval = projectileCooldown;
    }

    // Update is called once per frame
    void Update()
    {
        projectileCooldown -= Time.deltaTime;
        // Fires on the first frame the timer goes below zero; the overshoot is dropped, so shots
        // come slightly more than one interval apart.
        if (projectileCooldown < 0f)
        {
            SpawnProjectile();
            // Every shot waits the cooldown set in the inspector again.
            projectileCooldown = interval;
        }
    }

    void SpawnProjectile()
    {
        // The projectile prefab must have a Rigidbody, or GetComponent returns null and this line
        // throws.
        Instantiate(projectile, bulletSpawn.transform.position, bulletSpawn.transform.rotation).GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
    }
}
