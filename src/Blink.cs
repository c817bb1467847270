/*
 * On a right click with defensive spell index 0, pushes the player's Rigidbody forward unless the
 * DashCollider reports something close. DashPlayer sets the dashing flag, adds the velocity change
 * and starts the cooldown. Whichever comes first, Update seeing a close object or the end of
 * DashPlayer's blinkDuration wait, clears the flag and zeroes the velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 *  Dash that pushes the player a bit forward
 */
public class Blink : MonoBehaviour
{
    [SerializeField]
    private float blinkForce = 10f;
    [SerializeField]
    private float blinkDuration = 1f;
    private float blinkCooldownTime;

    private SpellStatsCalculator spellStatsCalc;

    [SerializeField]
    private SpellUICooldownManager spellUICooldownMan;

    [SerializeField]
    private DashCollider blinkCollider;

    [SerializeField]
    private GameObject blinkParticles;

    private bool isBlinkReady;

    /// <summary>
    /// True only between the push and its stop.
    /// </summary>
    private bool dashing;

    [SerializeField] private AudioClip clip;
    [SerializeField] private AudioSource source;

    private void Start()
    {
        spellStatsCalc = new SpellStatsCalculator();

        blinkCooldownTime = spellStatsCalc.GetBlinkCooldown();

        isBlinkReady = true;
        dashing = false;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(1) && PlayerStats.defensiveSpell == 0)
        {
            if (isBlinkReady)
            {
                if(blinkCollider.PlayerToCloseToObject() == false)
                {
                    StartCoroutine(DashPlayer());
                    Debug.Log("Dashed");
                }
                else
                {
                    Debug.Log("Player too close to object to dash");
                }              
            }
            else
            {
                Debug.Log("Dash not ready");
            }
        }


        if (dashing)
        {
            // Checked every frame while dashing, so reaching an object mid-dash stops the player
            // at once instead of after blinkDuration.
            if (blinkCollider.PlayerToCloseToObject())
            {
                dashing = false;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                Debug.Log("Dash STOPPED permaturely");
            }
        }
    }

    IEnumerator DashPlayer()
    {
        source.PlayOneShot(clip);
        spellUICooldownMan.StartDefensiveSpellAnimation();

        dashing = true;

        Instantiate(blinkParticles, transform.position, transform.rotation).GetComponent<ParticleDestroy>().DestroyAfterTime();
        // VelocityChange ignores mass: the default 10 adds 10 units per second along forward in
        // one step.
        GetComponent<Rigidbody>().AddForce(transform.forward * blinkForce, ForceMode.VelocityChange);

        // The cooldown counts from the push, not from the end of the dash.
        StartCoroutine(DashCooldown());

        yield return new WaitForSeconds(blinkDuration);

        // Skipped when Update already stopped the dash, so motion gained after that early stop is
        // not wiped.
        if (dashing)
        {
            dashing = false;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    IEnumerator DashCooldown()
    {
        isBlinkReady = false;
        yield return new WaitForSeconds(blinkCooldownTime);
        isBlinkReady = true;
    }
}
