using UnityEngine;

using DG.Tweening;

/*
 * Drain orb shot from the player. When it hits an enemy it drains a part of the enemy's health
 * into the player; on any collision the orb shrinks and is destroyed.
 */
public class DrainOrb : MonoBehaviour
{
    [SerializeField]
    public PlayerManager playerHealth;                                      // template reference to the playerhealth

    [Header("Orb Animation")]
    [SerializeField]
    private AnimationCurve orbSpawnAnimCurve;
    [SerializeField]
    private float orbSpawnAnimTime = 0.5f;
    [SerializeField]
    private Vector3 normalOrbScale = new Vector3(1, 1, 1);
    [SerializeField]
    private AnimationCurve orbDestroyAnimCurve;
    [SerializeField]
    private float orbDestroyTime = 0.25f;

    private bool collided;

    private void Start()
    {
        scaleOrbUp();
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact drains and starts the shrink.
        if (collided) { return; }
        collided = true;

        if (collision.gameObject.CompareTag("Enemy"))
        {
            Debug.Log("Collided with ENEMY");
            EnemyController enemy = collision.gameObject.GetComponent<EnemyController>();
            float drainAmount = 0f;
            if (enemy != null)
            {
                // Drains a tenth of the enemy's current health, e.g. 80 health gives 8 damage and
                // 8 healing.
                drainAmount = enemy.health / 10f;
                enemy.TakeDamage(drainAmount);
            }
            else
            {
                Debug.LogWarning("Object tagged with enemy does not have EnemyController script");
            }
            // Also runs when the EnemyController is missing, healing by zero.
            playerHealth.AddHealth(drainAmount);
        }

        // The first collision, enemy or not, shrinks the orb to zero over orbDestroyTime and then
        // destroys it.
        transform.DOScale(new Vector3(0, 0, 0), orbDestroyTime)
            .SetEase(orbDestroyAnimCurve)
            .OnComplete(() =>
            {
                DestroyOrb(collision);
            });
    }

    private void DestroyOrb(Collision col)
    {
        Debug.Log("DRAIN orb collided with " + col.gameObject.name);

        Destroy(gameObject);
    }

    private void scaleOrbUp()
    {
        transform.DOScale(normalOrbScale, orbSpawnAnimTime)
            .SetEase(orbSpawnAnimCurve);
    }
}
