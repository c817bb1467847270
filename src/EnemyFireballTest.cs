/*
 * An enemy fireball that flies on a single forward impulse while growing to fireballScale. It
 * damages a Player-tagged collider it touches and is destroyed on any trigger contact or after 10
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class EnemyFireballTest : MonoBehaviour
{
    [SerializeField] private AnimationCurve fireballSpawnAnim;
    [SerializeField] private float speed = 10f;
    [SerializeField] private float damage = 10f;
    private Rigidbody rb;

    [SerializeField] private Vector3 fireballScale = new Vector3(.5f,.5f,.5f);

    void Start()
    {
        StartCoroutine("DestroyAfterTime");
        rb = GetComponent<Rigidbody>();
        rb.AddForce(transform.forward * speed, ForceMode.Impulse);
        // DOScale tweens from the current scale over 0.4 s, using the curve as its easing.
        transform.DOScale(fireballScale, 0.4f).SetEase(fireballSpawnAnim);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator DestroyAfterTime()
    {
        yield return new WaitForSeconds(10f);
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 0)
            Destroy(gameObject);
            
        if(other.CompareTag("Player")){
            other.GetComponent<PlayerManager>().TakeDamage(damage);
        }

        Destroy(gameObject);
    }

}
