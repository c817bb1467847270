/*
 * Spawns a timed barrier in front of the player on a right click while defensive spell index 1 is
 * saved in PlayerStats. Start reads the cooldown from a new SpellStatsCalculator and marks the
 * barrier ready. Update checks the input and the ready flag. CreateBarrier spawns the barrier and
 * its particles, tweens their scale and light with DOTween, hands the lifetime to
 * ShieldDestroyTimer and starts the cooldown coroutine, which clears the flag and sets it again
 * after the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class Barrier : MonoBehaviour
{
    [SerializeField]
    private float barrierDuration = 5f;
    [SerializeField]
    private float barrierFinalScale = 1.2f;
    [SerializeField]
    private float barrierLightItensity = 0.38f;
    [Header("Barrier Scale Settings")]
    private float barrierCooldownTime;
    [SerializeField]
    private AnimationCurve barrierScaleUpCurve;
    [SerializeField]
    private GameObject barrier;
    [SerializeField]
    private GameObject barrierSpawnParticles;
    /// <summary>
    /// False from the start of BarrierCooldown until its wait ends; while false, a click only logs.
    /// </summary>
    private bool isBarrierReady;

    [Header("UI Settings")]
    private SpellStatsCalculator spellStatsCalc;
    [SerializeField]
    private SpellUICooldownManager spellUICooldownMan;

    void Start()
    {
        spellStatsCalc = new SpellStatsCalculator();

        barrierCooldownTime = spellStatsCalc.GetBarrierCooldown();

        isBarrierReady = true;
    }

    void Update()
    {
        // Blink and Drain read the same button but check indices 0 and 3, so the saved index
        // decides which script acts.
        if (Input.GetMouseButtonDown(1) && PlayerStats.defensiveSpell == 1)
        {
            if (isBarrierReady)
            {
                CreateBarrier();
            }
            else
            {
                Debug.Log("Barrier not ready");
            }
        }
    }

    private void CreateBarrier()
    {
        spellUICooldownMan.StartDefensiveSpellAnimation();

        // The spawn point is 1 unit up and 2 units along the player's forward: at the origin
        // facing +Z that is (0, 1, 2).
        GameObject barrierObj = 
            Instantiate(barrier, transform.position + new Vector3(0, 1, 0)
            + (transform.forward * 2),
            transform.rotation * Quaternion.Euler(0, -90, 0));              // always turn around 90 degrees to face player for some reason

        Instantiate(barrierSpawnParticles, transform.position + new Vector3(0, 1, 0)
            + (transform.forward * 2),
            transform.rotation * Quaternion.Euler(0, -90, 0));

        // Scales the spawned barrier to barrierFinalScale on every axis over 1 second, eased by
        // the curve; the OnComplete callback then sets that exact scale.
        barrierObj.transform.DOScale(barrierFinalScale, 1)
            .SetEase(barrierScaleUpCurve)                                   // reuse of barrierScaleUpCurve with ease function
            .OnComplete(() =>
            {
                barrierObj.transform.localScale = new Vector3(barrierFinalScale, barrierFinalScale, barrierFinalScale);      // extra added just in case.
            });                                                              // following: https://stackoverflow.com/questions/60630526/unity-c-sharp-calling-a-function-after-animation-ends-with-dotween

        // The barrier prefab needs a Light among its children; its intensity starts at 0 and rises
        // to barrierLightItensity over 1.5 seconds.
        Light barrierLight = barrierObj.GetComponentInChildren<Light>();
        barrierLight.intensity = 0;
        Debug.Log("Increased barrier light");
        barrierLight.DOIntensity(barrierLightItensity, 1.5f)
            .SetEase(Ease.InOutExpo);

        // The spawned barrier's own ShieldDestroyTimer removes it after barrierDuration; this
        // script keeps no reference to it.
        barrierObj.GetComponent<ShieldDestroyTimer>().DestroyAfterCertainTime(barrierDuration);

        GetComponent<AudioSource>().Play();
        // The cooldown counts from the spawn, separately from barrierDuration, so a cooldown
        // shorter than the duration lets barriers overlap.
        StartCoroutine(BarrierCooldown());
    }

    IEnumerator BarrierCooldown()
    {
        isBarrierReady = false;
        yield return new WaitForSeconds(barrierCooldownTime);
        isBarrierReady = true;
    }
}
