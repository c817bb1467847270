/*
 * Fills the spell info panel for a chosen spell index with the inspector description text and
 * stats from SpellStatsCalculator at the player's current level. HideSpellInfo blanks all six
 * texts, and ShowSpellInfo calls it first so each spell only writes the fields it uses. Update
 * also offers test keys for currency and for wiping data.
 */
using TMPro;
using UnityEngine;

public class SpellInfoManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI spellNameText;
    [SerializeField] private TextMeshProUGUI spellDescriptionText;

    [Header("Spell Descriptions")]
    [TextArea]
    [SerializeField] private string fireBallSpellDescription;
    [TextArea]
    [SerializeField] private string thunderboltSpellDescription;
    [TextArea]
    [SerializeField] private string frostLanceSpellDescription;
    [TextArea]
    [SerializeField] private string blinkSpellDescription;
    [TextArea]
    [SerializeField] private string barrierSpellDescription;
    [TextArea]
    [SerializeField] private string gravityWellSpellDescription;
    [TextArea]
    [SerializeField] private string drainSpellDescription;

    [SerializeField] private TextMeshProUGUI currentDamage;
    [SerializeField] private TextMeshProUGUI nextUpDamage;

    [SerializeField] private TextMeshProUGUI currentCooldown;
    [SerializeField] private TextMeshProUGUI nextCooldown;
    /// <summary>
    /// Created in Start, so ShowSpellInfo must not run before Start, or the damage and cooldown
    /// lookups for indices 0–2 throw.
    /// </summary>
    private SpellStatsCalculator spellStatsCalc;

    void Start()
    {
        // Safe before the calculator exists because clearing the texts never uses it.
        HideSpellInfo();
        spellStatsCalc = new SpellStatsCalculator();
    }

    void Update()
    {
        // The test keys work only in development builds, never in a player's game.
        if (!Debug.isDebugBuild) { return; }

        // for testing to get money
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Saved at once so the added 100 souls stay in the save data.
            PlayerStats.demonSouls += 100;
            PlayerStats.SaveData();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            PlayerStats.DeletePlayerData();
        }
    }

    public void ShowSpellInfo(int spellIndex)
    {
        // Indices: 0 Fire Ball, 1 Thunderbolt, 2 Frost Lance, 3 Blink, 4 Barrier, 5 Gravity Well,
        // 6 Drain. The texts a spell doesn't fill stay empty.
        HideSpellInfo();
        switch (spellIndex)
        {
            case 0:
                spellNameText.text = "Fire Ball";
                spellDescriptionText.text = fireBallSpellDescription;
                // Damage comes from the current level, e.g. level 3 gives 25 + 3 × 2 = 31.
                currentDamage.text = "Damage: " + spellStatsCalc.GetFireballDamage(PlayerStats.fireballLevel);
                // Level 10 is treated as the cap: below it the next level's value is shown (level
                // 3 → 33), at 10 or above a dash is shown.
                if (PlayerStats.fireballLevel < 10)
                {
                    nextUpDamage.text = "Next Upgrade: " + spellStatsCalc.GetFireballDamage(PlayerStats.fireballLevel+1);
                }
                else
                {
                    nextUpDamage.text = "Next Upgrade: -";
                }
                // The fireball cooldown ignores the level, so this always reads "Cooldown: 1
                // seconds"; the next-cooldown text stays empty for this spell.
                currentCooldown.text = "Cooldown: " + spellStatsCalc.GetFireballCooldown(PlayerStats.fireballLevel) + " seconds";
                break;
            case 1:
                spellNameText.text = "Thunderbolt";
                spellDescriptionText.text = thunderboltSpellDescription;
                // Thunderbolt damage ignores the level and is always 15.
                currentDamage.text = "Damage: " + spellStatsCalc.GetThunderboltDamage(PlayerStats.thunderboltLevel);
                if (PlayerStats.thunderboltLevel < 10)
                {
                    nextUpDamage.text = "Next Upgrade: -";
                }
                else
                {
                    nextUpDamage.text = "Next Upgrade: -";
                }
                currentCooldown.text = "Cooldown: " + spellStatsCalc.GetThunderboltCooldown(PlayerStats.thunderboltLevel) + " seconds";
                if (PlayerStats.thunderboltLevel < 10)
                {
                    // The cooldown drops 0.025 s per level, e.g. level 4 shows 0.4 now and 0.375
                    // next; this text has no " seconds" suffix.
                    nextCooldown.text = "Next Upgrade: " + spellStatsCalc.GetThunderboltCooldown(PlayerStats.thunderboltLevel + 1);
                }
                else
                {
                    nextCooldown.text = "Next Upgrade: -";
                }
                break;
            case 2:
                spellNameText.text = "Frost Lance";
                spellDescriptionText.text = frostLanceSpellDescription;
                // Level 3 gives 20 + (int)4.5 = 24, and the next level 4 gives 20 + 6 = 26.
                currentDamage.text = "Damage: " + spellStatsCalc.GetFrostLanceDamage(PlayerStats.frostLanceLevel);
                if (PlayerStats.frostLanceLevel < 10)
                {
                    nextUpDamage.text = "Next Upgrade: " + spellStatsCalc.GetFrostLanceDamage(PlayerStats.frostLanceLevel + 1);
                }
                else
                {
                    nextUpDamage.text = "Next Upgrade: -";
                }
                currentCooldown.text = "Cooldown: " + spellStatsCalc.GetFrostLanceCooldown(PlayerStats.frostLanceLevel) + " seconds";
                break;
            case 3:
                spellNameText.text = "Blink";
                spellDescriptionText.text = blinkSpellDescription;
                currentDamage.text = "";
                nextUpDamage.text = "";
                break;
            case 4:
                spellNameText.text = "Barrier";
                spellDescriptionText.text = barrierSpellDescription;
                currentDamage.text = "";
                nextUpDamage.text = "";
                break;
            case 5:
                spellNameText.text = "Gravity Well";
                spellDescriptionText.text = gravityWellSpellDescription;
                currentDamage.text = "";
                nextUpDamage.text = "";
                break;
            case 6:
                spellNameText.text = "Drain";
                spellDescriptionText.text = drainSpellDescription;
                // A fixed text, not taken from the calculator.
                currentDamage.text = "Damage: 10% of the enemy health";
                nextUpDamage.text = "";
                break;
            default:
                // Because the panel was already cleared, an unknown index leaves it blank apart
                // from this warning.
                Debug.LogWarning("invalid spellIndex in switch stmt of SpellInfoManager: " + spellIndex);
                break;
        }
    }

    /// <summary>
    /// Clears both cooldown texts as well, although only some cases write them.
    /// </summary>
    public void HideSpellInfo()
    {
        spellNameText.text = "";
        spellDescriptionText.text = "";
        currentDamage.text = "";
        nextUpDamage.text = "";
        currentCooldown.text = "";
        nextCooldown.text = "";
    }
}
