/*
 * Shows a toast banner with the active scene name on start and with the new level name on each
 * LevelChangeEvent. Toast sets the text, puts the banner at the hidden y of 400 and waits a
 * second. It then eases the banner down to -50 over half a second, holds it there for two seconds,
 * and pulls it back over 0.2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ToastManager : MonoBehaviour
{
    public AnimationCurve curve = AnimationCurve.EaseInOut(0,0,1,1);
    private RectTransform rectTransform;
    private Text text;
    private float retractToastPosition = 400f;
    private float expandToastPosition = -50f;

    void Start()
    {

        rectTransform=GetComponent<RectTransform>();
        text=transform.Find("ToastText").GetComponent<Text>();

        
        EventBus.Subscribe<LevelChangeEvent>(HandleEvent);
        StartCoroutine(Toast(SceneManager.GetActiveScene().name));
    }

    private void HandleEvent(LevelChangeEvent levelChangeEvent) {
        StartCoroutine(Toast(levelChangeEvent.newLevel));
    }

    public IEnumerator Toast(string text){
        this.text.text=text;
        rectTransform.anchoredPosition=new Vector2(0,retractToastPosition);
        yield return new WaitForSeconds(1f);
        yield return MoveObjectOverTime(rectTransform,new Vector2(0,expandToastPosition),.5f);
        
        yield return new WaitForSeconds(2f);
        yield return MoveObjectOverTime(rectTransform,new Vector2(0,retractToastPosition),.2f);

    }

    IEnumerator MoveObjectOverTime(RectTransform t,Vector3 pos,float time) {
        float startTime=Time.time;
        Vector3 startPos = t.anchoredPosition;
        while (Time.time - startTime <= time)
        {
            t.anchoredPosition=Vector3.Lerp(startPos,pos,curve.Evaluate((Time.time-startTime)/time));
            yield return null;
        }
        // Set after the loop so the banner ends on the target even when the last frame fell short
        // of the full time.
        t.anchoredPosition=pos;

    }
}
