/// <summary>
/// Potion card. Its HP stat comes from the potion data. InitSkills passes the data stored by
/// SetData to each skill as a SkillPotion, so SetData must run first. Any non-Normal state is
/// replaced by Destroy.
/// </summary>
class CardPotion : CardBase
{
    DataPotion m_data;


    //! Initialize
    public override void SetData(DataCard data)
    {
        m_data = data as DataPotion;

        Type = m_data.Type;

        HP = new CardStat(m_data.hp);

        Data = m_data;


        NotifyDataChange();
    }
    public override void InitSkills()
    {
        base.InitSkills();

        // 스킬에게 음료의 정보를 전달합니다.
        foreach (ISkill skill in Skills)
        {
            SkillPotion potionSkill = skill as SkillPotion;
            potionSkill.Init(m_data);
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
