/*
 * Message carrying the craft duration, in seconds, for the progress bar.
 */
using UnityEngine.UI;

public class CraftingProgressBarEvent
{
    
    public float timeToCraft=1;
    public CraftingProgressBarEvent(float timeToCraft)
    {
        this.timeToCraft = timeToCraft;

    }
}
