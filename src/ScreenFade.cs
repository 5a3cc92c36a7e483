/*
 * Fades a full-screen Image between black and clear, optionally fading in from black on start.
 * TransitionColor waits for the image to be cached, shows it and waits fadeDelay. It then lerps
 * the color until it equals the target and hides the image after a fade to clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFade : MonoBehaviour
{
    public float fadeTime = .5f;
    public float fadeDelay;
    [SerializeField]
    private bool startWithFade=true;

    private Image img;
    private void Start() {
        img=GetComponent<Image>();
        if (startWithFade) {
            FadeFromBlack();
        }
    }

    public void FadeFromBlack() {
        StartCoroutine(TransitionColor(Color.black,Color.clear,fadeTime));
    }

    public void FadeToBlack() {
        StartCoroutine(TransitionColor(Color.clear,Color.black,fadeTime));
    }
    public IEnumerator TransitionColor(Color startColor,Color endColor,float timeToFade) {
        while(img==null){
            yield return null;
        }
        img.enabled=true;
        yield return new WaitForSeconds(fadeDelay);
        
        float startTime=Time.time;
        // Color.Lerp clamps progress, so the loop ends once elapsed time reaches timeToFade and
        // the color lands exactly on endColor.
        while (img.color!=endColor) {
            float progress=(Time.time-startTime)/timeToFade;
            img.color=Color.Lerp(startColor,endColor,progress);
            yield return null;
        }
        if (img.color==Color.clear) {
            img.enabled=false;
        }
    }
}
