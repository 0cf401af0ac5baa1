/// <summary>
/// Text entry pairing an id with its string; valid when both are non-empty.
/// </summary>
[System.Serializable]
public class DataText : IData
{
    public string id;
    public string text;

    public bool IsValid()
    {
        return (0 < id.Length && 0 < text.Length);
    }

    public void PostSerialize()
    {}
}
