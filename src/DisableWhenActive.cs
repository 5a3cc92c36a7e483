/*
 * Stops the particle system once the watched object becomes active, checking each frame until it
 * has stopped it once.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableWhenActive : MonoBehaviour
{
    [SerializeField] private GameObject activeObject;
    [SerializeField] private ParticleSystem ps;
    private bool done=false;

    void Update() {
        if (!done && activeObject.activeSelf) {
            if (ps!=null) {
                ps.Stop();
                done=true;
            }
        }
    }
}
