/*
 * When a Player-tagged object touches the key, by collision or by trigger, sets EndLevel's static
 * isUnlocked flag and destroys the key.
 */
using UnityEngine;

public class KeyPickUp : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            EndLevel.isUnlocked = true;
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            EndLevel.isUnlocked = true;
            Destroy(gameObject);
        }
    }
}
