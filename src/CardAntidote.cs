/// <summary>
/// Antidote card. SetData stores the data as DataAntidote and takes its type. InitSkills passes
/// that stored data to each skill as a SkillAntidote, so it expects SetData to have run first. Any
/// state other than Normal becomes Destroy.
/// </summary>
class CardAntidote : CardBase
{
    DataAntidote m_data;


    //! Initialize
    public override void SetData(DataCard data)
    {
        m_data = data as DataAntidote;

        Type = m_data.Type;

        Data = m_data;


        NotifyDataChange();
    }
    public override void InitSkills()
    {
        base.InitSkills();

        // 스킬에게 해독제의 정보를 전달합니다.
        foreach (ISkill skill in Skills)
        {
            SkillAntidote antidoteSkill = skill as SkillAntidote;
            antidoteSkill.Init(m_data);
        }
    }
    public override void ChangeState(eCardState state)
    {
        if (state != eCardState.Normal)
        {
            state = eCardState.Destroy;
        }

        base.ChangeState(state);
    }
}
