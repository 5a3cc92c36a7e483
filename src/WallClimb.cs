/*
 * Hooks the player onto a Climbable surface when they collide with it while the Pickaxe is
 * equipped. Hooking turns off gravity and Movement, zeroes velocity, faces the player into the
 * contact normal and starts the climbing animation. Each physics step then sets velocity in the
 * wall plane from move input. Touching Ground or leaving the Climbable collider calls
 * StopClimbing, which restores gravity and Movement. OrbitCam reads isHooked so it does not turn
 * the player.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class WallClimb : MonoBehaviour
{
    public float moveSpeed=4f;
    public bool isHooked=false;
    private Vector2 inputMove=Vector2.zero;

    private float lastClimbSound;

    private Rigidbody rb;
    private Movement movement;
    private Animator anim;

    private Inventory inventory;

    void Start()
    {
        rb=GetComponent<Rigidbody>();
        movement=GetComponent<Movement>();
        anim=GetComponent<Animator>();
        inventory=GetComponent<Inventory>();
    }


    void FixedUpdate()
    {
        if (isHooked)
        {
            ClimbStep();
        }
    }

    private void OnCollisionEnter(Collision other) {

        bool isPick=(inventory.GetEquippedItem()=="Pickaxe");


        if (other.gameObject.CompareTag("Climbable")  && isPick) {
            isHooked = true;
            rb.useGravity = false;
            movement.enabled = false;

            rb.velocity = Vector3.zero;
            // Facing the reversed normal makes the player's local x and y lie along the wall,
            // which ClimbStep uses for its velocity.
            transform.rotation = Quaternion.LookRotation(other.contacts[0].normal * -1f);
            anim.SetBool("ClimbingWall",true);
        }

        if (other.gameObject.CompareTag("Ground")) {
            StopClimbing();
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("Climbable"))
        {
            StopClimbing();
        }
    }

    private void OnMove(InputValue value) {
        inputMove = Vector2.ClampMagnitude(value.Get<Vector2>(),1);
    }

    private void ClimbStep()
    {
       rb.velocity = transform.rotation* new Vector3(inputMove.x,inputMove.y,0) * moveSpeed;

       if (inputMove.magnitude>0 && (Time.time-lastClimbSound)>.5f) {
            lastClimbSound=Time.time;
            SoundManager.PlaySound(SoundEffect.ClimbWall);
        }


    }

    //Grounds the climber
    void StopClimbing() {
        isHooked=false;
        rb.useGravity=true;
        movement.enabled=true;
        anim.SetBool("ClimbingWall",false);
    }

    
}
