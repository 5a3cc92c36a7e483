/*
 * Slides the main and level-select menu panels together so the chosen panel moves to where the
 * current panel stood. SlideOverTime shifts both panels by the offset between the two panels over
 * speed seconds along the easing curve. It then snaps them to the end and records the new current
 * panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelManager : MonoBehaviour
{
    public GameObject mainPanel;
    public GameObject levelPanel;
    public float speed = 0.5f;
    public AnimationCurve curve = AnimationCurve.EaseInOut(0,0,1,1);
    private GameObject currentPanel; 

    public void Start() {
        currentPanel = mainPanel;
    }

    public void SlideTo(GameObject panel) {
        
        
        StartCoroutine(SlideOverTime(currentPanel,panel,speed));
        
        
    }
    IEnumerator SlideOverTime(GameObject from,GameObject to,float duration) {
        // For example, from at x 0 and to at x 800 gives an offset of -800, so both panels move
        // left by 800.
        Vector3 offset = from.transform.position-to.transform.position;
        Vector3 mainPosition = mainPanel.transform.position;
        Vector3 levelPosition = levelPanel.transform.position;
        
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {

            mainPanel.transform.position = Vector3.Lerp(mainPosition,mainPosition+offset,curve.Evaluate(elapsedTime/duration));
            levelPanel.transform.position = Vector3.Lerp(levelPosition,levelPosition+offset,curve.Evaluate(elapsedTime/duration));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            
        }
        // The end positions are set once the time is up, so the panels never stop short.
        mainPanel.transform.position = mainPosition+offset;
        levelPanel.transform.position = levelPosition+offset;
            currentPanel = to;
    }
}
