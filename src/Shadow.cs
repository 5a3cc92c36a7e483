/*
 * Shows the projector shadow only while the referenced player's Movement reports that it is not
 * grounded.
 */
using UnityEngine;

public class Shadow: MonoBehaviour {
    public GameObject player;
    Movement movement;
    Projector projector;
    void Start () {
        movement= player.GetComponent<Movement>();
        projector=GetComponent<Projector>();
    }
    void Update () {
        if (!movement.isGrounded) {
            projector.enabled=true;
            return;
        }
        projector.enabled=false;
    }
}
