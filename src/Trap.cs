/*
 * Springs once when an enemy enters its trigger, dealing that enemy 10 damage. In oldTrap mode,
 * each frame turns the rock one degree, lifts it slightly and moves the rope down. This stops once
 * the rock has turned more than 90 degrees from its rotation at springing. Otherwise, Update hands
 * the rigidbody to physics.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Trap : MonoBehaviour
{
    [SerializeField] private bool oldTrap = true;
    private bool activated = false;
    private bool done = false;
    private Rigidbody rb;
    [SerializeField] private Transform rockTransform;
    [SerializeField] private Transform ropeTransform;
    private Quaternion rockStartRotation;
    
    private void Start()
    {
        rb = GetComponent<Rigidbody>();

        if (rb != null)
        {
            // Held kinematic so the body stays put until the trap springs.
            rb.isKinematic = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy") && !activated)
        {
            activated = true;
            // The rotation is captured here so that Update measures the 90 degree turn from the
            // moment of springing.
            if (oldTrap) rockStartRotation = rockTransform.rotation;
            other.GetComponent<Health>().DealDamage("Enemy", 10f);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Enemy") && activated)
        {
            // After springing, contacts between this collider and that enemy are ignored.
            Physics.IgnoreCollision(other.GetContact(0).thisCollider, other.collider);
        }
    }

    private void Update()
    {
        if (oldTrap && activated && !done)
        {
            rockTransform.Rotate(new Vector3(1, 0, 0));
            rockTransform.position += new Vector3(0, 0.01f, 0);
            ropeTransform.position -= Vector3.up;
            if (Quaternion.Angle(rockTransform.rotation, rockStartRotation) > 90f)
            {
                done = true;
            }
        }
        else if (!oldTrap && activated && !done)
        {
            rb.isKinematic = false;
        }
    }
}
