/*
 * Hero data. Post-serialization adds the HeroAttack skill and forces group to 1. Validity needs a
 * positive id, hp and damage, non-negative armor, and more than DefaultSkillCount skills, meaning
 * at least three. That means the attack skill plus two more added through AddSkill, so validation
 * only passes after those are linked.
 */
using System;
using UnityEngine;


[Serializable]
public class DataHero : DataCard
{
    static public readonly int DefaultSkillCount = 2;


    public int id;
    public bool ad;
    public int hp;
    public int damage;
    public int armor;
    public string skill1 = string.Empty;
    public string skill2 = string.Empty;


    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        Skills.Add(new DataSkill(eSkillType.HeroAttack, 0));    // normal attack skill for [Player]

        group = 1;
    }
    public override bool IsValid()
    {
        // [스킬1, 스킬2]는 [스킬테이블]을 참조합니다.
        return base.IsValid()
            && 0 < id   // 영웅의 고유번호 (DB 조회용)
            && 0 < hp
            && 0 < damage
            && 0 <= armor
            && DefaultSkillCount < Skills.Count;
    }


    public void AddSkill(DataSkill skill)
    {
        Skills.Add(skill);
    }
}
