/*
 * Weapon card data that adds a Weapon skill after base post-serialization and is valid only with
 * positive damage, plus its serializable group with a by-group filter.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DataWeapon : DataCard {
    public int damage;

    public DataWeapon() {
    }

    public override void PostSerialize(eCardType type) {
        base.PostSerialize(type);
        Skills.Add(new DataSkill(eSkillType.Weapon, 0));
    }

    public override bool IsValid() {
        if (!base.IsValid()) {
            return false;
        }
        // Zero damage fails too: a weapon must add at least 1.
        if (damage <= 0) {
            return false;
        }
        return true;
    }
}

[Serializable]
public class DataWeaponGroup : DataCardGroup {
    public List<DataWeapon> data;

    public DataWeaponGroup() {
    }

    public override DataCard[] GetJson() {
        return data.ToArray();
    }

    public DataWeapon[] Find(int group) {
        return data.FindAll((x) => x.group == group).ToArray();
    }
}
