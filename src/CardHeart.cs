/// <summary>
/// Heart card. Its HP stat comes from the heart data. InitSkills passes the data stored by SetData
/// to each skill as a SkillHeart, so SetData must run first. Any non-Normal state is replaced by
/// Destroy.
/// </summary>
class CardHeart : CardBase
{
    DataHeart m_data;


    //! Initialize
    public override void SetData(DataCard data)
    {
        m_data = data as DataHeart;

        Type = m_data.Type;

        HP = new CardStat(m_data.hp);

        Data = m_data;


        NotifyDataChange();
    }
    public override void InitSkills()
    {
        base.InitSkills();

        // 스킬에게 하트의 정보를 전달합니다.
        foreach (ISkill skill in Skills)
        {
            SkillHeart heartSkill = skill as SkillHeart;
            heartSkill.Init(m_data);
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
