/*
 * Shrinks the well to zero scale over scaleDownTime with a DOTween tween shaped by the curve, then
 * destroys the GameObject when the tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class GravityWellDestroy : MonoBehaviour
{
    [SerializeField] private float gravityWellLifetime = 2f;
    [SerializeField] private float scaleDownTime = .75f;
    [SerializeField] private AnimationCurve gravityWellScaleDownCurve;
    
    public void StartDestructionOfWell()
    {
        // GravityWellSuk calls this on the same object once the well's lifetime ends.
        transform.DOScale(0f, scaleDownTime).SetEase(gravityWellScaleDownCurve).OnComplete(DestroyWell);
    }

    private void DestroyWell()
    {
        Destroy(this.gameObject);
    }
}
