using System.Collections.Generic;
using UnityEngine;

/*
 * [Collider Script that detects if the player's blink&dash spell will not be available due to close objects.]
 */
public class DashCollider : MonoBehaviour
{
    private bool closeToObject;

    [SerializeField]
    private List<GameObject> objectsThatAreTooClose;

    void Start()
    {
        closeToObject = false;
    }

    private void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        // Objects tagged Trigger never count as obstacles.
        if (other.CompareTag("Trigger"))                                    // ignore objects tagged as triggers
        {
            return;
        }

        objectsThatAreTooClose.Add(other.gameObject);                       // push into list of objects the player is close to

        closeToObject = true;
    }

    /// <summary>
    /// The flag clears only once every tracked object has left. Exits of untracked objects still
    /// run the count check.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (objectsThatAreTooClose.Contains(other.gameObject))
        {
            objectsThatAreTooClose.Remove(other.gameObject);
        }

        if (objectsThatAreTooClose.Count == 0)
        {
            closeToObject = false;
        }
    }

    public bool PlayerToCloseToObject()
    {
        if (closeToObject)
        {                                                                               // print error log of what objects are too close
            Debug.Log("objects That Are Too Close that are too close: ");
            // A copy is iterated because removing destroyed entries from the list being enumerated
            // would throw.
            foreach (GameObject go in new List<GameObject>(objectsThatAreTooClose))
            {
                if (go != null)
                {
                    Debug.Log(go.name + " is too close to player");
                }
                else
                {
                    objectsThatAreTooClose.Remove(go);
                }
            }
        }

        // The flag follows the tracked objects that are still there.
        closeToObject = objectsThatAreTooClose.Count > 0;

        return closeToObject;
    }
}
