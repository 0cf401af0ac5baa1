/*
 * Inventory view that sits on the same GameObject as InventoryHero and subscribes to its change
 * events in Awake. It copies each slot in the reported inclusive range into the scene's
 * InventoryPanel, passing null for indexes that hold no item.
 */
using UnityEngine;

class InventoryHeroView : MonoBehaviour, IInventoryView
{
    InventoryHero m_inventory;
    InventoryPanel m_panel;


    void Awake()
    {
        // NOTICE: [m_inventory]와 [this]는 항상 동일한 게임오브젝트에 붙습니다.
        m_inventory = gameObject.GetComponent<InventoryHero>();

        m_inventory.AddListener(RefreshSlotRange);

        m_panel = Object.FindObjectOfType<InventoryPanel>();
    }

    public void SetOwner(ICard owner)
    {
        m_panel.SetOwner(owner);
    }


    //! [from, to] 사이의 슬롯을 갱신하다
    public void RefreshSlotRange(int from, int to)
    {
        for (int i = from; i <= to; ++i)
            RefreshSlot(i);
    }


    void RefreshSlot(int index)
    {
        IConsume consume = m_inventory.GetSlot(index);
        m_panel.SetSlot(index, consume);
    }
}
