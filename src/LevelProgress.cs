using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelProgress : MonoBehaviour
{
    [SerializeField] private float timeToTransition = 1f;
    [SerializeField] private string sceneToLoad;
    [SerializeField] private string intermediateSceneToLoad;
    [SerializeField] private ScreenFade screenFade;
    private bool leaving;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !leaving)
        {
            leaving = true;
            screenFade.FadeToBlack();
            StartCoroutine(WaitToTransition());
        }
    }

    /// <summary>
    /// Fires on the first player entry only, so re-entering the trigger before the scene changes
    /// queues no other transition.
    /// </summary>
    private IEnumerator WaitToTransition() {
        Destroy(GameObject.Find("BackgroundMusic"));
        yield return new WaitForSeconds(timeToTransition);
        // The intermediate cutscene scene loads first and the target level is queued to follow it.
        CutsceneManager.QueueTransition(new CutsceneEvent(intermediateSceneToLoad, sceneToLoad));
        CutsceneManager.TransitionToIntermediate();
    }
}
