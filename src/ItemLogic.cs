/*
 * Uses whichever item the inventory reports as equipped: a Stick makes the player jump, a Stone
 * throws a rock, and any other item does nothing. The jump fires only when the player is grounded,
 * and it plays a sound, publishes a jump particle event, adds an upward impulse and triggers the
 * animation.
 */
using System.Collections;
using UnityEngine;

public class ItemLogic : MonoBehaviour
{
    public float jumpForce = 8f;
    private bool isJumping=false;
    public GameObject rockPref;
    private Rigidbody rb;
    private Movement movement;
    private Inventory inventory;
    private Animator anim;

    void Start() {
        rb=GetComponent<Rigidbody>();
        movement=GetComponent<Movement>();
        inventory=GetComponent<Inventory>();
        anim=GetComponent<Animator>();
    }


    public void UseEquippedItem()
    {
        switch (inventory.GetEquippedItem()) 
        {

            case "Stick":
                UseStick();
                return;
            case "Stone":
                StartCoroutine(UseRock());
                return;

        }
        return;
    }
    
    public void UseStick()
    {
        if (isJumping || !movement.isGrounded) return;
        SoundManager.PlaySound(SoundEffect.Jump);
        EventBus.Publish(new ParticleEffectEvent(ParticleEffects.JUMP, gameObject, Vector3.down, 0.1f));
        rb.AddForce(Vector3.up*jumpForce,ForceMode.Impulse);
        anim.SetTrigger("Jump");
    }

    // Create and launch a rock
    IEnumerator UseRock()
    {
        float width = 10;

        // The rock spawns offset by 0.1 on each axis from the player.
        Rigidbody rock =Instantiate(rockPref, new Vector3(transform.position.x+.1f, transform.position.y+.1f, transform.position.z+.1f), Quaternion.identity).GetComponent<Rigidbody>();

        Vector3 dir = GameObject.Find("Player").transform.position - GameObject.Find("Camera").transform.position;
        // The horizontal force follows the camera-to-player direction scaled by 5, and the upward
        // part grows as that direction points lower. For example, a dir.y of -0.5 gives 3 × 1.5 ×
        // 10 = 45.
        var force = new Vector3(dir.x * width * .5f, 3 * (1 - dir.y) * width, dir.z * width * .5f);
        rock.AddForce(force,ForceMode.Impulse);

        yield return null;

    }
    
    
}
