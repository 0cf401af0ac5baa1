/*
 * Hero inventory component that keeps consumables in a packed list, so items always sit at indexes
 * 0 to ItemCount-1 and removing one shifts the rest down. Awake creates its view on the same
 * GameObject. SetOwner resets the locks so only the last slot is locked. Each add, use, throw or
 * lock change reports the affected slot range to listeners added through AddListener.
 */
using System.Collections.Generic;
using UnityEngine;

class InventoryHero : MonoBehaviour, IInventory
{
    public int ItemCount { get { return m_slots.Count; } }
    public int MaxCount { get; private set; }
    public IInventoryView View { get; private set; }


    private ICard m_owner;
    private List<IConsume> m_slots;            //! 아이템 슬롯
    private HashSet<int> m_locked;             //! 잠금된 슬롯
    private InventorySlotChangedDelegate m_onChanged;


    void Awake()
    {
        MaxCount = GameInstance.InventorySlotCount;
        View = gameObject.AddComponent<InventoryHeroView>();
        m_slots = new List<IConsume>();
        m_locked = new HashSet<int>();
    }


    public void SetOwner(ICard owner)
    {
        m_owner = owner;
        m_locked.Clear();
        // Example: with MaxCount 5, slot 4 is locked, so at most four items fit unless it is
        // unlocked.
        m_locked.Add(MaxCount - 1);

        View.SetOwner(owner);
    }
    //! 아이템을 인벤토리에 추가하다
    public bool Add(IConsume consume)
    {
        // 빈 공간 찾기
        int index = GetFreeSlot();
        if (index < 0 || MaxCount <= index)
            return false;

        // 등록
        m_slots.Add(consume);
        // The refresh starts at the found index and runs to the last slot, while the item itself
        // is appended at the end of the list.
        NotifyChangeFrom(index);

        return true;
    }
    //! 인벤토리의 소모품을 사용하다
    public bool Use(int index)
    {
        IConsume consume = GetSlot(index);
        if (consume == null)
        {
            // NOTICE: 없는 슬롯을 사용해달라는 요청이 오면 모두 기각한다.
            //         이 경우, Inventory의 관리 범위를 넘어선 툴 단계의 오류인지 확인해야한다. 
        }
        else
        {
            // An item whose Use returns false stays in its slot, and the call reports false.
            if (consume.Use())
            {
                m_slots.RemoveAt(index);
                // Later items shift down one index, so every slot from here to the last is
                // refreshed.
                NotifyChangeFrom(index);
                return true;
            }
        }

        return false;
    }
    //! 인벤토리의 소모품을 버리다
    public void Throw(int index)
    {
        // An out-of-range index is ignored without any notification.
        if (index < 0 || m_slots.Count <= index)
        {
            // 툴 단계에서 체크해야한다.(index가 범위 밖에 있는가?)
            return;
        }

        m_slots.RemoveAt(index);
        NotifyChangeFrom(index);
    }
    //! 인벤토리의 슬롯을 잠금/해제하다
    public void SetLock(int index, bool on)
    {
        if (on)
            m_locked.Add(index);
        else
            m_locked.Remove(index);

        NotifyChange(index);
    }


    int GetFreeSlot()
    {
        // The search starts at the first index past the stored items and skips locked indexes. It
        // returns -1 when no unlocked index remains below MaxCount.
        for (int i = m_slots.Count; i < MaxCount; ++i)
        {
            if (m_locked.Contains(i)) continue;
            else return i;
        }

        return -1;  // ERROR
    }
    public IConsume GetSlot(int index)
    {
        if (0 <= index && index < m_slots.Count)
            return m_slots[index];
        return null;
    }
    public bool IsLocked(int index)
    {
        return m_locked.Contains(index);
    }
    public bool IsFull()
    {
        // Locked slots count as used, so with MaxCount 5, one lock and four items the inventory is
        // full.
        return MaxCount <= (ItemCount + m_locked.Count);
    }


    //! Notify
    public void NotifyChange(int index)
    {
        if (m_onChanged != null)
            m_onChanged(index, index);
    }
    public void NotifyChangeFrom(int index)
    {
        if (m_onChanged != null)
            m_onChanged(index, MaxCount - 1);
    }
    public void AddListener(InventorySlotChangedDelegate onChanged)
    {
        // Delegates are combined, so every listener added is called, in the order added.
        m_onChanged += onChanged;
    }
}
