/// <summary>
/// Trash card with no fields of its own; setup overrides the loaded weight after base setup and
/// appends a Trash skill.
/// </summary>
[System.Serializable]
public class DataTrash : DataCard
{
    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        // 쓰레기는 등장확률 1이 고정
        dice = 1;

        Skills.Add(new DataSkill(eSkillType.Trash, 0));
    }
}
