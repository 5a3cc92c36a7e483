/*
 * Single pause controller reached through Instance, for example by Control's pause input. Pause
 * freezes scaled time, shows the menu, frees the cursor and blocks interaction, and Resume
 * reverses each of these. A LevelChangeEvent always resumes, which locks the cursor, so
 * GameManager unlocks it again after publishing when going to the main menu.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    public GameObject pauseMenu;
    [SerializeField] private Interaction interaction;
    public bool isPaused;
    
    public static PauseManager Instance { get; private set; }
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Only the first instance is kept; any later one is removed together with its whole
            // GameObject.
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        EventBus.Subscribe<LevelChangeEvent>(OnLevelChange);
    }
    
    private void OnLevelChange(LevelChangeEvent levelChangeEvent)
    {
        // Time.timeScale is global and survives scene loads, so resuming here keeps a level from
        // starting frozen.
        Resume();
    }
    
    public void Pause()
    {
        // Zero time scale halts physics and scaled waits, but Update still runs, so input such as
        // unpausing keeps working.
        Time.timeScale = 0f;
        
        pauseMenu.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        
        interaction.allow = false;
        
        isPaused = true;
    }
    
    public void Resume()
    {
        Time.timeScale = 1f;
        
        pauseMenu.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        
        interaction.allow = true;
        
        isPaused = false;
    }

    public void Toggle()
    {
        if (isPaused)
            Resume();
        else
            Pause();

    }
}
