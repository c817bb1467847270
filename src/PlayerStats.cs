/*
 * Static player state shared by every scene. Only the soul count and the three spell levels go to
 * PlayerPrefs; health, cooldowns, upgrade flags and the defensive spell live only in memory.
 * LoadData must run to restore the four saved values after a restart, and DeletePlayerData resets
 * everything to a new-run state.
 */
using UnityEngine;

public static class PlayerStats
{
    public static float health;
    public static int demonSouls;

    public static int fireballLevel;
    public static int frostLanceLevel;
    public static int thunderboltLevel;
    public static bool isNapalm;
    public static bool isPyromaniac;
    public static bool isKillerShock;
    public static bool isSkySplitter;
    public static bool isSnowflakeSpears;
    public static bool isBlizzardBallet;

    public static float fireballCooldown;
    public static float thunderboltCooldown;
    public static float frostLanceCooldown;

    public static int defensiveSpell; 
    /// <summary>
    /// Stores the index the cooldown UI reads: 0 Blink, 1 Barrier, 2 gravity well, 3 Drain. The UI
    /// logs any other value as an error and treats it as Blink.
    /// </summary>
    public static void ChooseDefensiveSpell(int spellNum)
    {
        defensiveSpell = spellNum;
    }
    public static void SaveData()
    {
        // These key strings must match the ones in LoadData exactly, or loads fall back to 0.
        PlayerPrefs.SetInt("Demon Souls", demonSouls);
        PlayerPrefs.SetInt("Fireball Level", fireballLevel);
        PlayerPrefs.SetInt("FrostLance Level", frostLanceLevel);
        PlayerPrefs.SetInt("Thunderbolt Level", thunderboltLevel);

        Debug.Log("Saved data");
        Debug.Log($"{demonSouls} ,{fireballLevel}, {thunderboltLevel}, {frostLanceLevel}");
    }

    public static void LoadData()
    {
        // A key that was never saved reads as 0, so a fresh install starts with zero souls and
        // level 0 spells.
        demonSouls = PlayerPrefs.GetInt("Demon Souls");
        fireballLevel = PlayerPrefs.GetInt("Fireball Level");
        frostLanceLevel = PlayerPrefs.GetInt("FrostLance Level");
        thunderboltLevel = PlayerPrefs.GetInt("Thunderbolt Level");
        Debug.Log("Loaded data");
        Debug.Log($"{demonSouls}, {fireballLevel}, {thunderboltLevel}, {frostLanceLevel}");
    }

    public static void DeletePlayerData()
    {
        // Clears every PlayerPrefs key, not only the four used above.
        PlayerPrefs.DeleteAll();
        demonSouls = 0;
        fireballLevel = 0;
        frostLanceLevel = 0;
        thunderboltLevel = 0;
        // A new run starts with full health, the first defensive spell and no upgrades.
        health = 100;
        defensiveSpell = 0;
        isNapalm = isPyromaniac = isKillerShock = isSkySplitter = isSnowflakeSpears = isBlizzardBallet = false;
        SpellStatsCalculator spellCalc = new SpellStatsCalculator();
        fireballCooldown = spellCalc.GetFireballCooldown(fireballLevel);
        thunderboltCooldown = spellCalc.GetThunderboltCooldown(thunderboltLevel);
        frostLanceCooldown = spellCalc.GetFrostLanceCooldown(frostLanceLevel);
        Debug.Log("Data Cleared");
    }

    public static void AddDemonSouls(int amount)
    {
        demonSouls += amount;
    }
}
