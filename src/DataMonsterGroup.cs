/*
 * Card group for monsters; GetJson copies the loaded list into an array.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataMonsterGroup : DataCardGroup
{
    public List<DataMonster> data = null;

    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }
}
