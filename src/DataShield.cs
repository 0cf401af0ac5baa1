/// <summary>
/// Shield card carrying an armor value; setup appends a Shield skill and validation requires armor
/// above zero.
/// </summary>
[System.Serializable]
public class DataShield : DataCard
{
    public int armor = 0;
    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        Skills.Add(new DataSkill(eSkillType.Shield, 0));
    }

    public override bool IsValid()
    {
        return (base.IsValid() && 0 < armor);
    }
}
