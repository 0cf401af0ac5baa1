/*
 * Per-language tooltip table; PostSerialize moves the list into dict keyed by id and clears the
 * list, and Find serves the lookups made by DataSkillGroup.Link.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class DataTooltipGroup : IDataGroup
{
    public List<DataTooltip> data = null;

    // 툴팁 테이블의 Json 파일 명
    public static string GetPath(string lang)
    {
        // E.g. "en" gives "Json/Tooltips_en".
        return string.Format("Json/Tooltips_{0}", lang);
    }

    // Json에서 빌드 후 호출
    public void PostSerialize()
    {
        dict = new Dictionary<string, DataTooltip>();
        foreach (var tooltip in data)
        {
            // Dictionary.Add throws on a duplicate or null id, stopping setup.
            dict.Add(tooltip.id, tooltip);
        }

        data.Clear();

        foreach (DataTooltip tooltip in dict.Values)
        {
            tooltip.PostSerialize();
        }
    }

    public bool IsValid()
    {
        return (0 < dict.Count && dict.Values.All(x => x.IsValid()));
    }

    public IData[] GetJson()
    {
        return dict.Values.ToArray();
    }

    public Dictionary<string, DataTooltip> dict = null;

    /// <summary>
    /// id의 툴팁을 찾는다
    /// </summary>
    public DataTooltip Find(string id)
    {
        DataTooltip tooltip = null;
        dict.TryGetValue(id, out tooltip);

        // Null when the id is absent.
        return tooltip;
    }
}
