/*
 * Shield equipment built from shield data, with zero HP and damage and armor taken from the data.
 * Append takes the larger armor of this shield and the other item and resets this armor with it.
 * For example, 3 appended with 5 resets to 5, while 5 appended with 3 resets to 5.
 */
using UnityEngine;

public class EquipShield : IEquip
{
    public eEquipType Type { get { return eEquipType.Shield; } }


    public ClampedInt HP { get; private set; }
    public ClampedInt Damage { get; private set; }
    public ClampedInt Armor { get; private set; }

    public DataCard Data { get; private set; }


    private DataShield m_shieldData;


    public EquipShield(DataCard data)
    {
        m_shieldData = data as DataShield;

        HP = new ClampedInt(0);
        Damage = new ClampedInt(0);
        Armor = new ClampedInt(m_shieldData.armor);

        Data = data;
    }


    public void Append(IEquip other)
    {
        int armor = Mathf.Max(Armor, other.Armor);
        Armor.Reset0N(armor);
    }
}
