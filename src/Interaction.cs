/*
 * Handles the interact input. It first scans Interactable-layer colliders within interactRadius
 * for placement points. A placed object that may be removed goes back into the inventory, and an
 * empty point takes the equipped item if its name matches. Only when no point acts does it fall
 * back to using the equipped item. The allow flag is switched off by PauseManager while the game
 * is paused.
 */
using UnityEngine;

public class Interaction : MonoBehaviour
{
    public float interactRadius = 2.0f;
    public bool allow = true;

    private Inventory inventory;
    private ItemLogic itemLogic;

    private void Start()
    {
        inventory = GetComponent<Inventory>();
        itemLogic = GetComponent<ItemLogic>();
    }

    private bool TryInteractEnvironment()
    {
        var interactionMask = LayerMask.GetMask("Interactable");

        // OverlapSphere results are not sorted by distance, so whichever qualifying point comes
        // first in the array is the one used.
        var nearbyObjects = Physics.OverlapSphere(transform.position, interactRadius, interactionMask);

        foreach (var nearbyObject in nearbyObjects)
        {
            var placementPoint = nearbyObject.GetComponent<PlacementPoint>();

            if (!placementPoint)
            {
                Debug.LogError("Interactable object does not have a PlacementPoint component");
                continue;
            }

            if (placementPoint.IsPlaced())
            {
                if (placementPoint.canUnplace)
                {
                    // The name goes into the inventory before the point is cleared; AddItem also
                    // equips it.
                    inventory.AddItem(placementPoint.GetObjectName());
                    placementPoint.Unplace();
                    return true;
                }
            }
            else
            {
                // The item must be the equipped one, not just held; with nothing equipped
                // GetEquippedItem returns null and no name matches.
                if (placementPoint.canPlace && inventory.GetEquippedItem() == placementPoint.GetObjectName())
                {
                    inventory.RemoveItem(placementPoint.GetObjectName());
                    placementPoint.Place();
                    return true;
                }
            }
        }

        return false;
    }

    private void OnInteract()
    {
        if (!allow) return;

        if (TryInteractEnvironment()) return;

        itemLogic.UseEquippedItem();
    }
}
