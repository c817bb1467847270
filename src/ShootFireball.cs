/*
 * The player's fireball. On its first collision it damages every Enemy-tagged object near the
 * contact point, with extra effects unlocked by fireball level, then spawns an explosion effect
 * and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class ShootFireball : MonoBehaviour
{
    public GameObject OriginNapalm;
    public GameObject player;
    GameObject [] enemies;
    public int pyroBuff;
    public Vector3 fireballScale = new Vector3(0.5f, 0.5f, 0.5f);
    public AnimationCurve fireballSpawnAnim;
    public GameObject fireballExplosionParticleSystem;

    void Start()
    {
        player = GameObject.Find("Player");
        transform.DOScale(fireballScale, 0.2f).SetEase(fireballSpawnAnim);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact point is used as the blast centre.
        ContactPoint contact = collision.contacts[0];
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i =0; i< enemies.Length;i++){
            // The blast radius grows by half a unit per level, so level 4 reaches 4.5 units.
            if(Vector3.Distance(enemies[i].transform.position, contact.point) <= 2.5 + (0.5*PlayerStats.fireballLevel)){
                if(enemies[i].GetComponent<EnemyController>() != null){
                    // Level 3 with no buff deals 25 + 6 = 31 damage, as the shop shows.
                    enemies[i].GetComponent<EnemyController>().TakeDamage(25+(PlayerStats.fireballLevel*2) + pyroBuff);
                    if(PlayerStats.fireballLevel >= 5 && !PlayerStats.isNapalm){
                        enemies[i].GetComponent<EnemyController>().burnTime = 2f;
                    }
                    if(PlayerStats.fireballLevel >= 10 && PlayerStats.isPyromaniac){
                        // This raises the player's AttackSpellController buff once per enemy hit,
                        // not this fireball's own pyroBuff.
                        player.GetComponent<AttackSpellController>().pyroBuff += 5;
                    }
                    if(PlayerStats.fireballLevel >= 10 && !PlayerStats.isPyromaniac){
                        for(int j = 0; j< enemies.Length;j++){
                            // From level 10 without Pyromaniac, each hit enemy splashes half
                            // damage to others within (10 + 0.5·level)/2, which is 7.5 units at
                            // level 10. An enemy near both can take direct and splash damage from
                            // one explosion.
                            if(Vector3.Distance(enemies[j].transform.position,enemies[i].transform.position) <= (10 + (0.5*PlayerStats.fireballLevel))/2 && i!=j){
                                if(enemies[j].GetComponent<EnemyController>() != null)
                                    enemies[j].GetComponent<EnemyController>().TakeDamage((25+(PlayerStats.fireballLevel*2) + pyroBuff)/2);
                            }
                        }
                    }
                }else{
                    Debug.LogWarning("fireball collided with enemy obj that does NOT have EnemyControllerSCript");
                }
            }
        }
        // With napalm, the level-5 burn is replaced by a napalm object spawned at the fireball's
        // position.
        if(PlayerStats.fireballLevel >= 5 && PlayerStats.isNapalm){
            GameObject napalm = Instantiate(OriginNapalm, transform.position, Quaternion.identity);
            napalm.GetComponent<NapalmBurn>().Origin = false;
        }
        Instantiate(fireballExplosionParticleSystem, transform.position, transform.rotation).GetComponent<ParticleDestroy>().DestroyAfterTime();
        Destroy(gameObject);
    }
}
