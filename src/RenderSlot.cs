/*
 * Draws one inventory slot each frame from the inventory item at index slotToShow. Slots past the
 * item count are blanked with a light grey background. Filled slots show the item name, a white
 * background when equipped or darker grey otherwise, the mark state, and an icon loaded from
 * Resources/ItemIcons by item name.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderSlot : MonoBehaviour
{
    public Inventory inventory;
    public int slotToShow;
    private GameObject highlight, background;
    private Image icon;

    private GameObject mark;
    Text text;
    
    public void Start()
    {
        text=gameObject.GetComponentInChildren<Text>();
        highlight = transform.Find("Highlight").gameObject;
        background = transform.Find("Background").gameObject;
        mark = transform.Find("Mark").gameObject;
        icon = transform.Find("Icon").GetComponent<Image>();
    }

    public void Update()
    {
        // With two items, slots 0 and 1 render and slot 2 onward is blank.
        if (slotToShow >= inventory.GetItems().Count)
        {
            text.text = "";
            highlight.SetActive(false);
            mark.SetActive(false);
            icon.enabled = false;

            background.GetComponent<Image>().color=new Color32(210,210,210,230);
            return;
        };
        text.text=inventory.GetItems()[slotToShow];

        if (inventory.GetEquippedSlot() == slotToShow)
        {
            background.GetComponent<Image>().color = new Color32(255, 255, 255, 230);
        }
        else {
            background.GetComponent<Image>().color = new Color32(179, 179, 179, 230);
        }
        
        mark.SetActive(inventory.IsSlotMarked(slotToShow));

        icon.enabled = true;
        var sprite = Resources.Load<Sprite>("ItemIcons/" + inventory.GetItems()[slotToShow]);
        // An item without a matching sprite shows its name text with the icon hidden.
        if (sprite)
        {
            icon.sprite = sprite;
        }
        else {
            icon.enabled = false;
        }

    }
}
