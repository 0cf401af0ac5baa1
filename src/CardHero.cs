using UnityEngine;

/// <summary>
/// The player's hero, the only card with an inventory.
/// </summary>
public class CardHero : CardBase
{
    DataHero m_data;


    protected override void Awake()
    {
        base.Awake();

        Inventory = gameObject.AddComponent<InventoryHero>();
    }


    //! Initialize
    public override void SetData(DataCard data)
    {
        m_data = data as DataHero;

        Type = m_data.Type;

        HP = new CardStat(m_data.hp);
        Damage = new CardStat(m_data.damage);
        Armor = new CardStat(m_data.armor);

        Data = m_data;

        // Shows the inventory panel for this hero.
        Inventory.SetOwner(this);

        NotifyDataChange();
    }
}
