// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi.Multiplayer types (names only).
namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// An invitation to a multiplayer match.
    /// </summary>
    public class Invitation
    {
    }
}
