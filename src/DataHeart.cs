/*
 * Heart card data. Post-serialization adds a single Heart skill, and validity also requires
 * positive hp. The group class returns the JSON list and finds entries by exact group number.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class DataHeart : DataCard
{
    public int hp;


    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        Skills.Add(new DataSkill(eSkillType.Heart, 0));    // normal attack skill for [heart]
    }
    public override bool IsValid()
    {
        return base.IsValid() && 0 < hp;
    }
}


[Serializable]
public class DataHeartGroup : DataCardGroup
{
    public List<DataHeart> data;


    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }
    public DataHeart[] Find(int group)
    {
        return data.FindAll(x => { return x.group == group; }).ToArray();
    }
}
