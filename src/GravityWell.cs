/*
 * Lets the player cast a gravity well by right-clicking when the chosen defensive spell is 2 and
 * the spell is ready. The cast raycasts from the camera, spawns the well prefab and a particle
 * effect at the hit point, starts the UI cooldown animation and runs a coroutine that blocks
 * recasting for the cooldown taken from SpellStatsCalculator. The ready flag is the only state
 * shared between Update and that coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GravityWell : MonoBehaviour
{
    [SerializeField] private LayerMask raycastlayerMask;
    [SerializeField] private GameObject gravityWellprefab;
    [SerializeField] private GameObject gravityWellParicles;
    /// <summary>
    /// Read once in Start, so a changed calculator value only takes effect the next time this
    /// component starts.
    /// </summary>
    private float gravityWellCooldown;
    [SerializeField] private Camera playerCamera;
    [SerializeField] private RectTransform crosshairTransform;
    private bool isGravityWellReady;

    [Header("UI Settings")] 
    private SpellStatsCalculator spellStatsCalc;
    [SerializeField] private SpellUICooldownManager spellUICooldownMan;
    void Start()
    {
        spellStatsCalc = new SpellStatsCalculator();
        gravityWellCooldown = spellStatsCalc.GetGravityWellCooldown();
        isGravityWellReady = true;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(1)) // right click
        {
            if (PlayerStats.defensiveSpell == 2) // if gravity well
            {
                if (isGravityWellReady) // if gravity well is ready
                {
                    CreateGravityWell();
                }
                else // if gravity well not ready then dont summon
                {
                    Debug.Log("Gravity well is not ready");
                }
            }
        }
        
    }
    
    private void CreateGravityWell()
    {
        RaycastHit hit;
        // Range is 500 units; on a miss nothing spawns and neither the cooldown nor its animation
        // starts, so the spell stays ready.
        if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out hit, 500f,raycastlayerMask))
        {
            Debug.Log("ray hit " + hit.transform.name + ", and on layer " + hit.transform.gameObject.layer);
            // The UI animation starts only after a hit, so it stays in step with the real cooldown
            // started below.
            spellUICooldownMan.StartDefensiveSpellAnimation();

            Vector3 summonPoint = hit.point;

            Instantiate(gravityWellprefab, summonPoint, gravityWellprefab.transform.rotation);

            // The particle prefab must carry a ParticleDestroy component; it is told to destroy
            // itself 5 seconds after spawning, whatever its inspector time is.
            Instantiate(gravityWellParicles, summonPoint, gravityWellParicles.transform.rotation).GetComponent<ParticleDestroy>().DestroyAfterCertainTime(5f);
            StartCoroutine(GravityWellCooldown());
        }
    }

    private IEnumerator GravityWellCooldown()
    {
        // The flag is cleared before the wait, so casting is blocked from the moment of the hit
        // until the full cooldown (6 seconds by default) has passed.
        isGravityWellReady = false;
        yield return new WaitForSeconds(gravityWellCooldown);
        isGravityWellReady = true;
    }
}
