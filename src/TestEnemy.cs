/*
 * Exposes an inspector-set enemy health value, 100 by default, through a getter.
 */
using UnityEngine;

public class TestEnemy : MonoBehaviour
{
    [SerializeField] private float enemyHealth = 100f;

    public float GetEnemyHealth()
    {
        return enemyHealth;
    }
}
