/*
 * Activates the linked door object when a collider tagged Stone enters the trigger; this code
 * never turns it back off.
 */
using UnityEngine;

public class SwitchLogic : MonoBehaviour
{
    public GameObject door;
    private Rigidbody rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Stone"))
        {
            door.SetActive(true);
        }
    }
}
