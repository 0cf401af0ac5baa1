/*
 * Card group for poison cards; GetJson returns the loaded list as an array.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataPoisonGroup : DataCardGroup
{
    public List<DataPoison> data = null;

    public override DataCard[] GetJson()
    {
        return data.ToArray();
    }
}
