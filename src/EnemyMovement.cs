/*
 * Drives a ground enemy that chases the player using physics-rate updates. FixedUpdate sets
 * horizontal velocity from the current direction while keeping the Rigidbody's own vertical
 * velocity, then checks the distance. Once the player first comes within range, activatedAttack
 * latches and the enemy keeps chasing from then on, wherever the player goes. Before that, a
 * coroutine started in Start picks a new direction each second, and the speed stays zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public float velocity = 1f;
    private Vector3 direction;
    private bool notAttacking;
    private Vector3 origin;
    private GameObject player;
    private Rigidbody rb;
    private bool activatedAttack;

    private void Start()
    {
        notAttacking = true;
        origin = transform.position;
        player = GameObject.Find("Player");
        rb = GetComponent<Rigidbody>();
        StartCoroutine(RandomMovement());
    }

    private void FixedUpdate()
    {
        // The y velocity is carried over from the Rigidbody so gravity and falls are not
        // overwritten by the chase speed.
        rb.velocity = new Vector3(direction.x * velocity, rb.velocity.y, direction.z * velocity);
        rb.interpolation = RigidbodyInterpolation.Extrapolate;

        // Squared horizontal distance against 200 gives a range of about 14.1 units; a player 15
        // units away on x gives 225 and does not trigger, unless the attack is already latched.
        if ((transform.position.x - player.transform.position.x) *
            (transform.position.x - player.transform.position.x) + (transform.position.z - player.transform.position.z) *
            (transform.position.z - player.transform.position.z) < 200.0f || activatedAttack)
        {
            transform.LookAt(player.transform);
            var newRotation = transform.rotation.eulerAngles;
            transform.rotation = Quaternion.Euler(0, newRotation.y, newRotation.z);
            // These flags are set only on the first trigger; activatedAttack is never cleared
            // afterwards, so the else branch can only run before the first chase.
            if (!activatedAttack)
            {
                notAttacking = false;
                activatedAttack = true;
            }

            var dirX = 1;
            var dirZ = 1;
            if (player.transform.position.x - transform.position.x < 0.0f)
                dirX = -1;
            if (player.transform.position.z - transform.position.z < 0.0f)
                dirZ = -1;
            // Each axis is +1 or -1, so the chase is diagonal at about 3.54 units per second for a
            // speed of 2.5.
            direction = new Vector3(dirX, 0, dirZ);
            velocity = 2.5f;
        }
        else
        {
            // Zero speed means the random directions chosen by the coroutine produce no horizontal
            // motion.
            velocity = 0f;
            notAttacking = true;
        }
    }

    private IEnumerator RandomMovement()
    {
        while (notAttacking)
        {
            // Each value is 0 or 1, because the integer Random.Range excludes its maximum.
            var xRandom = Random.Range(0, 2);
            var zRandom = Random.Range(0, 2);

            direction = new Vector3(xRandom, 0, zRandom);

            yield return new WaitForSeconds(1.0f);
            yield return null;
        }

        yield return null;
    }
}
