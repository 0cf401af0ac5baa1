/*
 * Antidote card data. After the base post-serialization, each antidote gets one Antidote skill
 * entry. The group class returns the JSON list and filters it by exact group number, with no
 * fallback to lower groups.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class DataAntidote : DataCard
{
    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        Skills.Add(new DataSkill(eSkillType.Antidote, 0));    // normal attack skill for [antidote]
    }
}


[Serializable]
public class DataAntidoteGroup : DataCardGroup
{
    public List<DataAntidote> data;


    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }
    public DataAntidote[] Find(int group)
    {
        return data.FindAll(x => { return x.group == group; }).ToArray();
    }
}
