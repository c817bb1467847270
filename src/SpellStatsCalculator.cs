/*
 * Turns spell levels into damage and cooldown values from fixed base numbers. It is a plain class,
 * not a component, and each user creates its own copy with new. Fireball damage gains 2 per level,
 * Frost Lance damage gains 1.5 per level rounded down, and the Thunderbolt cooldown drops 0.025 s
 * per level. All other values ignore the level, and Blink, Barrier, Gravity Well and Drain have
 * fixed cooldowns.
 */
using UnityEngine;

public class SpellStatsCalculator
{
    private float fireballDefaultCooldown = 1f;
    private float thunderboltDefaultCooldown = .5f;
    private float frostLanceDefaultCooldown = .75f;

    private float fireballDefaultDamage = 25f;
    private float thunderboltDefaultDamage = 15f;
    private float frostLanceDefaultDamage = 20f;

    private float blinkCooldown = 4f;
    private float barrierCooldown = 10f;
    private float gravityWellCooldown = 6f;
    private float drainCooldown = 6;
    
    // the cooldown of the spell at the specified level
    public float GetFireballCooldown(int level)
    {
        return fireballDefaultCooldown;
    }
    public float GetThunderboltCooldown(int level)
    {
        // Level 10 gives 0.5 − 0.25 = 0.25. There is no lower limit, so level 20 gives 0 and
        // higher levels go negative.
        return thunderboltDefaultCooldown - (level * 0.025f);
    }
    public float GetFrostLanceCooldown(int level)
    {
        return frostLanceDefaultCooldown;
    }

    // the damage of a spell at the specified level
    public float GetFireballDamage(int level)
    {
        return fireballDefaultDamage + (level * 2);
    }
    public float GetThunderboltDamage(int level)
    {
        return thunderboltDefaultDamage;
    }
    public float GetFrostLanceDamage(int level)
    {
        // The cast drops the fraction before the add: level 1 → 21, level 2 → 23, level 3 → 24.
        return frostLanceDefaultDamage + (int)(level * 1.5);
    }

    public float GetBlinkCooldown()
    {
        return blinkCooldown;
    }
    public float GetBarrierCooldown()
    {
        return barrierCooldown;
    }
    public float GetGravityWellCooldown()
    {
        return gravityWellCooldown;
    }
    public float GetDrainCooldown()
    {
        return drainCooldown;
    }
}
