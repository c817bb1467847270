/*
 * Destroys its own GameObject after a delay, either the inspector's timeTillDestroy or a time the
 * caller passes. Nothing happens until one of the two public methods starts a timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleDestroy : MonoBehaviour
{
    [SerializeField]private float timeTillDestroy = 5f;
    
    public void DestroyAfterTime()
    {
        StartCoroutine(TimerDestroyUsingSetTime());
    }

    public void DestroyAfterCertainTime(float time)
    {
        // Each call starts its own timer; the first to finish destroys the object, which also
        // stops any others.
        StartCoroutine(TimerDestroyAfterSetTime(time));
    }
    
    //using set time
    private IEnumerator TimerDestroyUsingSetTime()
    {
        yield return new WaitForSeconds(timeTillDestroy);
        Destroy(gameObject);
    }
    //entering a specific time
    private IEnumerator TimerDestroyAfterSetTime(float t)
    {
        yield return new WaitForSeconds(t);
        Destroy(gameObject);
    }
}
