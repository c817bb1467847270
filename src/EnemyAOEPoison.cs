/*
 * A short-lived poison area that damages a player standing inside it once per tick and destroys
 * itself after duration seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAOEPoison : MonoBehaviour
{
    [SerializeField] float damage = 1f;
    [SerializeField] float damageTickRate = 0.5f;
    [SerializeField] float duration = 2.5f;
    bool readyToDamage = true;
    Coroutine coroutine;


    void Awake(){
        StartCoroutine("DestroyAfterTime");
    }

    IEnumerator DestroyAfterTime()
    {
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Player") && readyToDamage){
            if(coroutine != null){
                StopCoroutine(coroutine);
            }
            // readyToDamage stays false until the pending tick lands, so only one tick is queued
            // at a time, giving 1 damage about every 0.5 s by default. A waiting tick still lands
            // after the player leaves.
            coroutine = StartCoroutine(DelayedDamage(other));
            readyToDamage = false;
        }
    }

    IEnumerator DelayedDamage(Collider other){
        yield return new WaitForSeconds(damageTickRate);
        other.GetComponent<PlayerManager>().TakeDamage(damage);
        readyToDamage = true;
    }
}
