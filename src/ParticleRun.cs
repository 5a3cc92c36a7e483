/*
 * Runs one particle effect on one object, then removes itself. The coroutine either spawns a copy
 * of the prefab, parented to the target and offset from it, or, for PLACEMENT, plays the
 * ParticleSystem already on the target. It waits the play time and stops emission, then waits one
 * more second before deleting any spawned copies and destroying this component. Run is the entry
 * point, and a ParticleRun handles a single effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleRun : MonoBehaviour
{
    private List<GameObject> currentlySpawnedParticles = new List<GameObject>();
    
    public void Run(ParticleEffects particleEffectType, GameObject particleEffect, GameObject objectToSpawnAt, Vector3 offset, float timeToPlay)
    {
        StartCoroutine(ParticleRunManager(particleEffectType, particleEffect, objectToSpawnAt, offset, timeToPlay));
    }
    
    public IEnumerator ParticleRunManager(ParticleEffects particleEffectType, GameObject particleEffect, GameObject objectToSpawnAt, Vector3 offset, float timeToPlay)
    {
        if (particleEffectType == ParticleEffects.PLACEMENT)
        {
            ActiveParticleEffect(objectToSpawnAt);
        }
        else
        {
            SpawnParticleEffectAtPoint(particleEffect, objectToSpawnAt, offset);
        }
        // WaitForSeconds uses scaled time, so while the game is paused with timeScale 0 the effect
        // does not time out.
        yield return new WaitForSeconds(timeToPlay);
        StopParticleEffect(objectToSpawnAt, particleEffectType);
        // The extra second lets particles already emitted finish after Stop before their objects
        // are deleted.
        yield return new WaitForSeconds(1f);
        if (particleEffectType != ParticleEffects.PLACEMENT)
        {
            DeleteParticleEffect();
        }

        // Destroys only this component, not the object it was added to.
        Destroy(this);
    }

    private void SpawnParticleEffectAtPoint(GameObject effectToSpawn, GameObject objectToSpawnAt, Vector3 offset)
    {
        currentlySpawnedParticles.Add(Instantiate(effectToSpawn, objectToSpawnAt.transform.position + offset, objectToSpawnAt.transform.rotation));
        // Parenting makes the effect follow the target, and destroying the target also removes the
        // effect.
        currentlySpawnedParticles[currentlySpawnedParticles.Count - 1].transform.parent = objectToSpawnAt.transform;
    }

    private void ActiveParticleEffect(GameObject objectToSpawnAt)
    {
        objectToSpawnAt.GetComponent<ParticleSystem>().Play();
    }
    
    private void DeleteParticleEffect()
    {
        foreach (var particle in currentlySpawnedParticles)
        {
            Destroy(particle);
        }
    }

    private void StopParticleEffect(GameObject objectToSpawnAt, ParticleEffects particleEffectType)
    {
        if (particleEffectType != ParticleEffects.PLACEMENT)
        {
            foreach (var particle in currentlySpawnedParticles)
            {
                // Each spawned copy must have a ParticleSystem on its root object, since the
                // component is used directly.
                particle.GetComponent<ParticleSystem>().Stop();
            }
        }
        else
        {
            objectToSpawnAt.GetComponent<ParticleSystem>().Stop();
        }
    }
}
