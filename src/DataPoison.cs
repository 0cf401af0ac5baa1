/// <summary>
/// Poison card with a duration and a per-tick damage; setup appends a Poison skill, validation
/// requires both to be positive, and Fill copies both into another DataPoison.
/// </summary>
[System.Serializable]
public class DataPoison : DataCard
{
    public int duration = 0;
    public int tick_damage = 0; 

    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        Skills.Add(new DataSkill(eSkillType.Poison, 0));
    }

    public override bool IsValid()
    {
        return (base.IsValid() && 0 < duration && 0 < tick_damage);
    }

    public override void Fill(DataCard data)
    {
        base.Fill(data);

        var instance = (data as DataPoison);
        instance.duration = duration;
        instance.tick_damage = tick_damage;
    }
}
