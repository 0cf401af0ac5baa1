/*
 * Stage table plus two balance entries; PostSerialize sorts stages by ascending level and then
 * prepares each one, and Get and GetLastLevel depend on that order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class DataStageGroup : IDataGroup
{
    public List<DataStage> data = null;
    public DataStageBalance after_boss = null;
    public DataStageBalance last = null;

    /// <summary>
    /// 마지막 스테이지가 몇 레벨인지를 구합니다. 
    /// </summary>
    public int GetLastLevel()
    {
        // Throws ArgumentOutOfRangeException on an empty list.
        return data[data.Count - 1].level;
    }

    // Json에서 빌드 후 호출
    public void PostSerialize()
    {
        data.Sort((DataStage l, DataStage r) => { return l.level.CompareTo(r.level); });

        foreach(var stage in data)
        {
            stage.PostSerialize();
        }
    }

    public bool IsValid()
    {
        return (0 < data.Count && data.All(x => x.IsValid()) && after_boss.IsValid() && last.IsValid());
    }

    public IData[] GetJson()
    {
        return data.ToArray();
    }

    /// <summary>
    /// Returns the highest-level stage not above the request, or the first stage for levels below
    /// it: with levels 1, 5, 10, Get(7) gives 5, Get(0) gives 1 and Get(12) gives 10.
    /// </summary>
    public DataStage Get(int level)
    {
        if (data.Count == 0)
        {
            return null;
        }

        for (int i = 0; i < data.Count; ++i)
        {
            var stage = data[i];
            if (level < stage.level)
            {
                return data[Mathf.Max(0, i - 1)];
            }
        }

        return data[data.Count - 1];
    }
}
