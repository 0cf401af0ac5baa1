// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi.Quests types (names only).
namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// A quest.
    /// </summary>
    public interface IQuest
    {
    }
}
