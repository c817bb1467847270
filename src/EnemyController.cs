/*
 * Drives one enemy from its Enemy asset. A trigger sphere sized to the detection range, plus a
 * line-of-sight raycast, decides whether the player is seen. FixedUpdate then ticks ailment
 * timers, turns and pushes the enemy toward the player, and queues delayed attacks. On the lethal
 * hit it drops a money bag and fires the death animation, and once DeathAnim sets isDead, the next
 * FixedUpdate destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour
{
    [SerializeField] Enemy enemy;
    [SerializeField] Animator animator;
    [SerializeField] GameObject weaponPos;

    //State
    public float health;

    [Header("Enemy UI")]
    [SerializeField] GameObject healthBarCanvas;
    [SerializeField] Image healthBar;
    private const float DAMPING = 7f;
    private const float MOVEMENT_FORCE_MULTIPLIER = 25f;
    
    private bool readyToAttack = true;
    private bool isDead;
    private bool isPlayerSeen;
    [Header("Money Bags")]
    [SerializeField] List<GameObject> moneyBags;

    Transform player;
    Coroutine attackCoroutine;
    Rigidbody rb;

    //ailments
    [HideInInspector] public float burnTime;
    /// <summary>
    /// Timers are in seconds and counted down in FixedUpdate; staticCharge is only reset here.
    /// </summary>
    [HideInInspector] public int staticCharge;
    [HideInInspector] public float stunTime;
    [HideInInspector] public float slowTime;
    [HideInInspector] public float corruptTime;

    void OnValidate()
    {
        // Runs in the editor, keeping the trigger sphere that feeds OnTriggerStay the same size as
        // the detection range.
        GetComponent<SphereCollider>().radius = enemy.detectionRange;
    }
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        if (animator == null)
        {
            animator = gameObject.GetComponent<Animator>();
        }
        health = enemy.maxHealth;
        healthBarCanvas.SetActive(false);
        isPlayerSeen = false;
        player = null;
        burnTime = 0;
        staticCharge = 0;
    }

    private void OnMouseOver() {
        if (healthBarCanvas != null)
        {
            healthBarCanvas.SetActive(true);
        }
    }

    private void OnMouseExit() {
        if (healthBarCanvas != null)
        {
            healthBarCanvas.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if(animator.GetBool("isDead")){
            Destroy(gameObject);
        }

        //ailments
        if(corruptTime > 0){
            corruptTime -= Time.deltaTime;
        }
        if(slowTime > 0){
            slowTime -= Time.deltaTime;
        }
        if(burnTime > 0){
            // Detects crossing a multiple of 0.2 s. With burnTime 2.01 and a 0.02 s step, 0.01 <
            // 0.19, so 2 health are lost; the fireball's 2 s burn costs about 20 health.
            if(burnTime%0.2f < (burnTime-Time.deltaTime)%0.2f){
                health -= 2;
            }
            burnTime -= Time.deltaTime;
        }
        // Burn and napalm lower health directly, so a death they cause is handled here.
        if (health <= 0 && !isDead) { TakeDamage(0); }

        // Float division of remaining health by the maximum, so 30 / 50 fills 0.6 of the bar.
        healthBar.fillAmount = health / enemy.maxHealth;

        if (isDead) { return; }

        if (isPlayerSeen && stunTime <= 0)
        {
            TrackPlayer();
            // Only one delayed attack is pending at a time. readyToAttack returns to true when it
            // fires, so attacks repeat every attackDelay seconds while the player stays seen.
            if (readyToAttack)
            {
                if (attackCoroutine != null) { StopCoroutine(attackCoroutine); }
                attackCoroutine = StartCoroutine(DelayedAttack(enemy.attackDelay));
                readyToAttack = false;
            }
        }else
        {
            // stunTime only counts down in this branch, which a stunned enemy always takes because
            // of the condition above.
            if(stunTime > 0){
                stunTime -= Time.deltaTime;
            }
            Idle();
        }
    } 

    void Idle()
    {
        if(animator != null){
            animator.SetBool("isRunning", false);
        }
    }

    void TrackPlayer()
    {
        Vector3 targetDirection = player.position - transform.position;

        targetDirection.y = 0;
        Quaternion rot = Quaternion.LookRotation(targetDirection);

        transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * DAMPING);
        
        if (Vector3.Distance(transform.position, player.transform.position) >= enemy.attackRange)
        {
            if(animator != null){
                animator.SetBool("isRunning", true);
            }

            // Pushes only while below the speed cap, which is halved when slowed: movementSpeed 5
            // gives a cap of 5, or 5/2 = 2 by integer division.
            if((slowTime <= 0 && rb.velocity.magnitude < enemy.movementSpeed) || (slowTime > 0 && rb.velocity.magnitude < enemy.movementSpeed/2))
                rb.AddForce(transform.forward*MOVEMENT_FORCE_MULTIPLIER);
        }
        else
        {
            if(animator != null){
                animator.SetBool("isRunning", false);
            }
        }
    }

    IEnumerator DelayedAttack(float timeBetween)
    {
        yield return new WaitForSeconds(timeBetween);
        animator.SetTrigger("attack");
        enemy.DoEnemyAttack(weaponPos.transform);
        readyToAttack = true;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // * the ray will start from the enemy, pointing directly at the player
            // * cast it and see if its a Player or a wall, ect.
            Vector3 eyePos = new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z);
            Vector3 targetPos = new Vector3(other.transform.position.x, other.transform.position.y + 1.5f, other.transform.position.z);
            Vector3 rayDir = (targetPos - eyePos).normalized;
            Ray enemyRay = new Ray(eyePos, rayDir);
            int layerMask = 0;
            layerMask = ~layerMask;
            // All layers are tested, so any collider between the two eye points blocks sight. A
            // ray that hits nothing leaves isPlayerSeen unchanged.
            if (Physics.Raycast(enemyRay, out RaycastHit raycastHit, enemy.detectionRange, layerMask))
            {
                if (raycastHit.transform.CompareTag("Player"))
                {
                    isPlayerSeen = true;
                    player = other.transform;
                }
                else
                {
                    isPlayerSeen = false;
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (attackCoroutine != null)
            {
                StopCoroutine(attackCoroutine);
                // Cancelling the pending attack must also reset readyToAttack, or no attack would
                // be queued again.
                readyToAttack = true;
            }
            isPlayerSeen = false;
            player = null;
        }
    }

    /// <summary>
    /// Corruption adds 10 percent, so 20 damage becomes 22.
    /// </summary>
    public void TakeDamage(float amount){
        if(corruptTime>0){
            health -= amount*1.10f;
        }else{
            health -= amount;
        }
        
        if(health <= 0)
        {
            // isDead is still false only on the first lethal hit, so a single money bag drops per
            // enemy.
            if(!isDead){
                SpawnMoneyBag();
            }
            // A pending attack dies with the enemy.
            if (attackCoroutine != null) { StopCoroutine(attackCoroutine); }
            animator.SetTrigger("death");
            isDead = true;
        }
    }

    private void SpawnMoneyBag(){
        // The integer overload excludes the upper bound, so any listed bag can be picked; the list
        // needs at least one entry.
        int i = UnityEngine.Random.Range(0, moneyBags.Count);
        Instantiate(moneyBags[i], new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation);
    }
}
