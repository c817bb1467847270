/*
 * Removes a barrier after a delay, either the inspector's barrierLifeTime or a time the caller
 * passes. When the delay ends it shrinks the object to zero and fades its child light over
 * scaleDownTime. Halfway through the shrink it spawns destruction particles, which time themselves
 * out through ParticleDestroy. When the scale tween completes, the barrier's GameObject is
 * destroyed.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldDestroyTimer : MonoBehaviour
{
    [SerializeField] private float barrierLifeTime = 5f;
    [SerializeField] private float scaleDownTime = 1f;
    [SerializeField] private AnimationCurve barrierScaleDownCurve;
    [SerializeField] private GameObject barrierDestroyParticles;
    
    public void DestroyAfterTime()
    {
        StartCoroutine(TimerDestroyUsingSetTime());
    }

    public void DestroyAfterCertainTime(float time)
    {
        StartCoroutine(TimerDestroyAfterSetTime(time));
    }

    //using set time
    private IEnumerator TimerDestroyUsingSetTime()
    {
        yield return new WaitForSeconds(barrierLifeTime);
        transform.DOScale(0f, scaleDownTime).SetEase(barrierScaleDownCurve).OnComplete(DeathActions);
        // GetComponentInChildren also searches this object itself; a Light must exist there or
        // below it, or this line throws.
        GetComponentInChildren<Light>().DOIntensity(0f, scaleDownTime).SetEase(Ease.Linear);

        // Started on this object; it finishes before the destroy because half of scaleDownTime is
        // shorter than the whole tween.
        StartCoroutine(CreateParticles());
    }

    //entering a specific time
    private IEnumerator TimerDestroyAfterSetTime(float t)
    {
        yield return new WaitForSeconds(t);
        transform.DOScale(0f, scaleDownTime).SetEase(barrierScaleDownCurve).OnComplete(DeathActions);
        GetComponentInChildren<Light>().DOIntensity(0f, scaleDownTime).SetEase(Ease.Linear);
        StartCoroutine(CreateParticles());
    }

    private void DeathActions()
    {
        Debug.Log("Doing shield particle death actions");
        Destroy(this.gameObject);
    }

    private IEnumerator CreateParticles()
    {
        // With scaleDownTime 1 the particles appear 0.5 s into the shrink, half a unit above the
        // barrier's position.
        yield return new WaitForSeconds(scaleDownTime/2);
        // The particle prefab needs a ParticleDestroy component; its own inspector time decides
        // how long it lives.
        Instantiate(barrierDestroyParticles, this.transform.position + new Vector3(0f,.5f,0f), transform.rotation).GetComponent<ParticleDestroy>().DestroyAfterTime();
    }
}
