/*
 * Drives the player's rigidbody from the move input each physics step, keeping the vertical
 * velocity so gravity and jumps still apply. Collision callbacks track the set of touching Ground
 * or Platform colliders for isGrounded and pick a ground normal from contacts during the step.
 * Horizontal velocity is applied only when that normal is within 45 degrees of up, so steep slopes
 * do not push the player along. A walk sound plays at most every 0.7 seconds while moving on the
 * ground.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class Movement : MonoBehaviour
{

    public float moveSpeed = 5f;
    public bool isGrounded;
    private float timeSinceLastStep = 0;
    private Vector3 movement;
    private Vector2 prevLook=Vector2.zero;

    public Vector2 inputMove;
    private Rigidbody rb;
    private Vector3 groundNormal;
    private bool normalsGathered;
    private readonly HashSet<Collider> groundContacts = new HashSet<Collider>();

    private void Start()
    {
             rb = GetComponent<Rigidbody>();
    }
    void FixedUpdate()
    {

       MovementStep();
        // Cleared after moving so that the next step's first OnCollisionStay resets groundNormal.
        normalsGathered=false;

       
    }


    private void OnCollisionStay(Collision other) {
        
        // Reset by the first callback of each physics step, so a surface that is no longer touched
        // does not keep steering movement while the other colliders' contacts of the step add up.
        if (!normalsGathered) groundNormal=Vector3.zero;
        normalsGathered=true;
        foreach (var point in other.contacts) {
            if (other.gameObject.CompareTag("Ground") || other.gameObject.CompareTag("Platform")) {
                // The first contact is taken whatever its angle; later contacts replace it only if
                // they are within 45 degrees of up.
                if (groundNormal == Vector3.zero || Vector3.Angle(point.normal,Vector3.up) < 45) {
                    groundNormal=point.normal;
                }
            }
        }
    }
    private void OnCollisionEnter(Collision other) {
        if (other.gameObject.CompareTag("Ground") || other.gameObject.CompareTag("Platform")) {
            groundContacts.Add(other.collider);
            isGrounded=true;
        }
    }
    

    private void OnCollisionExit(Collision other)
    {
        
        if (other.gameObject.CompareTag("Ground") || other.gameObject.CompareTag("Platform"))
        {
            // Still grounded while another ground collider is touched.
            groundContacts.Remove(other.collider);
            isGrounded = groundContacts.Count > 0;
        }
    }

   private void MovementStep()
    {
       
        var input = new Vector3(inputMove.x,0,inputMove.y);
        // Input is rotated into the player's facing, so forward follows the yaw that OrbitCam
        // sets.
        var movement = transform.rotation* input * moveSpeed ;

        
        //movement in the air or on walkable surface
        movement.y = rb.velocity.y;
        if (Vector3.Angle(groundNormal,Vector3.up)<=45) {
            rb.velocity = movement;
        }

        if( input != Vector3.zero  && isGrounded && Time.time-timeSinceLastStep > .7f)
        {
            timeSinceLastStep = Time.time;
            SoundManager.PlaySound(SoundEffect.Walk); 
        }

    }

    private void OnMove(InputValue value) {
        inputMove = Vector2.ClampMagnitude(value.Get <Vector2>(),1);
        
    }

}
