/*
 * Spins the pickup each frame; a player touching it gets the item name added to their inventory,
 * then the pickup is hidden.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public string itemName;

    private void Update()
    {
        transform.Rotate(Vector3.up, 1f);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<Inventory>().AddItem(itemName);
            gameObject.SetActive(false);
        }
    }
}
