/*
 * Keeps the player's items as a list of names, with an equipped index, where -1 means nothing is
 * equipped, and a list of marked slots. Input messages move the equipped index one slot at a time.
 * Marking the equipped slot drives crafting: two marked slots whose items share a recipe start a
 * timed craft, while a single mark on a product splits it back into its components at once. A
 * running craft blocks slot switching and further crafts until its coroutine swaps the items.
 * Recipes and times come from Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class Inventory : MonoBehaviour
{
    public List<string> startingItems;

    public List<string> items;
    private List<int> markedSlots;

    private bool craftingOrDissasembling;

    private int
        equippedSlot = -1;

    private void Start()
    {
        // Copied so that runtime changes never alter the inspector's starting list.
        items = new List<string>(startingItems);

        markedSlots = new List<int>();
    }

    private void OnSelectSlot(InputValue value)
    {
        // The rounded value is used as a step for EquipSlotAdjacent, which expects -1 or +1.
        if (!craftingOrDissasembling) EquipSlotAdjacent((int)Math.Round(value.Get<float>()));
    }

    private void OnScrollSlot(InputValue value)
    {
        // A wheel delta of 120 becomes one slot; anything below 60 rounds to no move, since
        // Math.Round sends 0.5 to the even value 0.
        if (!craftingOrDissasembling) EquipSlotAdjacent((int)Math.Round(value.Get<Vector2>().y / 120));
    }

    private void OnMarkSlot()
    {
        MarkSlot();
    }

    public void AddItem(string item)
    {
        items.Add(item);
        // Every added item becomes the equipped one, which also plays the switch sound.
        EquipSlot(items.Count - 1);
    }

    public bool RemoveItem(string item)
    {
        if (items.Remove(item))
        {
            // After a removal the last slot is equipped, so emptying the list sets -1, meaning
            // nothing is equipped.
            equippedSlot = items.Count - 1;
            return true;
        }

        return false;
    }

    public List<string> GetItems()
    {
        return items;
    }

    public void EquipSlot(int slot)
    {
        // Out-of-range slots are ignored, and re-equipping the current slot skips the sound.
        if (slot < 0 || slot >= items.Count) return;
        if (slot == equippedSlot) return;

        equippedSlot = slot;
        SoundManager.PlaySound(SoundEffect.ItemSwitch);
    }

    public void EquipSlotAdjacent(int dir) // dir is either -1 or +1; decrement or increment equippedSlot
    {
        if (items.Count == 0) return;

        // Moves do not wrap: at slot 0 a step of -1 is ignored, while from -1 a step of +1 equips
        // slot 0.
        if (dir + equippedSlot < 0 || dir + equippedSlot >= items.Count) return;
        var slotToEquip = dir + equippedSlot;

        EquipSlot(slotToEquip);
    }

    public bool Craft(int slot1, int slot2)
    {
        // Slots out of range, such as -1 from a mark with nothing equipped, never craft.
        if (slot1 < 0 || slot2 < 0 || items.Count < slot1 + 1 || items.Count < slot2 + 1) return false;
        if (craftingOrDissasembling) return false;

        var craftingItem1 = items[slot1];
        var craftingItem2 = items[slot2];

        // Two different slots holding the same name never craft, so two Ropes make nothing.
        if (craftingItem1 == craftingItem2) return false;

        // The first recipe whose component list holds both names wins, in either order; with
        // "Rope" and "Stick" that is "Bridge".
        foreach (var recipe in Items.recipes)
        {
            var product = recipe.Key;
            var components = recipe.Value;

            if (components.Contains(craftingItem1) && components.Contains(craftingItem2))
            {
                SoundManager.PlaySound(SoundEffect.ItemAssemble);
                EventBus.Publish(new ParticleEffectEvent(ParticleEffects.CRAFTING, gameObject, transform.forward,
                    Items.timeToCraft[product]));
                EventBus.Publish(new CraftingProgressBarEvent(Items.timeToCraft[product]));
                // The items are not swapped yet; the coroutine does it after the recipe's delay.
                StartCoroutine(WaitToCraft(craftingItem1, craftingItem2, product));
                return true;
            }
        }

        return false;
    }

    private System.Collections.IEnumerator WaitToCraft(string craftingItem1, string craftingItem2, string product)
    {
        // StartCoroutine runs this up to the first yield before Craft returns, so the busy flag is
        // already set when Craft reports success.
        craftingOrDissasembling = true;
        yield return new WaitForSeconds(Items.timeToCraft[product]);
        // Removal is by name and takes the first match, not the slot that was marked.
        RemoveItem(craftingItem1);
        RemoveItem(craftingItem2);
        AddItem(product);
        markedSlots.Clear();
        craftingOrDissasembling = false;
    }

    public void Uncraft(int slot)
    {
        if (slot < 0 || slot >= items.Count) return;

        foreach (var recipe in Items.recipes)
        {
            var product = recipe.Key;
            var components = recipe.Value;
            if (items[slot] == product)
            {
                // Disassembly is immediate: the product leaves its slot and its components are
                // appended at the end of the list.
                items.RemoveAt(slot);
                components.ForEach(p => { items.Add(p); });
                markedSlots.Clear();
                SoundManager.PlaySound(SoundEffect.ItemDisassemble);
                return;
            }
        }
    }

    public string GetEquippedItem()
    {
        // -1 is the "nothing equipped" value and maps to null.
        return equippedSlot == -1 ? null : items[equippedSlot];
    }

    public int GetEquippedSlot()
    {
        return equippedSlot;
    }

    public void MarkSlot()
    {
        // Marking an already marked slot only unmarks it.
        if (markedSlots.Contains(equippedSlot))
        {
            markedSlots.Remove(equippedSlot);
            return;
        }

        markedSlots.Add(equippedSlot);
        SoundManager.PlaySound(SoundEffect.ItemMark);
        if (markedSlots.Count < 1) return;

        // The newest mark is paired with the one before it; on success both are cleared.
        var slot1 = markedSlots[markedSlots.Count - 1];
        if (markedSlots.Count >= 2)
        {
            var slot2 = markedSlots[markedSlots.Count - 2];
            if (Craft(slot1, slot2))
            {
                markedSlots.Clear();
                return;
            }
        }

        // Reached after a single mark or a failed craft; for example, marking a lone "Bridge"
        // splits it into "Rope" and "Stick".
        Uncraft(slot1);
    }

    public bool IsSlotMarked(int slot)
    {
        return markedSlots.Contains(slot);
    }
}
