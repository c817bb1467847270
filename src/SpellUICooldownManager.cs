/*
 * Drives grey overlay images that empty as four spell cooldowns run out. A Start...Animation call
 * only raises a flag. On the next Update the matching check fills the overlay to 1 and then lowers
 * it each frame by deltaTime over the cooldown length until it reaches 0. Cooldown lengths are
 * read once in Start from PlayerStats levels through SpellStatsCalculator, so level changes made
 * later in the scene are not seen. Start also picks the defensive spell's sprite and cooldown from
 * PlayerStats.defensiveSpell.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellUICooldownManager : MonoBehaviour
{
    [SerializeField]
    Image fireballCooldownGreyIcon;

    [SerializeField]
    Image thunderboltCooldownGreyIcon;

    [SerializeField]
    Image frostLanceCooldownGreyIcon;

    [SerializeField]
    Image defensiveSpellCooldownGreyIcon;

    [SerializeField]
    Image defensiveSpellIcon;

    [SerializeField]
    Sprite blinkIcon;

    [SerializeField]
    Sprite barrierIcon;

    [SerializeField]
    Sprite blackHoleIcon;

    [SerializeField]
    Sprite drainIcon;
    /// <summary>
    /// Seconds for a full overlay to empty; set only in Start.
    /// </summary>
    float fireballCooldown;
    float thunderboltCooldown;
    float frostLanceCooldown;
    float defensiveSpellCooldown;

    bool isFireBallOnCooldown;
    bool isThunderboltOnCooldown;
    bool isFrostLanceOnCooldown;
    bool isDefSpellOnCooldown;

    /// <summary>
    /// Pending requests from the Start...Animation methods. A request made during a cooldown stays
    /// set and restarts the cooldown as soon as the current one ends.
    /// </summary>
    bool fireCooldownClicked;
    bool thunderCooldownClicked;
    bool frostCooldownClicked;
    bool defSpellCooldownClicked;

    SpellStatsCalculator spellStatsCalc;


    // Start is called before the first frame update
    void Start()
    {
        // Must be created before SetupDefSpellIconAndCooldown, which uses it.
        spellStatsCalc = new SpellStatsCalculator();

        fireballCooldown = spellStatsCalc.GetFireballCooldown(PlayerStats.fireballLevel);
        thunderboltCooldown = spellStatsCalc.GetThunderboltCooldown(PlayerStats.thunderboltLevel);
        frostLanceCooldown = spellStatsCalc.GetFrostLanceCooldown(PlayerStats.frostLanceLevel);
        SetupDefSpellIconAndCooldown();

        // All overlays start empty, so no spell shows as cooling down when the scene starts.
        fireballCooldownGreyIcon.fillAmount = 0f;
        thunderboltCooldownGreyIcon.fillAmount = 0f;
        frostLanceCooldownGreyIcon.fillAmount = 0f;
        defensiveSpellCooldownGreyIcon.fillAmount = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        CheckFireballCooldown();
        CheckThunderboltCooldown();
        CheckFrostLanceCooldown();
        CheckDefensiveSpellCooldown();
    }

    private void SetupDefSpellIconAndCooldown()
    {
        int spellNum = PlayerStats.defensiveSpell;
        // Drain's overlay uses a vertical fill, and the others keep whatever fill method the Image
        // was given.
        if(spellNum == 3)
        {
            defensiveSpellCooldownGreyIcon.fillMethod = Image.FillMethod.Vertical;
        }

        switch (spellNum)
        {
            case 0:
                defensiveSpellCooldownGreyIcon.sprite = blinkIcon;
                defensiveSpellIcon.sprite = blinkIcon;
                defensiveSpellCooldown = spellStatsCalc.GetBlinkCooldown();
                break;
            case 1:
                defensiveSpellCooldownGreyIcon.sprite = barrierIcon;
                defensiveSpellIcon.sprite = barrierIcon;
                defensiveSpellCooldown = spellStatsCalc.GetBarrierCooldown();
                break;
            case 2:
                defensiveSpellCooldownGreyIcon.sprite = blackHoleIcon;
                defensiveSpellIcon.sprite = blackHoleIcon;
                defensiveSpellCooldown = spellStatsCalc.GetGravityWellCooldown();
                break;
            case 3:
                defensiveSpellCooldownGreyIcon.sprite = drainIcon;
                defensiveSpellIcon.sprite = drainIcon;
                defensiveSpellCooldown = spellStatsCalc.GetDrainCooldown();
                break;
            // An out-of-range index is logged and then treated as Blink, so the slot still gets a
            // sprite and a cooldown.
            default:   //Blink
                Debug.LogError("PlayerStats.defensiveSpell is an invalid index: " + spellNum);
                defensiveSpellCooldownGreyIcon.sprite = blinkIcon;
                defensiveSpellIcon.sprite = blinkIcon;
                defensiveSpellCooldown = spellStatsCalc.GetBlinkCooldown();
                break;

        }
    }

    private void CheckFireballCooldown()
    {
        // A request is taken up only when no cooldown is running; otherwise it waits.
        if (isFireBallOnCooldown == false && fireCooldownClicked == true)
        {
            isFireBallOnCooldown = true;
            fireCooldownClicked = false;
            fireballCooldownGreyIcon.fillAmount = 1;
        }

        // Runs in the same frame the overlay is filled, so the first step comes at once.
        if (isFireBallOnCooldown == true)
        {
            // With a 2-second cooldown at 60 fps, each frame removes 0.5 × 0.0167 ≈ 0.0083, so the
            // overlay empties in about 120 frames.
            fireballCooldownGreyIcon.fillAmount -= 1f / fireballCooldown * Time.deltaTime;
            // Image clamps fillAmount to 0..1, so the last step lands on exactly 0 and this test
            // ends the cooldown.
            if (fireballCooldownGreyIcon.fillAmount <= 0)
            {
                fireballCooldownGreyIcon.fillAmount = 0f;
                isFireBallOnCooldown = false;
                
                
            }
        }
    }

    private void CheckThunderboltCooldown()
    {
        if (isThunderboltOnCooldown == false && thunderCooldownClicked == true)
        {
            isThunderboltOnCooldown = true;
            thunderCooldownClicked = false;
            thunderboltCooldownGreyIcon.fillAmount = 1;
        }

        if (isThunderboltOnCooldown == true)
        {
            // Same countdown as the fireball's, timed by the thunderbolt's cooldown length.
            thunderboltCooldownGreyIcon.fillAmount -= 1f / thunderboltCooldown * Time.deltaTime;
            if (thunderboltCooldownGreyIcon.fillAmount <= 0)
            {
                thunderboltCooldownGreyIcon.fillAmount = 0f;
                isThunderboltOnCooldown = false;
            }
        }
    }
    /// <summary>
    /// Update already calls this each frame, so calling it from elsewhere as well would speed up
    /// the countdown.
    /// </summary>
    public void CheckFrostLanceCooldown()
    {
        if(isFrostLanceOnCooldown == false && frostCooldownClicked == true)
        {
            isFrostLanceOnCooldown = true;
            frostCooldownClicked = false;
            frostLanceCooldownGreyIcon.fillAmount = 1;
        }

        if(isFrostLanceOnCooldown == true)
        {
            frostLanceCooldownGreyIcon.fillAmount -= 1f / frostLanceCooldown * Time.deltaTime;
            if(frostLanceCooldownGreyIcon.fillAmount <= 0)
            {
                frostLanceCooldownGreyIcon.fillAmount = 0f;
                isFrostLanceOnCooldown = false;
            }
        }
    }

    private void CheckDefensiveSpellCooldown()
    {
        if (isDefSpellOnCooldown == false && defSpellCooldownClicked == true)
        {
            isDefSpellOnCooldown = true;
            defSpellCooldownClicked = false;
            defensiveSpellCooldownGreyIcon.fillAmount = 1;
        }

        if (isDefSpellOnCooldown == true)
        {
            // Uses the length chosen in SetupDefSpellIconAndCooldown for whichever defensive spell
            // is active.
            defensiveSpellCooldownGreyIcon.fillAmount -= 1f / defensiveSpellCooldown * Time.deltaTime;
            if (defensiveSpellCooldownGreyIcon.fillAmount <= 0)
            {
                defensiveSpellCooldownGreyIcon.fillAmount = 0f;
                isDefSpellOnCooldown = false;
            }
        }
    }

    /// <summary>
    /// Only queues the request; the overlay changes on the next Update.
    /// </summary>
    public void StartFireballCooldownAnimation()
    {
        fireCooldownClicked = true;
    }

    public void StartThunderboltCooldownAnimation()
    {
        thunderCooldownClicked = true;
    }

    public void StartFrostLanceCooldownAnimation()
    {
        frostCooldownClicked = true;
    }

    public void StartDefensiveSpellAnimation()
    {
        defSpellCooldownClicked = true;
    }
}
