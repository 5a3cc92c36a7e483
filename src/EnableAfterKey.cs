/*
 * Steps through a list of text objects one at a time. Update shows each one and holds it until its
 * own wait from timeToWaitForInput has passed. Once input is allowed, a continue indicator
 * appears, and pressing Space hides the current text, advances iter and, after timeBetweenLoads,
 * lets Update show the next one. The two coroutines set textShown and continueAllowed, giving the
 * order show, wait, accept Space, pause, show next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnableAfterKey : MonoBehaviour
{
    [SerializeField] private List<GameObject> textToEnable;
    [SerializeField] private List<float> timeToWaitForInput; //First time must be 0
    [SerializeField] private Text textToIndicateContinue;
    [SerializeField] private float timeBetweenLoads;
    private int iter=0;

    private bool textShown;

    private bool continueAllowed;
    private bool continueIndicatorShown;

    void Start()
    {
        // A mismatch only logs a warning, and the shorter list decides how many texts are shown.
        if (textToEnable.Count!=timeToWaitForInput.Count) {
            Debug.LogWarning("TextArray and TimeArray mismatch");
        }
        textToIndicateContinue.enabled=false;
    }


    void Update()
    {

        if (!textShown)
        {
            continueIndicatorShown = false;
            textToIndicateContinue.enabled = false;
            // Both lists are checked because their lengths may differ; showing stops when either
            // runs out.
            if (iter < textToEnable.Count && iter < timeToWaitForInput.Count)
            {
                textToEnable[iter].SetActive(true);
                StartCoroutine(
                WaitToEnableInput(timeToWaitForInput[iter]));
                textShown=true;
            }
            
        }
        else
        {
            if (continueAllowed) {
                if (!continueIndicatorShown) {
                    textToIndicateContinue.enabled = true;
                    continueIndicatorShown = false;
                }
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    continueIndicatorShown = true;
                    textToIndicateContinue.enabled = false;
                    StartCoroutine(WaitBetweenLoading());

                }
            }
        }

        
    }

    private IEnumerator WaitBetweenLoading()
    {
        // Input is closed until the next text's wait ends, so a second Space press in this wait
        // skips no text.
        continueAllowed = false;
        textToEnable[iter++].SetActive(false);
        yield return new WaitForSeconds(timeBetweenLoads);
        textShown = false;
    }

    private IEnumerator WaitToEnableInput(float time)
    {
        continueAllowed=false;
        yield return new WaitForSeconds(time);
        continueAllowed = true;
    }
}
