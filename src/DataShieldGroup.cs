/*
 * Card group for shields; Find backs the shield link in DataLootGroup.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class DataShieldGroup : DataCardGroup
{
    public List<DataShield> data = null;

    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }

    /// <summary>
    /// Returns a new array of shields with this group number, empty when none match.
    /// </summary>
    public DataShield[] Find(int group)
    {
        return data.FindAll(x => x.group == group).ToArray();
    }
}
