/*
 * Turns the player's attack input into one of three spells: a fireball projectile, a lightning
 * bolt resolved by raycasts from the camera, or a frost lance that sweeps a band of rays in front
 * of the player. Each frame, Update first counts down the shared cooldown and the blizzard buff
 * timer. Then, when the game isn't paused and the left mouse button is held with no cooldown left,
 * it casts the selected spell, takes that spell's cooldown from SpellStatsCalculator and starts
 * the matching UI cooldown animation. Spell levels are copied from PlayerStats once in Start, and
 * the PlayerStats upgrade flags choose which branch and which extra effects run. E and Q cycle the
 * selection, and each change is passed on to the UI manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackSpellController : MonoBehaviour
{



    /// <summary>
    /// Index of the spell cast on click: 0 fireball, 1 thunderbolt, 2 frost lance. The E and Q
    /// handlers keep it within 0..2.
    /// </summary>
    private int selectedSpell;
    /// <summary>
    /// Seconds left before any spell can be cast again. All three spells share this one cooldown,
    /// so casting one blocks the others too.
    /// </summary>
    private float cooldown;

    /// <summary>
    /// Prefab spawned for each fireball. It needs a Rigidbody and a ShootFireball component,
    /// because both are fetched right after spawning.
    /// </summary>
    public GameObject originFireball;

    /// <summary>
    /// Copies of the PlayerStats levels, taken in Start. Because they are ints copied once, later
    /// changes to PlayerStats levels are not picked up by this component.
    /// </summary>
    public int fireballLevel;
    public int thunderboltLevel;
    public int frostLanceLevel;




    /// <summary>
    /// Bolts and fireballs are aimed from this object's position and forward direction. The frost
    /// lance uses the player's own transform instead.
    /// </summary>
    [SerializeField]
    private GameObject cam;

    /// <summary>
    /// Kept inactive between casts. A cast enables it, and ActivateBolt hides it again 0.3 seconds
    /// later; the end point of its child LineRenderer is set on each cast.
    /// </summary>
    [SerializeField]
    private GameObject lightningBolt;
    /// <summary>
    /// Prefab spawned at the player on each frost lance cast, before the damage raycasts run.
    /// </summary>
    [SerializeField]
    private GameObject frostLance;








    [SerializeField]
    private SpellUICooldownManager spellUICooldownMan;

    private SpellStatsCalculator spellStatsCalc;

    /// <summary>
    /// Copied onto every fireball when it spawns, so a change affects only fireballs cast
    /// afterwards.
    /// </summary>
    public int pyroBuff;
    /// <summary>
    /// Counts Sky Splitter hits on enemies. Once it reaches 20, the next enemy hit deals 9999
    /// damage and resets it to 0.
    /// </summary>
    public int skySplitterCharge;

    /// <summary>
    /// Grows by 5 for each enemy a frost lance ray touches while Blizzard Ballet is active. It is
    /// zeroed by any fireball or thunderbolt cast, and when blizzardTime runs out.
    /// </summary>
    public int blizzardBuff;
    /// <summary>
    /// Seconds left on the blizzard buff. Each lance hit that raises the buff resets this to 2.
    /// </summary>
    public float blizzardTime;


    public UIManager uiMan;
    void Start()
    {
        selectedSpell = 0;
        cooldown = 0;


        fireballLevel = PlayerStats.fireballLevel;
        frostLanceLevel = PlayerStats.frostLanceLevel;
        thunderboltLevel = PlayerStats.thunderboltLevel;


        spellStatsCalc = new SpellStatsCalculator();

        pyroBuff = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Timers tick before input is read, so a cooldown that reaches zero this frame already
        // allows a cast in the same frame.
        if (cooldown > 0)
        {
            cooldown -= Time.deltaTime;
        }
        //since blizzard buff is temporary (at least for now) we need to decrease the timer
        if(blizzardTime > 0)
        {
            blizzardTime -= Time.deltaTime;
        }
        // This check runs every frame, so the buff is cleared on the first frame the timer is at
        // or below zero.
        if(blizzardTime <= 0)
        {
            blizzardBuff = 0;
        }
        if (!PauseMenu.GameIsPaused)
        {
            // GetMouseButton stays true while the button is held, so holding it casts again each
            // time the cooldown ends.
            if (Input.GetMouseButton(0) && cooldown <= 0)
            {
                /*
                 type 0: cast fire ball
                 type 1: cast thunderball
                 type 2: cast frostlance
                 */
                if (selectedSpell == 0)
                {



                    // reset the blizzard buff
                    blizzardBuff = 0;


                    //instantiate a fireball and set the velocity according to the type and direction the player is facing

                    Rigidbody fireball = Instantiate(originFireball, cam.transform.position + cam.transform.forward / 12, cam.transform.rotation).GetComponent<Rigidbody>();       
                    // The fireball was spawned with the camera's rotation, so its forward is the
                    // camera's forward and it flies that way at speed 20.
                    fireball.velocity = fireball.transform.forward * 20;
                    fireball.gameObject.GetComponent<ShootFireball>().pyroBuff = pyroBuff;



                    // use SpellStatCalculator go get the cooldown of the specific spell based on the player's upgrade

                    cooldown = spellStatsCalc.GetFireballCooldown(fireballLevel);



                    // update the UI cooldown as well

                    spellUICooldownMan.StartFireballCooldownAnimation();


                }
                else if ( selectedSpell == 1 && !PlayerStats.isSkySplitter && thunderboltLevel >= 20)
                {

                    /*
                    if the stormpiercer upgrade is activated, find all the things within the lightning's range and deal damage to them
                    */

                    // reset the blizzard buff
                    blizzardBuff = 0;

                    // Stormpiercer path: collects every collider along a 20-unit ray from the
                    // camera, so one bolt can pass through several enemies.
                    RaycastHit[] hits = Physics.RaycastAll(cam.transform.position, cam.transform.forward, 20);
                    // RaycastAll returns hits in no set order; nearest first, so the first wall stops the bolt.
                    System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
                    // Beam length used when nothing stops the bolt; it matches the ray's range.
                    float offset = 20;
                    for (int i = 0; i < hits.Length; i++)
                    {
                        // Only hits whose Rigidbody is tagged Enemy take damage. Hits on a
                        // non-enemy Rigidbody are passed over without stopping the bolt.
                        if (hits[i].rigidbody != null && hits[i].rigidbody.gameObject.tag == "Enemy")
                        {
                            hits[i].rigidbody.gameObject.GetComponent<EnemyController>().TakeDamage(15);
                            // Killer Shock bonus: the health check runs after the base 15 has been
                            // applied, so it sees the enemy's health after that first hit.
                            if (hits[i].rigidbody.gameObject.GetComponent<EnemyController>().health >= 25 && PlayerStats.isKillerShock && thunderboltLevel >= 5)
                            {
                                hits[i].rigidbody.gameObject.GetComponent<EnemyController>().TakeDamage(25);
                            }
                            // Without Killer Shock, from level 5 each bolt hit adds static charge.
                            // On this piercing path the fifth charge resets it and sets stunTime
                            // to 1 on every Enemy-tagged object within 5 units of the hit point.
                            if (!PlayerStats.isKillerShock && thunderboltLevel >= 5)
                            {
                                hits[i].rigidbody.gameObject.GetComponent<EnemyController>().staticCharge++;
                                if (hits[i].rigidbody.gameObject.GetComponent<EnemyController>().staticCharge >= 5)
                                {
                                    hits[i].rigidbody.gameObject.GetComponent<EnemyController>().staticCharge = 0;
                                    GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                                    for (int e = 0; e < enemies.Length; e++)
                                    {
                                        if (Vector3.Distance(enemies[e].transform.position, hits[i].point) <= 5)
                                        {
                                            enemies[e].GetComponent<EnemyController>().stunTime = 1;
                                        }
                                    }
                                }
                            }
                        }
                        else if (hits[i].rigidbody == null)
                        {
                            offset = Vector3.Distance(transform.position, hits[i].transform.position);
                            break;
                        }
                    }
                    lightningBolt.SetActive(true);
                    // Only the end point of the line changes; its z takes the beam length.
                    lightningBolt.GetComponentInChildren<LineRenderer>().SetPosition(1, new Vector3(-0.8f, 0.4f, offset));
                    StartCoroutine(ActivateBolt());
                    
                    cooldown = spellStatsCalc.GetThunderboltCooldown(thunderboltLevel);
                    spellUICooldownMan.StartThunderboltCooldownAnimation();
                }
                else if (selectedSpell == 1)
                {


                    // reset the blizzard buff
                    blizzardBuff = 0;




                    // Single-target path, taken when Sky Splitter is on or the thunderbolt level
                    // is below 20. It uses one ray with no range limit, so only the first collider
                    // is hit.
                    RaycastHit hit;
                    // The cooldown below is applied even when this ray hits nothing.
                    if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit))
                    {
                        lightningBolt.SetActive(true);
                        // Beam length is measured from this object to the hit object's transform
                        // position, not to the hit point.
                        float offset = Vector3.Distance(transform.position, hit.transform.position);
                        // The start point is saved so it can be written back after the hit has
                        // been handled.
                        Vector3 beamStart = lightningBolt.GetComponentInChildren<LineRenderer>().GetPosition(0);

                        if (hit.rigidbody != null && hit.rigidbody.gameObject.tag == "Enemy")
                        {
                            hit.rigidbody.gameObject.GetComponent<EnemyController>().TakeDamage(15);
                            if (hit.rigidbody.gameObject.GetComponent<EnemyController>().health >= 25 && PlayerStats.isKillerShock && thunderboltLevel >= 5)
                            {
                                hit.rigidbody.gameObject.GetComponent<EnemyController>().TakeDamage(25);
                            }
                            if (!PlayerStats.isKillerShock && thunderboltLevel >= 5)
                            {
                                hit.rigidbody.gameObject.GetComponent<EnemyController>().staticCharge++;
                                // On this path the stun triggers at 3 charges instead of 5.
                                if (hit.rigidbody.gameObject.GetComponent<EnemyController>().staticCharge >= 3)
                                {
                                    hit.rigidbody.gameObject.GetComponent<EnemyController>().staticCharge = 0;
                                    GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                                    for (int e = 0; e < enemies.Length; e++)
                                    {
                                        if (Vector3.Distance(enemies[e].transform.position, hit.point) <= 5)
                                        {
                                            enemies[e].GetComponent<EnemyController>().stunTime = 1;
                                        }
                                    }
                                }
                            }

                            // Sky Splitter: the first 20 enemy hits only build the charge. The
                            // 21st hit, with the charge at 20, deals 9999 damage and resets the
                            // charge to 0.
                            if (PlayerStats.isSkySplitter && thunderboltLevel >= 10)
                            {
                                if (skySplitterCharge < 20)
                                {
                                    skySplitterCharge++;
                                }
                                else if (skySplitterCharge >= 20)
                                {
                                    hit.rigidbody.gameObject.GetComponent<EnemyController>().TakeDamage(9999);
                                    skySplitterCharge = 0;
                                    lightningBolt.GetComponentInChildren<LineRenderer>().SetPosition(0, lightningBolt.GetComponentInChildren<LineRenderer>().GetPosition(0) + hit.transform.up * 20);
                                }
                            }
                        }
                        // Writes back the saved start point, so the beam starts from the same
                        // place on every cast.
                        lightningBolt.GetComponentInChildren<LineRenderer>().SetPosition(0,beamStart);
                        lightningBolt.GetComponentInChildren<LineRenderer>().SetPosition(1, new Vector3(-0.8f, 0.4f, offset));
                        StartCoroutine(ActivateBolt());
                    }

                    // use SpellStatCalculator go get the cooldown of the specific spell based on the player's upgrade

                    cooldown = spellStatsCalc.GetThunderboltCooldown(thunderboltLevel);



                    // update the UI cooldown as well

                    spellUICooldownMan.StartThunderboltCooldownAnimation();
                }

                else if (selectedSpell == 2)
                {
                    // Snapshot of the enemies at cast time. alreadyHit runs parallel to it and marks
                    // who has already taken lance damage during this cast.
                    GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                    bool[] alreadyHit = new bool[enemies.Length];
                    for (int i = 0; i < alreadyHit.Length; i++)
                    {
                        alreadyHit[i] = false;
                    }


                    Instantiate(frostLance, transform.position, transform.rotation);
                    // Seven rays, at forward offsets 0, 0.6, 1.2, 1.8, 2.4, 3.0 and 3.6. The next
                    // step, 4.2, is past the limit of 4.
                    for (float i = 0; i <= 4; i+=0.6f)
                    {
                        
                        // Each ray starts 2 units to the player's left and 1.2 units up, then runs
                        // 4 units to the right. Together the rays cover a strip 4 units wide from
                        // the player out to 3.6 ahead.
                        RaycastHit[] hits = Physics.RaycastAll(transform.position + transform.forward * i + transform.up * 1.2f + transform.right * -2, transform.right, 4);
                        if (hits != null)
                        
                        {
                            for (int j = 0; j < hits.Length; j++)
                            {
                                if (hits[j].rigidbody != null && hits[j].rigidbody.gameObject.tag == "Enemy")
                                {

                                    //increase the blizzard buff and reset the timer to the standard length
                                    if(PlayerStats.isBlizzardBallet && frostLanceLevel >= 10)
                                    {
                                        // This runs for every ray that touches an enemy, so one
                                        // enemy crossed by several rays adds 5 each time. Only the
                                        // damage is limited to once per enemy.
                                        blizzardBuff += 5;
                                        blizzardTime = 2;
                                    }

                                    // Looks the enemy up in the snapshot. A marked entry means an
                                    // earlier ray of this cast already damaged it; otherwise the
                                    // entry is marked now and the enemy is damaged below.
                                    bool hitThisCast = false;
                                    for (int k = 0; k < enemies.Length; k++)
                                    {
                                        if (enemies[k] == hits[j].rigidbody.gameObject && alreadyHit[k] == true)
                                        {
                                            hitThisCast = true;
                                        }
                                        else if (enemies[k] == hits[j].rigidbody.gameObject && alreadyHit[k] == false)
                                        {
                                            alreadyHit[k] = true;
                                        }
                                    }
                                    if (hitThisCast == false)
                                    {
                                        if (!PlayerStats.isSnowflakeSpears && frostLanceLevel >= 5)
                                        {
                                            // Without Snowflake Spears, level 5 and up also slows
                                            // the target by setting slowTime to 2.
                                            hits[j].rigidbody.gameObject.GetComponent<EnemyController>().slowTime = 2;
                                        }
                                        // Damage grows by 1.5 per level, rounded down. For
                                        // example, level 7 gives 20 + floor(10.5) = 30.
                                        hits[j].rigidbody.gameObject.GetComponent<EnemyController>().TakeDamage(20 + Mathf.Floor(1.5f * frostLanceLevel));
                                        // VelocityChange ignores mass, so every enemy hit gets the
                                        // same push forward and up.
                                        hits[j].rigidbody.AddForce(transform.forward * 10 + transform.up * 5, ForceMode.VelocityChange);
                                    }
                                }
                            }
                        }
                    }

                    // Snowflake Spears adds one ray straight ahead, 1.2 units up and 3.6 units
                    // long. It deals 5 damage to every enemy it crosses, with no once-per-enemy
                    // check.
                    if(PlayerStats.isSnowflakeSpears && frostLanceLevel >= 5)
                    {
                        RaycastHit[] spearHits = Physics.RaycastAll(transform.position + transform.up * 1.2f, transform.forward, 3.6f);

                            for (int k = 0; k < spearHits.Length; k++)
                            {
                                if (spearHits[k].rigidbody != null && spearHits[k].rigidbody.gameObject.tag == "Enemy")
                                {
                                    spearHits[k].rigidbody.gameObject.GetComponent<EnemyController>().TakeDamage(5);
                                }
                            }
                    }


                    // use SpellStatCalculator go get the cooldown of the specific spell based on the player's upgrade

                    cooldown = spellStatsCalc.GetFrostLanceCooldown(frostLanceLevel);



                    // update the UI cooldown as well

                    spellUICooldownMan.StartFrostLanceCooldownAnimation();


                }
            }

            // change spell selection
            if (Input.GetKeyDown(KeyCode.E))
            {
                // E steps forward through 0, 1 and 2, then wraps back to 0.
                selectedSpell++;

                if (selectedSpell >= 3)
                {
                    selectedSpell = 0;
                }


                // update the UI spell selection as well

                uiMan.ChangeHighLightedAttackSpell(selectedSpell);
            }

            // change spell selection

            if (Input.GetKeyDown(KeyCode.Q))
            {
                // Q steps backward and wraps from 0 to 2.
                selectedSpell--;

                if (selectedSpell < 0)
                {
                    selectedSpell = 2;
                }



                // update the UI spell selection as well

                uiMan.ChangeHighLightedAttackSpell(selectedSpell);
            }
        }
    }
    /// <summary>
    /// Hides the bolt 0.3 seconds after a cast. Each thunderbolt cast starts its own copy of this
    /// coroutine.
    /// </summary>
    IEnumerator ActivateBolt()
    {
        yield return new WaitForSeconds(0.3f);
        lightningBolt.SetActive(false);
    }
}
