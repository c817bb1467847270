/*
 * On a right click with defensive spell index 3, fires a drain orb from the player camera once the
 * cooldown read from SpellStatsCalculator has passed. FireDrainSpell spawns the orb, gives it this
 * object's PlayerManager, pushes it along the camera's forward and starts the cooldown coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drain : MonoBehaviour
{
    [SerializeField]
    private float drainOrbSpeed = 5f;

    [SerializeField]
    private GameObject drainOrbPrefab;

    private bool isDrainReady;

    private float drainSpellCooldown;

    [Header("Drain Orb Spawn Settings")]
    [SerializeField]
    private Camera playerCamera;

    [Header("UI Settings")]
    private SpellStatsCalculator spellStatsCalc;
    [SerializeField]
    private SpellUICooldownManager spellUICooldownMan;

    // Start is called before the first frame update
    void Start()
    {
        spellStatsCalc = new SpellStatsCalculator();

        drainSpellCooldown = spellStatsCalc.GetDrainCooldown();

        isDrainReady = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(1) && PlayerStats.defensiveSpell == 3)
        {
            if (isDrainReady)
            {
                FireDrainSpell();
            }
            else
            {
                Debug.Log("Drain Spell is not ready");
            }
        }
    }

    private void FireDrainSpell()
    {
        spellUICooldownMan.StartDefensiveSpellAnimation();

        // The orb starts one unit along the camera's forward and takes the camera's rotation.
        GameObject drainOrb = Instantiate(drainOrbPrefab, playerCamera.transform.position + playerCamera.transform.forward, playerCamera.transform.rotation);
        // Must be set before the orb hits anything, because DrainOrb adds the drained health to
        // this PlayerManager.
        drainOrb.GetComponent<DrainOrb>().playerHealth = GetComponent<PlayerManager>();
        // Impulse is divided by the orb's mass: the default 5 on a body of mass 1 gives 5 units
        // per second.
        drainOrb.GetComponent<Rigidbody>().AddForce(drainOrbSpeed * playerCamera.transform.forward, ForceMode.Impulse);

        StartCoroutine(DrainCooldown());
    }

    IEnumerator DrainCooldown()
    {
        isDrainReady = false;
        yield return new WaitForSeconds(drainSpellCooldown);
        isDrainReady = true;
    }
}
