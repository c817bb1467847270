/*
 * Drives the level HUD: the coin count from PlayerStats.demonSouls, a health bar fill animated
 * toward a 0–1 fraction, and three attack spell highlights. Start reads the static
 * PlayerManager.health, and PlayerManager sets that in its own Start. Unity does not fix the order
 * of Start calls across objects, so the first value can be the one left from before.
 * UpdateHealthBar is the entry point other scripts use for the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    // currency & health
    [SerializeField] private Text coinText;
    [SerializeField] private Image healthBarImage;
    [SerializeField] private float healthUpdateSpeed = 0.5f;
    [SerializeField] private bool healthTestingModeEnabled;
    /// <summary>
    /// In testing mode each H press lowers this by 10 and animates to it, e.g. 100 → 90 sends 0.9.
    /// </summary>
    private float testHealthValue = 100f;
    // we will maintain a local variable for health %, to prevent always referring to PlayerManager
    private float barHealthValue = 100f;

    [SerializeField] private List<GameObject> attackSpellHighlights;

    private void Start()
    {
        InitializeLevelUI();
    }

    private void Update()
    {
        // DEBUGGING
        if (healthTestingModeEnabled)
        {
            if (Input.GetKeyDown(KeyCode.H))
            {
                testHealthValue -= 10f;
                StartCoroutine(SmoothHealthChange(testHealthValue / 100f));
            }
        }
    }

    public void UpdateMoneyText()
    {
        Debug.Log("Updated money UI");
        // Not refreshed on its own; call this after changing PlayerStats.demonSouls.
        coinText.text = PlayerStats.demonSouls.ToString();
    }

    private void InitializeLevelUI()
    {
        barHealthValue = PlayerManager.health;
        coinText.text = PlayerStats.demonSouls.ToString();
        healthBarImage.fillAmount = barHealthValue / 100f;
    }

    private IEnumerator SmoothHealthChange(float healthPercentage)
    {
        // Values above 1 log a warning and values below 0 are dropped silently; either way the bar
        // keeps its last fill, e.g. health −5 sends −0.05 and nothing moves.
        if (healthPercentage > 1f)
        {
            Debug.LogWarning("SmoothHealthChange() function requires a percentage value (e.g. 0.85f)");
            yield return null;
            yield break;
        }
        else if (healthPercentage < 0f)
        {
            yield return null;
            yield break;
        }

        // Starts from the bar's current fill. Each call runs its own coroutine and does not stop
        // earlier ones still running.
        float originalHealthPercent = healthBarImage.fillAmount;
        float timeElapsed = 0f;
        while (timeElapsed < healthUpdateSpeed)
        {
            timeElapsed += Time.deltaTime;

            // Mathf.Lerp clamps t to 1, so a final frame that overshoots healthUpdateSpeed cannot
            // move past the target.
            healthBarImage.fillAmount = Mathf.Lerp(originalHealthPercent, healthPercentage,
                timeElapsed / healthUpdateSpeed);

            barHealthValue = healthBarImage.fillAmount * 100f;
            yield return null;
        }

        // Snaps to the exact target once the time is up.
        healthBarImage.fillAmount = healthPercentage;
    }

    public void UpdateHealthBar(float healthPercentage)
    {
        StartCoroutine(SmoothHealthChange(healthPercentage));
    }

    public void ChangeHighLightedAttackSpell(int attackSpellIndex)
    {
        // Only the matching highlight out of the first three list entries is switched on; any
        // other index logs a warning and leaves them as they were.
        switch (attackSpellIndex)
        {
            case 0:
                attackSpellHighlights[0].SetActive(true);
                attackSpellHighlights[1].SetActive(false);
                attackSpellHighlights[2].SetActive(false);
                break;
            case 1:
                attackSpellHighlights[0].SetActive(false);
                attackSpellHighlights[1].SetActive(true);
                attackSpellHighlights[2].SetActive(false);
                break;
            case 2:
                attackSpellHighlights[0].SetActive(false);
                attackSpellHighlights[1].SetActive(false);
                attackSpellHighlights[2].SetActive(true);
                break;
            default:
                Debug.LogWarning("Recieved wrong attackSpellIndex");
                break;
        }
    }
}
