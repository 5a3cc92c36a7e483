/*
 * Attaches the player to a Rope-tagged trigger and moves them along it from the vertical move
 * input. On entry it finds the rope's Top and Bottom children, projects the player onto the line
 * between them, and turns off Movement, gravity and velocity. Climb then advances a 0–1 fraction
 * and places the player by lerping between the two ends. Leaving past either end, the rope going
 * inactive, or the Interact input calls Disembark, which restores movement and gravity. OrbitCam
 * reads isAttached so it stops turning the player.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class RopeClimb : MonoBehaviour
{
    public float climbSpeed=10f;
    public bool isAttached=false;
    private GameObject rope;
    private Transform ropeTop;
    private Transform ropeBottom;
    private float ropeLength;
    private float currentRopeLerp;
    
    private float climbInput;
    private Movement movement;
    private Rigidbody rb;
    private Animator anim;
    private float timeOfLastSound;
    private Vector3 positionEntered;
    private bool waitUntilDownPressed;

    void Start()
    {
        movement = GetComponent<Movement>();
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (isAttached)
        {
            Climb();
        }
    }

    private void OnMove(InputValue value)
    {
        climbInput=value.Get<Vector2>().y;
    }


    private void OnInteract() {
        Disembark();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Rope") && !isAttached)
        {
            isAttached = true;
            rope = other.gameObject;
            ropeTop = other.transform.Find("Top");
            ropeBottom = other.transform.Find("Bottom");
            ropeLength = Vector3.Distance(ropeBottom.position, ropeTop.position);
            
            // Start fraction along the rope: 0 at the bottom, 1 at the top; the player's position is
            // projected onto the rope, e.g. 3 above the bottom of a 10-long rope gives 0.3.
            currentRopeLerp = Mathf.Clamp01(Vector3.Dot(transform.position - ropeBottom.position, ropeTop.position - ropeBottom.position) / (ropeLength * ropeLength));

            // Entering within 2 units of the top holds the player in place until down is pressed,
            // so up input does not at once push the fraction past 1 and detach them.
            if (Vector3.Distance(ropeTop.position,transform.position)<=2) {
                waitUntilDownPressed=true;
            }

            movement.enabled = false;
            rb.useGravity = false;
            rb.velocity= Vector3.zero;

            anim.SetBool("ClimbingRope",true);
        }
    }

    void Climb() {
        
        if (waitUntilDownPressed) {
            if (climbInput<0) {
                waitUntilDownPressed=false;
            }
        }
        else {
            // Dividing by the rope length makes climbSpeed world units per second. For example,
            // speed 10 on a 20-long rope adds 0.5 of the rope per second at full input.
            currentRopeLerp +=climbInput*climbSpeed*Time.deltaTime/ropeLength;
        }

        transform.position = Vector3.Lerp(ropeBottom.position, ropeTop.position, currentRopeLerp);

        transform.rotation = rope.transform.rotation;

        if (climbInput!=0 && Time.time-timeOfLastSound>.8f) {
            timeOfLastSound=Time.time;
            SoundManager.PlaySound(SoundEffect.ClimbRope);
        }

        if (currentRopeLerp > 1 || currentRopeLerp < 0 || !rope.activeInHierarchy)
        {
            Disembark();
        }


    }
    
    void Disembark() {
        isAttached=false;
        movement.enabled = true;
        rb.useGravity = true;

        anim.SetBool("ClimbingRope",false);
    }

    public bool IsAttached() {
        return isAttached;
    }

}
