/*
 * Queues a cutscene event that pairs the transition scene with the target level, then starts the
 * intermediate transition.
 */
using UnityEngine;

public class CallLevelLoad : MonoBehaviour
{   public static void LoadLevel(string transitionLevelName, string levelToLoad)
    {

        CutsceneManager.QueueTransition(new CutsceneEvent(transitionLevelName, levelToLoad));
        CutsceneManager.TransitionToIntermediate();
    }
}
