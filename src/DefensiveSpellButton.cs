/*
 * An icon button for one defensive spell that scales on hover and on selection and swaps its
 * outline material. A click on an unselected button sends its DefensiveSpellType as an int to the
 * DefSpellButtonsManager, which then calls SelectSpell or UnselectSpell on every button, including
 * this one. All tweens use SetUpdate(true), so they play even when Time.timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;

public class DefensiveSpellButton : MonoBehaviour
{
    /// <summary>
    /// The enum order sets the ints sent to the manager: Blink 0, Barrier 1, GravityWell 2, Drain
    /// 3, the same values PlayerStats.defensiveSpell uses.
    /// </summary>
    public enum DefensiveSpellType
    {
        Blink,
        Barrier,
        GravityWell,
        Drain
    }

    [SerializeField]
    private AnimationCurve selectAnimCurve;
    [Header("Button Animation Settings")]
    [SerializeField]
    private float selectedScale = 1.1f;
    [SerializeField]
    private float selectedAnimationTime = 0.15f;
    [SerializeField]
    private float hoverScale = 1.05f;
    [SerializeField]
    private float hoverAnimationTime = 0.25f;

    [Header("Defensive Spell Outline")]
    [SerializeField]
    private Renderer outlineEffect;

    [Header("Defensive Spell Button Outline Materials")]
    [SerializeField]
    private Material unselectedSpellIconMaterial;
    [SerializeField]
    private Material selectedSpellIconMaterial;
    
    [Header("Defensive Spell Type")]
    [SerializeField]
    private DefensiveSpellType defSpellType;

    /// <summary>
    /// Captured in Start before any tween; both target scales are multiples of it, so (1, 1, 1)
    /// gives 1.1 when selected and 1.05 on hover.
    /// </summary>
    private Vector3 defSpellButtonOriginalScale;
    private Vector3 selectedScaleChangeVector;
    private Vector3 hoverScaleChangeVector;

    private DefSpellButtonsManager defSpellButtonsManager;

    /// <summary>
    /// Blocks hover tweens and repeat clicks while true; a click or SelectSpell sets it, and only
    /// UnselectSpell clears it.
    /// </summary>
    private bool selected = false;

    // Start is called before the first frame update
    void Start()
    {
        InitializeDefSpellButton();
    }

    private void InitializeDefSpellButton()
    {
        defSpellButtonsManager = FindObjectOfType<DefSpellButtonsManager>();

        defSpellButtonOriginalScale = transform.localScale;
        selectedScaleChangeVector = defSpellButtonOriginalScale * selectedScale;
        hoverScaleChangeVector = defSpellButtonOriginalScale * hoverScale;
    }

    public void DefSpellButtonClicked()
    {
        Debug.Log("Defensive Spell Button Clicked");
        // A second click on a button that is already selected does nothing.
        if(selected == false)
        {
            selected = true;

            // Every case passes its own enum value as an int. The manager then calls SelectSpell
            // on this button, so the select animation starts once there and again below, where
            // DOKill restarts it.
            switch(defSpellType)
            {
                case DefensiveSpellType.Blink:
                    defSpellButtonsManager.StartDefSpellSelectAction((int)DefensiveSpellType.Blink);
                    break;
                case DefensiveSpellType.Barrier:
                    defSpellButtonsManager.StartDefSpellSelectAction((int)DefensiveSpellType.Barrier);
                    break;
                case DefensiveSpellType.GravityWell:
                    defSpellButtonsManager.StartDefSpellSelectAction((int)DefensiveSpellType.GravityWell);
                    break;
                case DefensiveSpellType.Drain:
                    defSpellButtonsManager.StartDefSpellSelectAction((int)DefensiveSpellType.Drain);
                    break;
                default:
                    break;
            }

            StartSelectAnimation();
        }
    }

    private void StartSelectAnimation()
    {
        Debug.Log("Changed Material of button to selected");
        // A hover tween still running would otherwise end after this one and keep its scale.
        transform.DOKill();
        transform.DOScale(selectedScaleChangeVector, selectedAnimationTime)
            .SetEase(selectAnimCurve)
            .SetUpdate(true);                                               // ignore timescale

        outlineEffect.material = selectedSpellIconMaterial;
    }

    /// <summary>
    /// Only the material changes here; UnselectSpell scales a selected button back.
    /// </summary>
    private void StartUnselectAnimation()
    {
        Debug.Log("Changed Material of button to UNSELECTED");
        outlineEffect.material = unselectedSpellIconMaterial;
    }

    public void SelectSpell()
    {
        selected = true;
        StartSelectAnimation();
    }

    public void UnselectSpell()
    {
        // A selected button shrinks back to its original scale.
        if (selected)
        {
            // Only a selected button shrinks here; an unselected one keeps any hover scale until
            // ScaleDownIconButton restores it.
            transform.DOScale(defSpellButtonOriginalScale, hoverAnimationTime)
                .SetEase(Ease.OutCubic)
                .SetUpdate(true);                                           // ignore timescale
        }
        selected = false;
        StartUnselectAnimation();
    }

    /// <summary>
    /// Hover handlers; both skip a selected button so it keeps its selected scale.
    /// </summary>
    public void ScaleUpIconButton()
    {
        if(selected == false)
        {
            transform.DOScale(hoverScaleChangeVector, hoverAnimationTime)
                .SetEase(Ease.OutCubic)
                .SetUpdate(true);                                           // ignore timescale
        }
    }

    public void ScaleDownIconButton()
    {
        if(selected == false)
        {
            transform.DOScale(defSpellButtonOriginalScale, hoverAnimationTime)
                .SetEase(Ease.OutCubic)
                .SetUpdate(true);                                           // ignore timescale
        }
    }
}
