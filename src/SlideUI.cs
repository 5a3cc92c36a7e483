/*
 * Moves a RectTransform between its starting local position and endPos over one second: SlideDown
 * moves toward endPos and SlideUp returns to the start. Each coroutine uses elapsed seconds
 * directly as the lerp fraction and stops once it reaches 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlideUI : MonoBehaviour
{
    RectTransform rt;
    Vector3 initPos;
    [SerializeField] Vector3 endPos;
    [SerializeField] ScreenFade cutsceneFade;
    void Start()
    {
        rt=GetComponent<RectTransform>();
        initPos=rt.localPosition;
    }


    public void SlideUp() {
        Debug.Log("Sliding UI up");
        StartCoroutine(SlideUpCall());
    }
    public void SlideDown() {
        Debug.Log("Sliding UI down");
        StartCoroutine(SlideDownCall());
    }

    private IEnumerator SlideUpCall() { 
        float initTime=Time.time;
        float progress=0;
        while (progress<1){
            progress=Time.time-initTime;
            // Vector3.Lerp clamps the fraction, so the last frame past one second leaves the rect
            // exactly at its target.
            rt.localPosition=Vector3.Lerp(endPos,initPos,progress);
            yield return null;
        }
        yield return null;
    }
    private IEnumerator SlideDownCall() {
        float initTime=Time.time;
        float progress=0;
        while (progress<1){
            progress=Time.time-initTime;
            rt.localPosition=Vector3.Lerp(initPos,endPos,progress);
            yield return null;
        }
        yield return null;
    }
}
