/*
 * Keeps the player's health in a static field seeded from PlayerStats.health in Start, so other
 * scripts such as UIManager can read it directly. AddHealth and TakeDamage change it and send
 * health / 100 to the UI bar. Every frame Update checks for zero or less, then wipes the saved
 * player data and loads the Gameover scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it holds one value for all instances and keeps it between scenes until the next
    /// Start overwrites it.
    /// </summary>
    public static float health;
    [SerializeField] private float maxHealth = 100f;
    [SerializeField] private ParticleSystem playerHealthParticles;

    [SerializeField]private GameObject uiLevelCanvas;
    
    private UIManager uiManager;
    [SerializeField]private AudioClip healSFX;
    private AudioSource source;
    
    
    void Start()
    {
        source = GetComponent<AudioSource>();
        health = PlayerStats.health;
        uiManager = uiLevelCanvas.GetComponent<UIManager>();
    }

    void Update()
    {
        if (health <= 0)
        {
            PlayerStats.DeletePlayerData();
            SceneManager.LoadScene("Gameover");
        }
    }

    public void AddHealth(float healthAmount)
    {
        source.PlayOneShot(healSFX);
        health += healthAmount;
        if (uiManager == null)
        {
            Debug.LogError("uiManager not set!!!");
        }
        // The bar expects a 0–1 fraction: health 85 sends 0.85, while health above 100 sends more
        // than 1, which UIManager rejects and leaves the bar unchanged.
        uiManager.UpdateHealthBar(health / 100f);
        playerHealthParticles.Play();
        Debug.Log("Drained health from enemy");
    }
    public void TakeDamage(float amount)
    {
        Debug.Log(string.Format("Player took {0} damage.", amount));
        health -= amount;
        uiManager.UpdateHealthBar(health/100f);
    }
}
