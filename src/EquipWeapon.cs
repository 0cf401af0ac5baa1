/*
 * Weapon equipment built from weapon data, with zero HP and armor and damage taken from the data.
 * Append takes the larger damage of this weapon and the other item and resets this damage with it.
 * For example, 4 appended with 7 resets to 7, while 7 appended with 4 resets to 7.
 */
using UnityEngine;

public class EquipWeapon : IEquip
{
    public eEquipType Type { get { return eEquipType.Weapon; } }


    public ClampedInt HP { get; private set; }
    public ClampedInt Damage { get; private set; }
    public ClampedInt Armor { get; private set; }

    public DataCard Data { get; private set; }
    public Sprite Sprite { get; private set; }


    DataWeapon m_weaponData;


    public EquipWeapon(DataCard data)
    {
        m_weaponData = data as DataWeapon;

        HP = new ClampedInt(0);
        Armor = new ClampedInt(0);
        Damage = new ClampedInt(m_weaponData.damage);

        Data = data;
    }


    public void Append(IEquip other)
    {
        int damage = Mathf.Max(Damage, other.Damage);
        Damage.Reset0N(damage);
    }
}
