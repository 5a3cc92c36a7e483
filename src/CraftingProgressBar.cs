/*
 * Shows a timed crafting progress bar. The object hides itself in Start and subscribes to
 * CraftingProgressBarEvent, whose handler records the start time and duration and reactivates it.
 * Update then fills the bar image and percentage text from elapsed time and hides the object again
 * once the fraction reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingProgressBar : MonoBehaviour
{
    private bool countdown=false;
    private float initialTime;
    private float timeToCraft;
    private Image progressBar;
    private Text progressText;

    void Start()
    {
        progressBar = transform.Find("Bar").GetComponent<Image>();
        progressText = transform.Find("Text").GetComponent<Text>();

        if(progressBar==null)
        {
            Debug.LogWarning("Cannot find progress bar");
        }

        if (progressText == null)
        {
            Debug.LogWarning("Cannot find progress bar text");
        }

        gameObject.SetActive(false);

        EventBus.Subscribe<CraftingProgressBarEvent>(Handle);
    }


    void Update()
    {
        if (!countdown) return;
        // For example, 0.75 s into a 1.5 s craft gives 0.5, shown as 50%.
        var progressPercent= (Time.time - initialTime)/timeToCraft;
        progressText.text=Mathf.CeilToInt(progressPercent*100).ToString()+"%";
        
        progressBar.fillAmount=progressPercent;

        if(progressPercent>=1){
            countdown=false;
            gameObject.SetActive(false);
        }

        
    }

    void Handle(CraftingProgressBarEvent craftingProgressBarEvent) {
      
        initialTime=Time.time;
        countdown=true;
        timeToCraft=craftingProgressBarEvent.timeToCraft;

        gameObject.SetActive(true);
    }
}
