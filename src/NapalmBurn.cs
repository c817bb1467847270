/*
 * Deals fire damage around a burning spot. During its 2-second life it spawns a half-size
 * explosion effect every 0.2 seconds, takes 2 health from each nearby enemy, and then destroys
 * itself. An object with Origin set never ticks and is never destroyed. The list of enemies is
 * taken once, in Start.
 */
using UnityEngine;

public class NapalmBurn : MonoBehaviour
{
    public bool Origin;
    private float lifeTime;
    private GameObject[] enemies;

    public GameObject fireballExplosionParticleSystem;
    // Start is called before the first frame update
    void Start()
    {
        lifeTime = 2;
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
    }

    // Update is called once per frame
    void Update()
    {
        if(lifeTime <= 0 && !Origin)
        {
            Destroy(gameObject);
        }
        // True when this frame's step crosses a multiple of 0.2. For example, going from 1.01 to
        // 0.99 makes the remainder jump from 0.01 to 0.19.
        if (lifeTime % 0.2f < (lifeTime - Time.deltaTime) % 0.2f && !Origin)
        {
            GameObject tempParticle = Instantiate(fireballExplosionParticleSystem, transform.position, transform.rotation);
            tempParticle.transform.localScale /= 2;
            tempParticle.GetComponent<ParticleDestroy>().DestroyAfterTime();

            for (int i = 0; i < enemies.Length; i++)
            {
                // The reach is half of 10 plus 0.5 per fireball level; level 4 gives 6 units.
                if (Vector3.Distance(enemies[i].transform.position, transform.position) <= (10 + 0.5 * PlayerStats.fireballLevel) / 2 && enemies[i].GetComponent<EnemyController>() != null)
                {
                    enemies[i].GetComponent<EnemyController>().health -= 2;
                }
            }
        }
        lifeTime -= Time.deltaTime;
    }
}
