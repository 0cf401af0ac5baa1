/// <summary>
/// Shield card. Its Armor stat comes from the shield data. InitSkills passes the data stored by
/// SetData to each skill as a SkillShield, so SetData must run first. Any non-Normal state is
/// replaced by Destroy.
/// </summary>
class CardShield : CardBase
{
    DataShield m_data;


    //! Initialize
    public override void SetData(DataCard data)
    {
        m_data = data as DataShield;

        Type = m_data.Type;

        Armor = new CardStat(m_data.armor);

        Data = m_data;


        NotifyDataChange();
    }
    public override void InitSkills()
    {
        base.InitSkills();

        // 스킬에게 방패의 정보를 전달합니다.
        foreach (ISkill skill in Skills)
        {
            SkillShield shieldSkill = skill as SkillShield;
            shieldSkill.Init(m_data);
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
