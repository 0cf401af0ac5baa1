/*
 * Holds the inventory slot panels and passes an owner or a consumable on to them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal class InventoryPanel : MonoBehaviour {
    private List<InventorySlotPanel> m_slots;

    private void Awake() {
        m_slots = new List<InventorySlotPanel>();

        // Children named Slot1 to SlotN are looked up and missing ones are skipped, so SetSlot's
        // index counts only the slots found, in order.
        for (int i=0; i<GameInstance.InventorySlotCount; ++i) {
            var name = string.Format("Slot{0}", i + 1);
            var slot = GameObjectUtil.FindComponentInChildren<InventorySlotPanel>(this, name);
            if (null != slot) {
                m_slots.Add(slot);
            }
        }
    }

    public void SetOwner(ICard owner) {
        foreach (var slot in m_slots) {
            slot.SetOwner(owner);
        }
    }

    public void SetSlot(int index, IConsume consume) {
        m_slots[index].SetConsume(consume);
    }
}
