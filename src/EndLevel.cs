/*
 * Runs the level exit. It fades the scene in from black, and when the player enters its trigger it
 * either flashes a key-required prompt for one second or, once the static isUnlocked flag is
 * raised elsewhere, disables player control and shows the end-of-level canvas. That canvas's
 * buttons call GoToNextLevel, which saves health and loads the next build index, or LeaveTower,
 * which loads the upgrade scene; both fade to black first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using TheFirstPerson;

public class EndLevel : MonoBehaviour
{
    [SerializeField] private float fadeToBlackTime = 1f;

    AudioSource source;
    [SerializeField] AudioClip clip;

    [SerializeField] GameObject endLeveCanvas;
    [SerializeField] GameObject keyRequiredPrompt;
    [SerializeField] GameObject keyFoundPrompt;
    [SerializeField] GameObject player;

    [Header("Scene Transition Settings")]
    [SerializeField]private Image fadePanel;
    /// <summary>
    /// A static keeps its value across scene loads, so Start clears it and an unlock never carries
    /// into the next level.
    /// </summary>
    public static bool isUnlocked;
    private bool once = true;
    // Start is called before the first frame update
    void Awake()
    {
        fadePanel.gameObject.SetActive(true);
        fadePanel.color = new Color(0f,0f,0f,1);
        // Fades out over fadeToBlackTime plus half a second, 1.5 s by default, then hides the
        // panel.
        fadePanel.DOFade(0f, fadeToBlackTime + 0.5f).OnComplete(() => fadePanel.gameObject.SetActive(false));
    }
    void Start()
    {
        isUnlocked = false;
        source = GetComponent<AudioSource>();
        endLeveCanvas.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(isUnlocked){
            keyFoundPrompt.SetActive(true);
        }
        // once limits the unlock sound to a single play, while the found prompt is re-shown every
        // frame.
        if(once && isUnlocked){
            once = false;
            source.PlayOneShot(clip);
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player")){
            if(isUnlocked){
                player.GetComponent<FPSController>().enabled = false;
                player.GetComponent<AttackSpellController>().enabled = false;
                player.GetComponentInChildren<BookSway>().enabled = false;
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                endLeveCanvas.SetActive(true);                
            }else{
                keyRequiredPrompt.SetActive(true);
                StartCoroutine(KeyRequiredPrompt());
            }
        }
    }

    IEnumerator KeyRequiredPrompt(){
        yield return new WaitForSeconds(1);
        keyRequiredPrompt.SetActive(false);
    }

    public void GoToNextLevel(){
        PlayerStats.health = PlayerManager.health;
        PlayerStats.SaveData();
        fadePanel.gameObject.SetActive(true);
        fadePanel.DOFade(1f, fadeToBlackTime).OnComplete(() => 
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1));
    }

    public void LeaveTower(){
        fadePanel.gameObject.SetActive(true);
        fadePanel.DOFade(1f, fadeToBlackTime).OnComplete(() => SceneManager.LoadScene("Upgrade Scene"));
    }
}
