/*
 * Drives one spell's icon and upgrade button in the upgrade menu: hover scaling, the selection
 * outline, the level and cost labels, and purchases. Clicking the icon hands the choice to
 * UpgradeButtonsManager, which calls SelectSpell on the chosen button and UnselectSpell on the
 * others. Clicking the upgrade button asks the manager to pay the price for the current level, and
 * the level rises only if that succeeds. Levels run from 0 to 10, and upgradeCostsArray[level] is
 * the price of the next level. A level above 9 counts as maxed: it disables the upgrade button and
 * switches a selected outline to the rainbow material. Tweens use SetUpdate(true), so they run
 * independently of Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpgradeButton : MonoBehaviour
{

    /// <summary>
    /// Each value's int is the spell index the manager uses: 0 fireball, 1 thunderbolt, 2 frost
    /// lance.
    /// </summary>
    public enum UpgradeType
    {
        FireBall,
        ThunderBolt,
        FrostLance
    }


    /// <summary>
    /// Scale factor used both for the hovered upgrade button and for a selected icon.
    /// </summary>
    [SerializeField]
    private float selectedScale = 1.1f;

    [SerializeField]
    private float hoverScale = 1.05f;

    [SerializeField]
    private float animationTime = 0.25f;

    [SerializeField]
    private float selectedAnimationTime = 0.15f;

    /// <summary>
    /// Current level, from 0 to 10. It indexes upgradeCostsArray, so every cost lookup is guarded
    /// by a check for a level above 9.
    /// </summary>
    [SerializeField]
    private int upgradeLevel;

    [SerializeField]
    private UpgradeType upgradeType;

    [SerializeField]
    private Renderer outlineEffect;

    private Material buttonOutlineMaterial;

    [SerializeField] 
    private GameObject upgradeButton;

    [SerializeField]
    private AnimationCurve selectAnimCurve;

    [Header("Spell Icon Outline Materials")]
    [SerializeField]
    private Material unselectedSpellIconMaterial;

    [SerializeField]
    private Material selectedSpellIconMaterial;

    [SerializeField]
    private Material selectedSpellIconMaterialRainbow;

    [SerializeField]
    private Text spellLevelText;

    [SerializeField]
    private Text spellUpgradeCostText;

    [Header("Upgrade Prices")]
    [SerializeField]
    private int []upgradeCostsArray = new int[10];

    private UpgradeButtonsManager upgradeButtonsManager;

    private Color originalOutlineColor;

    /// <summary>
    /// While this is true, hover scaling of the icon is skipped, so the selected size is kept.
    /// </summary>
    private bool selected = false;

    private Vector3 upgradeHoverScaleChangeVector;

    private Vector3 hoverScaleChangeVector;

    private Vector3 upgradeButtonOriginalScale;
    private Vector3 iconButtonOriginalScale;



    /// <summary>
    /// InitializeUpgradeButton must run before anything that uses the manager or the cached scales.
    /// </summary>
    void Start()
    {
        InitializeUpgradeButton();

        if (selected)
            ActivateSelectOutlineEffects();
    }




    // NOTE: also updates UI text elements
    private void InitializeUpgradeButton()
    {
        upgradeButtonsManager = FindObjectOfType<UpgradeButtonsManager>();


        // Renderer.material returns this renderer's own material instance, so reading it does not
        // touch the shared asset.
        buttonOutlineMaterial = outlineEffect.material;

        upgradeButtonOriginalScale = upgradeButton.transform.localScale;
        iconButtonOriginalScale = transform.localScale;

        // The upgrade button grows to this on hover; a selected icon grows from its own size.
        upgradeHoverScaleChangeVector = upgradeButtonOriginalScale * selectedScale;

        // Hover size is relative to the icon's starting scale: 1.05 times by default.
        hoverScaleChangeVector = iconButtonOriginalScale * hoverScale;

        originalOutlineColor = buttonOutlineMaterial.GetColor("_OutlineColor");

        UpdateUpgradeCostText();
        UpdateSpellLevelText(upgradeLevel);
    }


    /// <summary>
    /// Clicking an icon that is already selected does nothing.
    /// </summary>
    public void SpellIconClicked()
    {
        if (!selected)
        {
            selected = true;


            // Every valid case passes the same enum value. The default branch only logs when the
            // value is outside the enum.
            switch (upgradeType)
            {
                case UpgradeType.FireBall:
                    upgradeButtonsManager.StartNewSpellSelectAction((int)upgradeType);
                    break;

                case UpgradeType.ThunderBolt:
                    upgradeButtonsManager.StartNewSpellSelectAction((int)upgradeType);
                    break;

                case UpgradeType.FrostLance:
                    upgradeButtonsManager.StartNewSpellSelectAction((int)upgradeType);
                    break;

                default:
                    Debug.LogWarning("Invalid Upgrade type found in UpgradeButton switch stmt.. got value: " + (int)upgradeType);
                    break;
            }

            StartSelectAnimation();
        }
    }



    /// <summary>
    /// Hover is ignored while the icon is selected, so it can't undo the selection scale.
    /// </summary>
    public void ScaleUpIconButton()
    {
        if (!selected)
            transform.DOScale(hoverScaleChangeVector, animationTime).SetUpdate(true).SetEase(Ease.OutCubic);
    }

    public void ScaleDownIconButton()
    {
        if (!selected)
            transform.DOScale(iconButtonOriginalScale, animationTime).SetUpdate(true).SetEase(Ease.OutCubic);
    }

    public void ScaleUpUpgradeButton()
    {
        // There is nothing to buy at max level, and this guard also keeps the cost lookup in
        // range.
        if (upgradeLevel > 9)
            return;

        // The button grows only when the player can afford the next level.
        if (upgradeButtonsManager.CanUpgrade(upgradeCostsArray[upgradeLevel]) == true)
            upgradeButton.transform.DOScale(upgradeHoverScaleChangeVector, animationTime).SetUpdate(true).SetEase(Ease.OutCubic);
    }

    public void ScaleDownUpgradeButton()
    {
        upgradeButton.transform.DOScale(upgradeButtonOriginalScale, animationTime).SetUpdate(true).SetEase(Ease.OutCubic);
    }




    private void StartSelectAnimation()
    {
        selected = true;


        // Stops any running hover tween first, so it can't keep scaling after the select tween
        // starts.
        transform.DOKill();
        transform.DOScale(iconButtonOriginalScale * selectedScale, selectedAnimationTime).SetUpdate(true).SetEase(selectAnimCurve);
        ActivateSelectOutlineEffects();
    }

    private void ActivateSelectOutlineEffects()
    {
        if (upgradeLevel > 9)
            outlineEffect.material = selectedSpellIconMaterialRainbow;
        else
            outlineEffect.material = selectedSpellIconMaterial;

        Debug.Log("Activated SELECTED! Outline effects");
    }

    /// <summary>
    /// The manager calls this on every button that wasn't chosen, including ones never selected.
    /// Only a selected icon is tweened back, but every one gets the unselected outline.
    /// </summary>
    private void ActivateUnselectAnimation()
    {
        // A selected icon shrinks back to its original scale.
        if (selected)
            transform.DOScale(iconButtonOriginalScale, animationTime).SetUpdate(true).SetEase(Ease.OutCubic);

        selected = false;

        outlineEffect.material = unselectedSpellIconMaterial;

        Debug.Log("Activated UNSELECT Outline effects");
    }


    public void SelectSpell()
    {
        StartSelectAnimation();
    }

    public void UnselectSpell()
    {
        ActivateUnselectAnimation();
    }




    public void UpgradeButtonClicked()
    {
        if (upgradeLevel > 9)
            return;

        // The manager is given the new level (current + 1) and the spell index, and the local
        // level rises only if it reports success. For example, at level 3 the price is
        // upgradeCostsArray[3] and PlayerStats gets level 4.
        if (upgradeButtonsManager.PurchaseUpgrade(upgradeCostsArray[upgradeLevel], upgradeLevel + 1, (int)upgradeType) == true)   // upgrade successfull
        {
            upgradeLevel++;

            UpdateSpellLevelText(upgradeLevel);
            UpdateUpgradeCostText();

            
            // At level 10 the button is disabled and shrunk back, because no further hover will
            // scale it.
            if (upgradeLevel > 9)
            {
                upgradeButton.GetComponent<Button>().interactable = false;

                upgradeButton.transform.DOScale(upgradeButtonOriginalScale, animationTime).SetUpdate(true).SetEase(Ease.OutCubic);
            }
        }
    }




    public void UpdateSpellLevelText(int level)
    {
        spellLevelText.text = level.ToString();


        // update the outline material for 10 level
        if (level >= 10 && selected == true)
            outlineEffect.material = selectedSpellIconMaterialRainbow;
    }

    public void UpdateUpgradeCostText()
    {
        if (upgradeLevel > 9)
        {
            spellUpgradeCostText.text = "-";
            return;
        }

        spellUpgradeCostText.text = upgradeCostsArray[upgradeLevel].ToString();
    }


    /// <summary>
    /// The button is disabled when maxed, or when the currency would go negative. For example, 40
    /// souls against a price of 50 gives -10, so it is disabled.
    /// </summary>
    public void UpdateButtonInteractionFromCost(int playerCurrencyAmount)
    {

        if (upgradeLevel > 9)
        {
            upgradeButton.GetComponent<Button>().interactable = false;
            return;
        }

        if ((playerCurrencyAmount - upgradeCostsArray[upgradeLevel]) < 0)
        {
            upgradeButton.GetComponent<Button>().interactable = false;
            return;
        }


        upgradeButton.GetComponent<Button>().interactable = true; // button is now be interactable
    }


    public void UpdateUpgradeLevel(int spellLevel)
    {
        // Values outside 0..10 are ignored and leave the level and labels unchanged.
        if (spellLevel >= 0 && spellLevel <= 10)
        {
            upgradeLevel = spellLevel;

            UpdateUpgradeCostText();
            UpdateSpellLevelText(upgradeLevel);    
        }
    }

}
