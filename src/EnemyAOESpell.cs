/*
 * A lobbed enemy projectile that gets one impulse along its forward axis on Start, sized from its
 * distance to the player, and drops its splash object at each trigger contact.
 */
using UnityEngine;

public class EnemyAOESpell : MonoBehaviour
{

    [SerializeField] GameObject splashObj;
    Rigidbody rb;
    Transform player;

    /// <summary>
    /// Launch angle in degrees; converted to radians before it reaches Mathf.Sin.
    /// </summary>
    private const float PROJECTILE_ANGLE = 60;
    private const float GRAVITY = 9.81f;

    void OnValidate(){
        
    }
    void Awake(){
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        rb = GetComponent<Rigidbody>();
    }

    // Start is called before the first frame update
    void Start()
    {
        rb.AddForce(transform.forward * ComputeForceNeeded(), ForceMode.Impulse);
    }

    float ComputeForceNeeded(){
        // Uses the flat-ground range formula v = sqrt(d·g / sin 2θ) at 60° and then subtracts 1;
        // for d = 10, sqrt(98.1 / 0.866) ≈ 10.64, giving 9.64.
        return Mathf.Sqrt((Vector3.Distance(transform.position, player.position) * GRAVITY) / Mathf.Sin(PROJECTILE_ANGLE*2*Mathf.Deg2Rad)) - 1;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (splashObj!=null){
        Instantiate(splashObj, transform.position, transform.rotation);}

        if(!other.CompareTag("Player") && !other.CompareTag("Enemy")){
            Destroy(gameObject);
        }
    }
}
