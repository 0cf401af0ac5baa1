/// <summary>
/// Random card naming, as a string, the card type it spawns; setup parses it case-insensitively
/// into SpawnType, using None when parsing throws on null, empty or unknown names, and adds a
/// Random skill, so IsValid fails for names that do not parse.
/// </summary>
[System.Serializable]
public class DataRandom : DataCard
{
    // 지정된 타입 문자열
    public string spawn_type;

    // 카드 타입
    public eCardType SpawnType { get; private set; }

    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        try
        {
            // 타입 스트링을 카드 타입으로 변환
            SpawnType = (eCardType)System.Enum.Parse(typeof(eCardType), spawn_type, true);
        }
        catch
        {
            SpawnType = eCardType.None;
        }

        Skills.Add(new DataSkill(eSkillType.Random, 0));
    }

    public override bool IsValid()
    {
        return (base.IsValid() && SpawnType != eCardType.None);
    }
}
