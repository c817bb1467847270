/*
 * Keeps four DefensiveSpellButton visuals in step with the selected defensive spell index: 0
 * blink, 1 barrier, 2 gravity well, 3 drain, -1 none. Start reads the saved index from PlayerStats
 * and highlights the matching button. StartDefSpellSelectAction, called from a button click,
 * checks the index, updates the highlights, then writes the index to PlayerStats and saves it.
 */
using UnityEngine;

public class DefSpellButtonsManager : MonoBehaviour
{
    [SerializeField]
    private DefensiveSpellButton blinkButton;
    [SerializeField]
    private DefensiveSpellButton barrierButton;
    [SerializeField]
    private DefensiveSpellButton gravityWellButton;
    [SerializeField]
    private DefensiveSpellButton drainButton;

    /// <summary>
    /// Mirrors PlayerStats.defensiveSpell; set only in Start and StartDefSpellSelectAction.
    /// </summary>
    private int currentSelectedDefSpell;

    void Start()
    {
        currentSelectedDefSpell = PlayerStats.defensiveSpell;
        InitializeDefSpellButtons();
    }

    void Update()
    {

    }

    private void InitializeDefSpellButtons()
    {
        UpdateDefSpellButtonSelection();
    }

    private void UpdateDefSpellButtonSelection()
    {
        // Each valid case selects one button and unselects the other three; -1 unselects all four,
        // and any other value only logs and leaves the buttons as they are.
        switch (currentSelectedDefSpell)
        {
            case -1:
                blinkButton.UnselectSpell();
                barrierButton.UnselectSpell();
                gravityWellButton.UnselectSpell();
                drainButton.UnselectSpell();
                break;
            case 0:
                blinkButton.SelectSpell();
                barrierButton.UnselectSpell();
                gravityWellButton.UnselectSpell();
                drainButton.UnselectSpell();
                break;
            case 1:
                blinkButton.UnselectSpell();
                barrierButton.SelectSpell();
                gravityWellButton.UnselectSpell();
                drainButton.UnselectSpell();
                break;
            case 2:
                blinkButton.UnselectSpell();
                barrierButton.UnselectSpell();
                gravityWellButton.SelectSpell();
                drainButton.UnselectSpell();
                break;
            case 3:
                blinkButton.UnselectSpell();
                barrierButton.UnselectSpell();
                gravityWellButton.UnselectSpell();
                drainButton.SelectSpell();
                break;
            default:
                Debug.LogWarning("PROBLEM: Detected a invalid currentSelectedDefSpell number..");
                break;
        }
    }

    public void StartDefSpellSelectAction(int spellDefNumber)
    {
        // Also rejects -1, so a click can never clear the selection; only a saved -1 read in Start
        // shows no button selected.
        if(spellDefNumber < 0 || spellDefNumber > 3)
        {
            Debug.LogWarning("INVALID defensive spellNumber detected in StartDefSpellSelectAction(..)...");
            return;
        }

        currentSelectedDefSpell = spellDefNumber;
        UpdateDefSpellButtonSelection();

        // The spell scripts read PlayerStats.defensiveSpell each frame, so the new choice applies
        // on the next right click.
        PlayerStats.defensiveSpell = currentSelectedDefSpell;
        PlayerStats.SaveData();
    }
}
