/*
 * Runs the spell upgrade menu: it tracks which spell icon is selected, checks and spends the
 * player's demon souls, and writes new spell levels and cooldowns to PlayerStats. On start it
 * loads the saved stats, then pushes the levels, the souls label, the selection and each button's
 * enabled state to the three UpgradeButton components. Buttons call back into it when an icon or
 * an upgrade is clicked, and it responds by updating all three buttons. This keeps selection and
 * affordability consistent across the menu.
 */
using UnityEngine;
using TMPro;





public class UpgradeButtonsManager : MonoBehaviour
{
    /// <summary>
    /// Starts at -1, so initialization unselects all three icons.
    /// </summary>
    private int currentSelectedSpell = -1;  // -1 -> none, 0-> fireball, 1-> thundebolt, 2-> frostlance

    [SerializeField]
    private TextMeshProUGUI demonSoulsText;

    [SerializeField]
    private SpellInfoManager spellInfoManager;

    public UpgradeButton fireballUpgradeButton;
    public UpgradeButton thunderboltUpgradeButton;
    public UpgradeButton frostLanceUpgradeButton;


    private SpellStatsCalculator spellStatsCalc;





    // Start is called before the first frame update
    void Start()
    {
        // Health is set to 100 before the save-and-load round trip.
        PlayerStats.health = 100;
        PlayerStats.SaveData();
        PlayerStats.LoadData();


        Debug.Log(string.Format("{0} ,{1}, {2}, {3}", PlayerStats.demonSouls, PlayerStats.fireballLevel, PlayerStats.thunderboltLevel, PlayerStats.frostLanceLevel));


        InitializeUpgradeButtons();


        // Created after the buttons are initialized. Only UpdateSpellLevelAndCooldown uses it, and
        // that runs only on purchases.
        spellStatsCalc = new SpellStatsCalculator();
    }



    private void InitializeUpgradeButtons()
    {
        UpdateUpgradeButtonsLevel();

        UpdateDemonSoulsText();

        UpdateSpellIconSelection();

        UpdateAllUpgradeButtonsInteraction();
    }

    private void UpdateUpgradeButtonsLevel()
    {
        fireballUpgradeButton.UpdateUpgradeLevel(PlayerStats.fireballLevel);
        thunderboltUpgradeButton.UpdateUpgradeLevel(PlayerStats.thunderboltLevel);
        frostLanceUpgradeButton.UpdateUpgradeLevel(PlayerStats.frostLanceLevel);
    }

    private void UpdateSpellIconSelection()
    {
        // For 0..2 exactly one button is selected; for -1 none is. Any other value only logs.
        switch (currentSelectedSpell)
        {
            case -1:
                fireballUpgradeButton.UnselectSpell();
                thunderboltUpgradeButton.UnselectSpell();
                frostLanceUpgradeButton.UnselectSpell();
                break;

            case 0:
                fireballUpgradeButton.SelectSpell();
                thunderboltUpgradeButton.UnselectSpell();
                frostLanceUpgradeButton.UnselectSpell();
                break;

            case 1:
                fireballUpgradeButton.UnselectSpell();
                thunderboltUpgradeButton.SelectSpell();
                frostLanceUpgradeButton.UnselectSpell();
                break;

            case 2:
                fireballUpgradeButton.UnselectSpell();
                thunderboltUpgradeButton.UnselectSpell();
                frostLanceUpgradeButton.SelectSpell();
                break;


            default:
                Debug.LogWarning("PROBLEM: Detected a invalid currentSelectedSpell number..");
                break;
        }
    }





    public void StartNewSpellSelectAction(int spellNumber)
    {
        // -1 is accepted and clears the selection.
        if (spellNumber < -1 || spellNumber > 2)
        {
            Debug.LogWarning("INVALID spellNumber detected in StartNewSpellSelectAction(..)...");
            return;
        }


        currentSelectedSpell = spellNumber;

        UpdateSpellIconSelection();
    }



    public int GetCurrentlySelectedSpell()
    {
        return currentSelectedSpell;
    }

    public int GetPlayerSoulsCurrency()
    {
        return PlayerStats.demonSouls;
    }

    public bool CanUpgrade(int cost)
    {
        // Affordable when souls minus cost is not below zero: 50 souls can pay 50 but not 51.
        if ((PlayerStats.demonSouls - cost) >= 0)  // got enough money
            return true;

        return false;
    }

    public bool PurchaseUpgrade(int subtractAmount, int upgradeLevel, int spellType)
    {
        // Spell types 0 to 3 pass this check.
        if (spellType < 0 || spellType > 3)
            return false;


        if ((PlayerStats.demonSouls - subtractAmount) >= 0)  // got enough money
        {
            Debug.Log("Upgrade PURCHASED!");

            // Souls are taken before the level update, which ends with PlayerStats.SaveData.
            PlayerStats.demonSouls -= subtractAmount;

            UpdateSpellLevelAndCooldown(upgradeLevel, spellType);  // spell: 0-> fireball, 1-> thunderbolt, 2-> frostlance


            UpdateDemonSoulsText();
            // Re-checks all three buttons against the reduced souls, so one purchase can disable
            // the other buttons.
            UpdateAllUpgradeButtonsInteraction();

            return true;
        }


        return false;
    }






    /// <summary>
    /// For an index other than 0..2, no level or cooldown changes, but the spell info is still
    /// shown and the stats are still saved.
    /// </summary>
    public void UpdateSpellLevelAndCooldown(int spellLevel, int spellIndex)
    {
        // update the playerStats spell level
        if (spellIndex == 0)
            PlayerStats.fireballLevel = spellLevel;
        else if (spellIndex == 1)
            PlayerStats.thunderboltLevel = spellLevel;
        else if (spellIndex == 2)
            PlayerStats.frostLanceLevel = spellLevel;


        // update the playerStats spell cooldown

        if (spellIndex == 0)
            PlayerStats.fireballCooldown = spellStatsCalc.GetFireballCooldown(spellLevel);
        else if (spellIndex == 1)
            PlayerStats.thunderboltCooldown = spellStatsCalc.GetThunderboltCooldown(spellLevel);
        else if (spellIndex == 2)
            PlayerStats.frostLanceCooldown = spellStatsCalc.GetFrostLanceCooldown(spellLevel);



        // show the spell info about the new spell level
        spellInfoManager.ShowSpellInfo(spellIndex);



        PlayerStats.SaveData();
    }



    private void UpdateAllUpgradeButtonsInteraction()
    {
        fireballUpgradeButton.UpdateButtonInteractionFromCost(PlayerStats.demonSouls);
        thunderboltUpgradeButton.UpdateButtonInteractionFromCost(PlayerStats.demonSouls);
        frostLanceUpgradeButton.UpdateButtonInteractionFromCost(PlayerStats.demonSouls);
    }


    private void UpdateDemonSoulsText()
    {
        demonSoulsText.text = PlayerStats.demonSouls.ToString();
    }
}
