/// <summary>
/// Potion card carrying an hp value; setup appends a Potion skill and validation requires hp above
/// zero.
/// </summary>
[System.Serializable]
public class DataPotion : DataCard
{
    public int hp = 0;

    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        Skills.Add(new DataSkill(eSkillType.Potion, 0));
    }

    public override bool IsValid()
    {
        return (base.IsValid() && 0 < hp);
    }
}
