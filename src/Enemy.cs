/*
 * Holds one enemy type's attack and stat data as a shared asset and performs its attack. Melee
 * types raycast from the weapon point for a Player hit, and ranged types spawn the projectile at
 * the weapon point's position and rotation.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Enemy", menuName = "Enemy")]
public class Enemy : ScriptableObject
{
    //Attack
    [Header("Enemy Attack:")]
    public bool isMelee;
    [ConditionalHide("isMelee", true, true)] 
    public GameObject projectile;

    [ConditionalHide("isMelee", true)] 
    public float attackDamage;
    public float attackRange;
    public float attackDelay;

    //Stats
    [Header("Enemy Stats:")]
    public int maxHealth;
    public int movementSpeed;
    public int detectionRange;
    [Tooltip("The enemy's worth is the amount of souls they will drop on death")]
    public int worth;

    public void DoEnemyAttack(Transform weaponPos){
        if(isMelee)
            MeleeAttack(weaponPos);
        else
            UseSpell(weaponPos.position, weaponPos.rotation);
    }

    public void UseSpell(Vector3 _pos, Quaternion _rot)
    {
        Instantiate(projectile, _pos, _rot);
    }

    public void MeleeAttack(Transform weaponPos){
        RaycastHit hit;
        // Only the first collider along the ray within attackRange counts, so a wall in front
        // blocks the hit.
        if (Physics.Raycast(new Ray(weaponPos.position, weaponPos.forward), out hit, attackRange ))
        {
            if (hit.transform.CompareTag("Player"))
            {
                hit.transform.GetComponent<PlayerManager>().TakeDamage(attackDamage);
            }
        }
    }
}
