/*
 * Message published on the EventBus to request a particle effect on a game object for a given
 * number of seconds; ParticleEffectManager handles it. The three-argument constructor uses a zero
 * offset. The four-argument one adds a world-space offset to the object's position, as Inventory
 * does with transform.forward.
 */
using UnityEngine;

public class ParticleEffectEvent
{
    public GameObject gameObject;
    public Vector3 offset;
    
    public ParticleEffects particleEffectType;
    public float playTime;
    
    public ParticleEffectEvent(ParticleEffects particleEffect, GameObject gameObjectToAffect, float timeToPlay)
    {
        gameObject = gameObjectToAffect;
        particleEffectType = particleEffect;
        playTime = timeToPlay;
        offset = Vector3.zero;
    }
    
    public ParticleEffectEvent(ParticleEffects particleEffect, GameObject gameObjectToAffect, Vector3 spawnOffset, float timeToPlay)
    {
        gameObject = gameObjectToAffect;
        particleEffectType = particleEffect;
        playTime = timeToPlay;
        offset = spawnOffset;
    }
}
