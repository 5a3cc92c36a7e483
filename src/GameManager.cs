using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChangeEvent
{
    public string newLevel;

    public LevelChangeEvent(string newLevel)
    {
        this.newLevel = newLevel;
    }
}

public class GameManager : MonoBehaviour
{
    [SerializeField] private ScreenFade screenFade;

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ChangeLevel(string level)
    {
        StartCoroutine(LoadLevel(level));
    }

    /// <summary>
    /// Listeners get LevelChangeEvent before the fade starts, so the pause menu is reset while the
    /// old scene is still shown.
    /// </summary>
    private IEnumerator LoadLevel(string level)
    {
        if (level == "MainMenu")
        {
            // Returning to the main menu tells persistent objects to be destroyed on the load.
            PersistentObject.destroyOnLevelChange = true;
        }
        
        EventBus.Publish(new LevelChangeEvent(level));
        // The cursor is freed after the event, as the pause menu locks it again on a level change.
        if (level == "MainMenu") Cursor.lockState = CursorLockMode.None;
        // Without a ScreenFade the scene loads at once with no fade.
        if (screenFade != null) yield return screenFade.TransitionColor(Color.clear, Color.black, screenFade.fadeTime);
        SceneManager.LoadScene(level);
    }
}
