/*
 * Queues scene transitions that pass through an intermediate cutscene scene; each event names the
 * cutscene and the scene after it. Both loads read the first queued event, and it is removed only
 * after the second load. TransitionToIntermediate must therefore come before
 * TransitionToNextScene, and the queue must not be empty, since First throws on an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutsceneEvent
{
    public string intermediateSceneToLoad;
    public string nextSceneToLoad;

    public CutsceneEvent(string intermediateSceneToLoad, string nextSceneToLoad)
    {
        this.intermediateSceneToLoad = intermediateSceneToLoad;
        this.nextSceneToLoad = nextSceneToLoad;
    }
}

public static class CutsceneManager
{
    private static List<CutsceneEvent> queue = new List<CutsceneEvent>();

    public static void QueueTransition(CutsceneEvent cutsceneEvent)
    {
        queue.Add(cutsceneEvent);
    }

    public static void TransitionToIntermediate()
    {
        SceneManager.LoadScene(queue.First().intermediateSceneToLoad);
    }
    
    public static void TransitionToNextScene()
    {
        SceneManager.LoadScene(queue.First().nextSceneToLoad);
        // The event just used is removed so the next queued transition becomes first.
        queue.Remove(queue.First());
    }
}
