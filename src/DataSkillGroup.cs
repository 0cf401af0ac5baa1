/*
 * Skill table from JSON; PostSerialize prepares each skill, and Link attaches tooltips found by
 * each skill's tooltip id.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class DataSkillGroup : IDataGroup
{
    public List<DataSkill> data = null;
    
    // Json에서 빌드 후 호출
    public void PostSerialize()
    {
        foreach(var skill in data)
        {
            skill.PostSerialize();
        }
    }

    public bool IsValid()
    {
        return (0 < data.Count && data.All(x => x.IsValid()) );
    }

    public IData[] GetJson()
    {
        return data.ToArray();
    }

    /// <summary>
    /// 스킬 타입으로 스킬을 찾는다
    /// </summary>
    public DataSkill Find(string type)
    {
        // Null or empty becomes "none", which is compared case-sensitively with type_name; the
        // result is null when nothing matches.
        if(string.IsNullOrEmpty(type))
        {
            type = "none";
        }

        return data.Find(x => x.type_name == type);
    }

    public void Link(DataTooltipGroup tooltips)
    {
        foreach(var skill in data)
        {
            // A missing id leaves the skill's Tooltip null, failing its IsValid.
            var tooltip = tooltips.Find(skill.tooltip);
            skill.SetTooltip(tooltip);
        }
    }
}
