using UnityEngine;

/// <summary>
/// Shows the projected shadow only while the player is airborne.
/// </summary>
public class Shadow: MonoBehaviour {
    public GameObject player;
    Movement movement;
    Projector project;
    void Start () {
        movement= player.GetComponent<Movement>();
        project=GetComponent<Projector>();
    }
    void Update () {
        if (!movement.isGrounded) {
            project.enabled=true;
            return;
        }
        project.enabled=false;
    }
}
