/*
 * Loads saved player data and fades the menu in from black. Its buttons fade back to black before
 * loading the next build index or quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    //Fields
    [SerializeField] private float fadeToBlackTime = 1f;
    [SerializeField] private Image fadePanel;

    // Methods
    private void Awake()
    {
        PlayerStats.LoadData();
        fadePanel.gameObject.SetActive(true);
        fadePanel.color = new Color(0f,0f,0f,1);
        // The fade-in lasts half a second longer than the fade-out, and the panel is hidden once
        // it is clear.
        fadePanel.DOFade(0f, fadeToBlackTime + 0.5f).OnComplete(() => fadePanel.gameObject.SetActive(false));
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    public void PlayGame()
    {
        fadePanel.gameObject.SetActive(true);
        // The scene loads only after the fade completes.
        fadePanel.DOFade(1f, fadeToBlackTime).OnComplete(LoadUpgradeScene);
    }

    private void LoadUpgradeScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void QuitGame()
    {
        Debug.Log("QUIT!");

        fadePanel.gameObject.SetActive(true);
        fadePanel.DOFade(1f, fadeToBlackTime).OnComplete(()=>Application.Quit());
    }
}
