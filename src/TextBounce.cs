using UnityEngine;
using DG.Tweening;

public class TextBounce : MonoBehaviour
{
    public AnimationCurve animCurve;

    public float animTime = 0.5f;
    public float yMove = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        // Bobs between the starting world height and yMove above it, forever (-1 loops), reversing
        // each cycle.
        transform.DOMoveY(transform.position.y + yMove, animTime, false).SetLoops(-1, LoopType.Yoyo).SetEase(animCurve);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
