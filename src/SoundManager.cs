/*
 * Plays short sound effects through a single instance reached from the static PlaySound. Start
 * loads every AudioClip under the Resources folder "SoundEffects" and keeps each one whose name
 * parses as a SoundEffect value. Each play adds a temporary AudioSource to the object tagged
 * Player, which was found once in Start, and removes it when the clip ends. The volume is
 * effectVolume times the per-sound volume, which is 1 for every loaded clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private struct Sound {
        public AudioClip clip;
        public float volume;
    }

    public float effectVolume = 0.5f;
    private static SoundManager instance;

    private Dictionary<SoundEffect, Sound> soundEffects = new Dictionary<SoundEffect, Sound>();
    private GameObject player;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    private void Start()
    {
        var resources = Resources.LoadAll<AudioClip>("SoundEffects");

        // A clip is matched to the enum member of the same name, and clips whose names match no
        // member are skipped; two clips parsing to the same value would make Add throw.
        foreach (var resource in resources)
            if (System.Enum.TryParse(resource.name, out SoundEffect soundEffect))
                soundEffects.Add(soundEffect, new Sound { clip = resource, volume = 1 });
        
        player = GameObject.FindGameObjectWithTag("Player");
    }
    
    public static void PlaySound(SoundEffect soundEffect)
    {
        // A missing clip only logs a warning, so sounds that are not present never stop the game.
        if (!instance.soundEffects.ContainsKey(soundEffect)) {
            Debug.LogWarning("Resource missing for sound effect " + soundEffect);
            return;
        }
        
        var sound = instance.soundEffects[soundEffect];
        instance.PlayOnce(sound.clip, instance.player, instance.effectVolume * sound.volume);
    }

    private void PlayOnce(AudioClip audioClip, GameObject location, float volume)
    {
        // A separate source per play lets overlapping sounds play together without cutting each
        // other off.
        var audioSource = location.AddComponent<AudioSource>();
        audioSource.PlayOneShot(audioClip, volume);
        Destroy(audioSource, audioClip.length);
    }
}
