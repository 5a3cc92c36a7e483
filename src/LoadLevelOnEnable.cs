/*
 * When enabled, loads the named scene at once; with an empty name it fades the screen and waits
 * out the fade before the cutscene manager moves on to its next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevelOnEnable : MonoBehaviour
{
    [SerializeField] private ScreenFade screenFade;
    public string levelName;

    private void OnEnable()
    {
        if (levelName != "") {
            SceneManager.LoadScene(levelName);
        }
        else {
            screenFade.FadeToBlack();
            StartCoroutine(WaitToLoad());
        }
    }

    private IEnumerator WaitToLoad() {
        // Waits the fade's delay plus its fade time before switching scenes.
        yield return new WaitForSeconds(screenFade.fadeDelay + screenFade.fadeTime);
        CutsceneManager.TransitionToNextScene();
    }
}
