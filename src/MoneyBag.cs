/*
 * A pickup that grows to scale 100 over one second. When the player enters its trigger, it adds
 * money to PlayerStats, refreshes the money text and destroys itself.
 */
using UnityEngine;

using DG.Tweening;

public class MoneyBag : MonoBehaviour
{
    public int money = 10;

    private void Start()
    {
        transform.DOScale(new Vector3(100, 100, 100), 1);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("money bag collided with: " + other.gameObject.tag);
        if (other.gameObject.CompareTag("Player"))
        {
            // Money is added only when a UIManager exists, but the bag is destroyed either way.
            if(FindObjectOfType<UIManager>() != null)
            {
                Debug.Log("Added " + money + " to player");
                PlayerStats.AddDemonSouls(money);

                FindObjectOfType<UIManager>().UpdateMoneyText();
            }
            else
            {
                Debug.LogWarning("No UI Manager Found");
            }
            Destroy(gameObject);
        }
    }
}
