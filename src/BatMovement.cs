/*
 * Moves a flying enemy toward the player once the player is within reach on the ground plane, and
 * always turns it to face the player. Start caches the object named "Player" and starts a
 * coroutine that picks a new direction each second while the bat is not attacking. Update fetches
 * the Rigidbody, applies the current direction times speed, and then decides from the distance
 * whether to chase or to set the speed to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatMovement : MonoBehaviour
{
    public float velocity = 1f;
    private Vector3 direction;
    private bool notAttacking;
    private Vector3 origin;
    private GameObject player;
    public Rigidbody rb;

    private void Start()
    {
        notAttacking = true;
        origin = transform.position;
        player = GameObject.Find("Player");
        StartCoroutine(RandomMovement());
    }

    // Update is called once per frame
    private void Update()
    {
        rb = GetComponent<Rigidbody>();
        rb.velocity = direction * velocity;

        // Squared horizontal distance, ignoring height, against 60, which is a range of about 7.75
        // units; for example, a player offset by (5, 5) gives 25 + 25 = 50 and triggers the chase.
        if ((transform.position.x - player.transform.position.x) *
            (transform.position.x - player.transform.position.x) + (transform.position.z - player.transform.position.z) *
            (transform.position.z - player.transform.position.z) < 60.0f)
        {
            notAttacking = false;
            // Each axis becomes only +1 or -1, so the bat moves diagonally and the vector is not
            // normalized: at speed 2.5 it travels about 3.54 units per second.
            var dirX = 1;
            var dirZ = 1;
            if (player.transform.position.x - transform.position.x < 0.0f)
                dirX = -1;
            if (player.transform.position.z - transform.position.z < 0.0f)
                dirZ = -1;
            direction = new Vector3(dirX, 0, dirZ);
            velocity = 2.5f;
        }
        else
        {
            velocity = 0f;
            notAttacking = true;
        }

        transform.LookAt(player.transform);
        var newRotation = transform.rotation.eulerAngles;
        // Pitch is zeroed so looking at the player only turns the bat about its vertical axis.
        transform.rotation = Quaternion.Euler(0, newRotation.y, newRotation.z);
    }

    private IEnumerator RandomMovement()
    {
        // The condition is checked only between waits; once it reads false the coroutine ends and
        // nothing in this class starts it again.
        while (notAttacking)
        {
            // The integer overload of Random.Range excludes its upper bound, so each component is
            // 0 or 1 and never negative.
            var xRandom = Random.Range(0, 2);
            var zRandom = Random.Range(0, 2);

            direction = new Vector3(xRandom, 0, zRandom);

            yield return new WaitForSeconds(1.0f);
            yield return null;
        }

        yield return null;
    }
}
