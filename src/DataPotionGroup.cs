/*
 * Card group for potions; Find backs the potion link in DataLootGroup.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class DataPotionGroup : DataCardGroup
{
    public List<DataPotion> data = null;

    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }

    /// <summary>
    /// Returns a new array of potions with this group number, empty when none match.
    /// </summary>
    public DataPotion[] Find(int group)
    {
        return data.FindAll(x => x.group == group).ToArray();
    }
}
