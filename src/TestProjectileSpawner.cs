using UnityEngine;

/// <summary>
/// Fires one projectile with the given impulse whenever the countdown passes below zero.
/// </summary>
public class TestProjectileSpawner : MonoBehaviour
{
    [SerializeField] private GameObject projectile;
    [SerializeField] private Vector3 force;
    [SerializeField] private GameObject bulletSpawn;
    [SerializeField] private float projectileCooldown = 3f;
    // Update is called once per frame
    void Update()
    {
        projectileCooldown -= Time.deltaTime;
        if (projectileCooldown < 0f)
        {
            SpawnProjectile();
            // Resets to a fixed 3, so after the first shot the inspector value no longer sets the
            // interval.
            projectileCooldown =3f;
        }
    }

    void SpawnProjectile()
    {
        GameObject newProj = Instantiate(projectile, bulletSpawn.transform.position, bulletSpawn.transform.rotation);
        // The prefab must carry a Rigidbody.
        newProj.GetComponent<Rigidbody>().AddForce(force, ForceMode.Impulse);
    }
}
