/*
 * Sets PlayerStats.defensiveSpell from an index and shows the spell's name in a UI Text. Start
 * enables the Blink, Barrier, GravityWell and Drain components on this object and reads the saved
 * index. SetPlayerDefensiveSpell wraps an index of 4 or more to 0, writes it back and sets the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefensiveSpellSwapper : MonoBehaviour
{
    private bool canSwapDefensiveSpells = true;

    private int currDefSpellIndex = 0;
    private const int SPELL_COUNT = 4;

    private Blink blinkSpell;
    private Barrier barrierSpell;
    private GravityWell gravityWellSpell;
    private Drain drainSpell;

    [SerializeField]
    private Text spellNameText;

    private void Start()
    {
        blinkSpell = GetComponent<Blink>();
        barrierSpell = GetComponent<Barrier>();
        gravityWellSpell = GetComponent<GravityWell>();
        drainSpell = GetComponent<Drain>();

        // All four stay enabled together; Blink, Barrier and Drain each check
        // PlayerStats.defensiveSpell in Update, so the index alone picks which one fires.
        blinkSpell.enabled = true;
        barrierSpell.enabled = true;
        gravityWellSpell.enabled = true;
        drainSpell.enabled = true;

        currDefSpellIndex = PlayerStats.defensiveSpell;
        SetPlayerDefensiveSpell();
    }

    void Update()
    {

    }

    public void SetPlayerDefensiveSpell()
    {
        // Only the upper end wraps, so 4 becomes 0; a negative index such as -1 reaches the
        // default case and leaves both PlayerStats and the label unchanged.
        if (currDefSpellIndex >= SPELL_COUNT)
        {
            currDefSpellIndex = 0;
        }

        switch (currDefSpellIndex)
        {
            case 0:     // blink
                PlayerStats.defensiveSpell = 0;
                if (spellNameText.text != null)
                {
                    spellNameText.text = "Blink";
                }
                break;
            case 1:
                PlayerStats.defensiveSpell = 1;
                if (spellNameText.text != null)
                {
                    spellNameText.text = "Barrier";
                }
                break;
            case 2:
                PlayerStats.defensiveSpell = 2;
                if (spellNameText.text != null)
                {
                    spellNameText.text = "Gravity Well";
                }

                break;
            case 3:
                PlayerStats.defensiveSpell = 3;
                if (spellNameText.text != null)
                {
                    spellNameText.text = "Drain";
                }
                break;
            default:
                Debug.LogError("defSpellNumber in method SetPlayerDefensiveSpell() is out of bounds");
                break;
        }
    }
}
