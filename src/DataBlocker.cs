/*
 * Blocker card data. Post-serialization adds a Blocker skill and loads the ground sprite from
 * ground_path through Resources. Validity also needs a positive turn count and a loaded ground
 * sprite. The group class returns the JSON list and finds entries by exact group number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class DataBlocker : DataCard
{
    public int turn;
    public string ground_path;
    public Sprite GroundSprite { get; private set; }

    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        Skills.Add(new DataSkill(eSkillType.Blocker, 0));

        GroundSprite = Resources.Load<Sprite>(ground_path);
    }
    public override bool IsValid()
    {
        return base.IsValid() && 0 < turn && GroundSprite != null;
    }
}


[Serializable]
public class DataBlockerGroup : DataCardGroup
{
    public List<DataBlocker> data;


    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }
    public DataBlocker[] Find(int group)
    {
        return data.FindAll(x => { return x.group == group; }).ToArray();
    }
}
