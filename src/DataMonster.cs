/// <summary>
/// Monster card with combat stats, exp and a loot group; setup adds a MonsterAttack skill, and Fill
/// copies these fields into another DataMonster.
/// </summary>
[System.Serializable]
public class DataMonster : DataCard
{
    public int hp = 0;
    public int damage = 0;
    public int armor = 0;
    public int exp = -1;
    public int loot_group = -1;

    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        Skills.Add(new DataSkill(eSkillType.MonsterAttack, 0));
    }

    public override bool IsValid()
    {
        // exp and loot_group default to -1, so the JSON must set both to pass.
        return (base.IsValid() && 0 < hp && 0 < damage && 0 <= armor && 0 <= exp && 0 <= loot_group);
    }

    public override void Fill(DataCard data)
    {
        base.Fill(data);

        var instance = data as DataMonster;
        instance.hp = hp;
        instance.damage = damage;
        instance.armor = armor;
        instance.exp = exp;
        instance.loot_group = loot_group;
    }
}
