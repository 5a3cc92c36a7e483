/*
 * Marks a spot where an object is shown or hidden. The placement object's active state is the
 * placed state, and the attached particle system plays while nothing is placed. Place and Unplace
 * toggle that object when their flags allow and play a sound. Place also publishes a particle
 * event.
 */
using UnityEngine;

public class PlacementPoint : MonoBehaviour
{
    public GameObject placementObject;
    private ParticleSystem ps;
    public bool canPlace = true;
    public bool canUnplace = true;
    
    // Start is called before the first frame update
    void Start()
    {
        if (!placementObject)
        {
            Debug.LogError("No placement object set for placement point " + gameObject.name);
        }
        
        ps = GetComponent<ParticleSystem>();
        ps.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the particles in step with the object each frame, even when the object is toggled
        // elsewhere.
        if (IsPlaced())
        {
            ps.Stop();
        }
        else
        {
            if (!ps.isPlaying)
            {
                ps.Play();
            }
        }
    }

    public void Place()
    {
        // An object that is already placed, or a locked point, does nothing, so repeated calls
        // give no extra sound or effect.
        if (IsPlaced() || !canPlace)
        {
            return;
        }
        
        placementObject.SetActive(true);
        ps.Stop();

        EventBus.Publish(new ParticleEffectEvent(ParticleEffects.PLACEMENT, placementObject, 0.5f));
        SoundManager.PlaySound(SoundEffect.PlaceItem);
    }

    public void Unplace()
    {
        if (!IsPlaced() || !canUnplace)
        {
            return;
        }
        
        placementObject.SetActive(false);
        ps.Play();
        SoundManager.PlaySound(SoundEffect.RemoveItem);
    }

    public bool IsPlaced()
    {
        // activeSelf ignores parents, so an object under an inactive parent still counts as
        // placed.
        return placementObject.activeSelf;
    }

    public string GetObjectName()
    {
        return placementObject.name;
    }
}
