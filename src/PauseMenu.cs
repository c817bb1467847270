/*
 * Escape toggles pausing. Pause shows the menu, frees the cursor, turns off mouse look and slows
 * time to 0.01, and Resume undoes each step. Q quits and M loads scene 0, but only while paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TheFirstPerson;
public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can read it. Start clears it because a static keeps its value across
    /// scene loads.
    /// </summary>
    public static bool GameIsPaused = false;

    public GameObject pauseMenuUI;
    private FPSController fpcontroller;
    // Start is called before the first frame update
    void Start()
    {
        fpcontroller = FindObjectOfType<FPSController>();
        GameIsPaused = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameIsPaused){
                Cursor.lockState = CursorLockMode.Locked;
                Resume();
            }else{
                Cursor.lockState = CursorLockMode.None;
                Pause();
            }
        }
        if(Input.GetKeyDown(KeyCode.Q) && GameIsPaused){
            QuitGame();
        }
        if(Input.GetKeyDown(KeyCode.M) && GameIsPaused){
            LoadMenu();
        }
    }

    //Other methods are public for the button interface, 
    //Pause is private because it really isnt needed
    public void Resume(){
        fpcontroller.mouseLookEnabled = true;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
    }

    private void Pause()
    {
        fpcontroller.mouseLookEnabled = false;

        Cursor.lockState = CursorLockMode.None;
        pauseMenuUI.SetActive(true);
        Cursor.visible = true;
        // At 0.01, time still runs at one percent speed, so physics and scaled waits advance very
        // slowly rather than stopping.
        Time.timeScale = 0.01f;
        GameIsPaused = true;
    }

    public void LoadMenu(){
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // Time scale is restored before loading because it would otherwise carry into the next
        // scene.
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }

    public void QuitGame(){
        Debug.Log("Quitting menu");
        Application.Quit();
    }

}
