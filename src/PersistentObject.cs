/*
 * Keeps a single object with this component alive across scene loads and destroys later copies.
 * When the static flag is set, the next level-change event destroys the kept object and clears the
 * flag.
 */
using UnityEngine;

public class PersistentObject : MonoBehaviour
{
    private static GameObject instance;
    public static bool destroyOnLevelChange = false;

    private void Awake()
    {
        // The static field is shared by every PersistentObject, so only the first one to wake
        // survives.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = gameObject;
        
        DontDestroyOnLoad(instance);
    }

    private void Start()
    {
        EventBus.Subscribe<LevelChangeEvent>(OnLevelChange);
    }

    private void OnLevelChange(LevelChangeEvent levelChangeEvent) {
        if (destroyOnLevelChange) {
            Destroy(gameObject);
            destroyOnLevelChange = false;
        }
    }
}
