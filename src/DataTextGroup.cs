/*
 * Per-language text table; PostSerialize moves the list into dict keyed by id and clears the list,
 * so validation, GetJson and Find read dict only.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class DataTextGroup : IDataGroup
{
    public List<DataText> data = null;

    // 텍스트 테이블의 Json 파일 명
    public static string GetPath(string lang)
    {
        // E.g. "en" gives "Json/Texts_en", loaded through Resources.
        return string.Format("Json/Texts_{0}", lang);
    }

    // Json에서 빌드 후 호출
    public void PostSerialize()
    {
        dict = new Dictionary<string, DataText>();
        foreach(var text in data)
        {
            // Dictionary.Add throws on a duplicate or null id, stopping setup.
            dict.Add(text.id, text);
        }

        data.Clear();

        foreach(DataText text in dict.Values)
        {
            text.PostSerialize();
        }
    }

    public bool IsValid()
    {
        // dict is null until PostSerialize runs, so this must come after it.
        return (0 < dict.Count && dict.Values.All(x => x.IsValid()) );
    }

    public IData[] GetJson()
    {
        return dict.Values.ToArray();
    }

    public Dictionary<string, DataText> dict = null;
    
    /// <summary>
    /// id의 텍스트를 찾는다. 없으면 id를 반환한다
    /// </summary>
    public string Find(string id)
    {
        DataText text = null;
        dict.TryGetValue(id, out text);

        return ((text != null) ? text.text : id);
    }
}
