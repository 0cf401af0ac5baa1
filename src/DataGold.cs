/*
 * Gold card data. Post-serialization adds a Gold skill and forces dice to 1. Validity needs a
 * positive min that is no greater than max. The group class returns the JSON list and finds
 * entries by exact group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class DataGold : DataCard
{
    public int min;
    public int max;


    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        Skills.Add(new DataSkill(eSkillType.Gold, 0));    // normal attack skill for [gold]

        dice = 1;
    }
    public override bool IsValid()
    {
        return base.IsValid() && (0 < min) && !(min > max);
    }
    public int GetRandom()
    {
        // The upper bound is max + 1 because the integer Range excludes it; for example, min 5 and
        // max 10 yield 5 through 10.
        return UnityEngine.Random.Range(min, max + 1);
    }
}


[Serializable]
public class DataGoldGroup : DataCardGroup
{
    public List<DataGold> data;


    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }
    public DataGold[] Find(int group)
    {
        return data.FindAll(x => { return x.group == group; }).ToArray();
    }
}
