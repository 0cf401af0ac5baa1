/*
 * Hero data group. Its Link appends two skills from the skill table to every hero: the one found
 * under "skipturn", then the one named in skill1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class DataHeroGroup : DataCardGroup
{
    public List<DataHero> data;


    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }
    public void Link(DataSkillGroup skills)
    {
        foreach (DataHero hero in data)
        {
            hero.AddSkill(skills.Find("skipturn"));
            hero.AddSkill(skills.Find(hero.skill1));
        }
    }
}
