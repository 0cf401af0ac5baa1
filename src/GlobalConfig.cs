/// <summary>
/// Settings fixed at build time.
/// </summary>
public static class GlobalConfig
{
    /// <summary>
    /// The language of the text and tooltip tables (Json/Texts_{lang}, Json/Tooltips_{lang}).
    /// </summary>
    public const string Language = "en";
}
