// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi.Events types (names only).
namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// An event of the game.
    /// </summary>
    public interface IEvent
    {
    }
}
