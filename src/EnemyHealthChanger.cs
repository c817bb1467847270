/*
 * Overwrites each Enemy asset's maxHealth with the same-index value from healthValues, which must
 * be at least as long.
 */
using UnityEngine;

public class EnemyHealthChanger : MonoBehaviour
{
    [SerializeField] Enemy[] enemies;
    [SerializeField] int[] healthValues;

    private void Awake()
    {
        for(int i = 0; i < enemies.Length; i++)
        {
            enemies[i].maxHealth = healthValues[i];
        }
    }
}
