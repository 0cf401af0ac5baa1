/*
 * Boss data is monster data whose dice is forced to 1 after post-serialization, overriding the
 * JSON value.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class DataBoss : DataMonster
{
    public override void PostSerialize(eCardType type)
    {
        base.PostSerialize(type);

        dice = 1;
    }
}


[Serializable]
public class DataBossGroup : DataMonsterGroup
{
    public List<DataBoss> data;


    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }
}
