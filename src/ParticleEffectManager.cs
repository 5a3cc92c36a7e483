/*
 * Turns ParticleEffectEvent messages into running effects. Inspector fields hold one prefab per
 * effect type, Start subscribes Handle on the EventBus, and each event adds a fresh ParticleRun
 * component to its target object to play the chosen prefab for the requested time.
 */
using UnityEngine;

public class ParticleEffectManager : MonoBehaviour
{
    [SerializeField] private GameObject craftingParticleEffect;
    [SerializeField] private GameObject waterDeathEffect;
    [SerializeField] private GameObject hurtParticleEffect;
    [SerializeField] private GameObject jumpParticleEffect;
    
    private void Start()
    {
        // Only the crafting and hurt prefabs are checked here; the water and jump prefabs get no
        // warning.
        if (craftingParticleEffect == null)
        {
            Debug.LogWarning("Could not find crafting particle effect");
        }
        
        if (hurtParticleEffect == null)
        {
            Debug.LogWarning("Could not find hurt particle effect");
        }
        
        // EventBus drops a subscription when its callback's target reads as null, so this one is
        // pruned on a later publish once this component is destroyed.
        EventBus.Subscribe<ParticleEffectEvent>(Handle);
    }

    private void Handle(ParticleEffectEvent particleEffectEvent)
    {
        GameObject particleEffect = null;
        // DISASSEMBLING reuses the crafting prefab; PLACEMENT has no case and leaves the prefab
        // null, which ParticleRun handles by playing the target's own ParticleSystem.
        switch (particleEffectEvent.particleEffectType)
        {
            case ParticleEffects.CRAFTING:
                particleEffect = craftingParticleEffect;
                break;
            case ParticleEffects.DISASSEMBLING:
                particleEffect = craftingParticleEffect;
                break;
            case ParticleEffects.HURT:
                particleEffect = hurtParticleEffect;
                break;
            case ParticleEffects.WATER:
                particleEffect = waterDeathEffect;
                break;
            case ParticleEffects.JUMP:
                particleEffect = jumpParticleEffect;
                break;
        }
        // A new component per event gives overlapping effects on the same object their own timers
        // and lists.
        particleEffectEvent.gameObject.AddComponent<ParticleRun>().Run(particleEffectEvent.particleEffectType, particleEffect, particleEffectEvent.gameObject, particleEffectEvent.offset, particleEffectEvent.playTime);
    }
}
