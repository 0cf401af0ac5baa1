/*
 * Random card. SetData only records the type and data without building any stats, and
 * CardRandomView displays it. InitSkills calls the parameterless Init on each skill as a
 * SkillRandom.
 */
using UnityEngine;

class CardRandom : CardBase
{
    DataRandom m_data;


    //! Initialize
    public override void SetData(DataCard data)
    {
        Type = data.Type;
        Data = data;

        NotifyDataChange();
    }
    protected override ICardView CreateView()
    {
        return gameObject.AddComponent<CardRandomView>();
    }
    public override void InitSkills()
    {
        base.InitSkills();

        // 스킬을 초기화합니다.
        foreach (ISkill skill in Skills)
        {
            SkillRandom randomSkill = skill as SkillRandom;
            randomSkill.Init();
        }
    }
}
