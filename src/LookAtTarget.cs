using UnityEngine;

/// <summary>
/// Turns this object to face the camera only around the vertical axis.
/// </summary>
public class LookAtTarget : MonoBehaviour
{
    [SerializeField] private Transform target;
    private Vector3 targetPos;

    // Start is called before the first frame update
    void Start()
    {
        // Takes the first camera found, overriding any assigned target.
        target = FindObjectOfType<Camera>().transform;
        targetPos = Camera.main.WorldToScreenPoint(target.transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 lookPos = target.transform.position;
        // Keeping own height stops the object tilting up or down.
        lookPos.y = transform.position.y;
        transform.LookAt(lookPos);
    }
}
