/*
 * Pulls nearby physics objects toward the well and runs the well's growth and lifetime. On Start
 * it finds every collider in a sphere of gravityWellRadius, and each one that has a Rigidbody and
 * is not tagged Player gets an impulse toward the centre. The scan and pull run again 0.2 s and
 * 0.3 s after Start, so objects still in range can be pulled up to three times and late arrivals
 * are caught too. At the same time the well scales up; when that ends it waits wellLifetime and
 * hands off to GravityWellDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GravityWellSuk : MonoBehaviour
{
    [SerializeField] private float gravityWellRadius = 5f;
    [SerializeField] private float gravityPullForce = 2.5f;
    /// <summary>
    /// Overwritten by each of the three scans; it only ever holds the result of the latest one.
    /// </summary>
    [SerializeField] private Collider[] collidersToBeSucked;

    [SerializeField] private float wellLifetime = 2f;
    [SerializeField] private float wellFinalScale = 1f;
    [SerializeField] private float scaleUpTime = 1f;
    [SerializeField] private AnimationCurve wellScaleUpCurve;

    // Start is called before the first frame update
    void Start()
    {
        // suck objects in the center
        collidersToBeSucked = FindObjectsInRadius(gravityWellRadius);
        PullObjects();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private Collider[] FindObjectsInRadius(float radius)
    {
        return Physics.OverlapSphere(transform.position, radius);
    }

    private void PullObjects()
    {
        foreach (Collider col in collidersToBeSucked)
        {
            if (col.gameObject.GetComponent<Rigidbody>() != null)
            {
                if (!col.gameObject.CompareTag("Player"))
                {
                    Debug.Log("Pulled " + col.gameObject.name + ", its tag is " + col.gameObject.tag);
                    Rigidbody colBody = col.gameObject.GetComponent<Rigidbody>();
                    // Normalising makes the impulse size gravityPullForce at any distance, so
                    // objects 1 or 5 units away get the same 2.5 impulse; an object exactly at the
                    // centre gets a zero vector and no pull.
                    Vector3 dir = (this.transform.position - col.gameObject.transform.position).normalized;
                    // Impulse mode applies the whole force at once and divides it by mass, so
                    // heavier bodies move less.
                    colBody.AddForce(dir * gravityPullForce, ForceMode.Impulse);
                }  
            }
        }
        // With the defaults the well lives about 1 s growing + 2 s waiting + 0.75 s shrinking in
        // GravityWellDestroy, 3.75 s in all.
        this.transform.DOScale(this.wellFinalScale, this.scaleUpTime).SetEase(this.wellScaleUpCurve).OnComplete(() =>
        {
            StartCoroutine(WellLifeTime());
        });
        // Both extra pulls start together here, so their delays count from Start and are not
        // chained: 0.2 s and 0.3 s, not 0.2 s and 0.5 s.
        StartCoroutine(SecondSuck());
        StartCoroutine(ThirdSuck());
    }

    private IEnumerator WellLifeTime()
    {
        yield return new WaitForSeconds(wellLifetime);
        // Needs a GravityWellDestroy on the same GameObject.
        GetComponent<GravityWellDestroy>().StartDestructionOfWell();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        // Shows the pull radius in the editor only.
        Gizmos.DrawWireSphere(this.transform.position, gravityWellRadius);
    }

    private IEnumerator SecondSuck()
    {
        yield return new WaitForSeconds(.2f);

        collidersToBeSucked = FindObjectsInRadius(gravityWellRadius);
        foreach (Collider col in collidersToBeSucked)
        {
            if (col.gameObject.GetComponent<Rigidbody>() != null)
            {
                if (!col.gameObject.CompareTag("Player"))
                {
                    Debug.Log("Pulled " + col.gameObject.name + ", its tag is " + col.gameObject.tag);
                    Rigidbody colBody = col.gameObject.GetComponent<Rigidbody>();
                    Vector3 dir = (this.transform.position - col.gameObject.transform.position).normalized;
                    colBody.AddForce(dir * gravityPullForce, ForceMode.Impulse);
                }
            }
        }
    }

    private IEnumerator ThirdSuck()
    {
        yield return new WaitForSeconds(.3f);

        collidersToBeSucked = FindObjectsInRadius(gravityWellRadius);
        foreach (Collider col in collidersToBeSucked)
        {
            if (col.gameObject.GetComponent<Rigidbody>() != null)
            {
                if (!col.gameObject.CompareTag("Player"))
                {
                    Debug.Log("Pulled " + col.gameObject.name + ", its tag is " + col.gameObject.tag);
                    Rigidbody colBody = col.gameObject.GetComponent<Rigidbody>();
                    Vector3 dir = (this.transform.position - col.gameObject.transform.position).normalized;
                    colBody.AddForce(dir * gravityPullForce, ForceMode.Impulse);
                }
            }
        }
    }
}
