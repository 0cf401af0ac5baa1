// Stand-in for the Google Play Games plug-in's GooglePlayGames types (names only).
namespace GooglePlayGames
{
    /// <summary>
    /// Client for the sign-in tokens.
    /// </summary>
    public interface TokenClient
    {
    }
}
