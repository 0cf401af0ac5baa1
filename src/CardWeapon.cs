/// <summary>
/// Weapon card. Its Damage stat comes from the weapon data. InitSkills passes the data stored by
/// SetData to each skill as a SkillWeapon, so SetData must run first. Any non-Normal state is
/// replaced by Destroy.
/// </summary>
class CardWeapon : CardBase
{
    DataWeapon m_data;


    //! Initialize
    public override void SetData(DataCard data)
    {
        m_data = data as DataWeapon;

        Type = m_data.Type;

        Damage = new CardStat(m_data.damage);

        Data = m_data;


        NotifyDataChange();
    }
    public override void InitSkills()
    {
        base.InitSkills();

        // 스킬에게 무기의 정보를 전달합니다.
        foreach (ISkill skill in Skills)
        {
            SkillWeapon weaponSkill = skill as SkillWeapon;
            weaponSkill.Init(m_data);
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
