// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi.SavedGame types (names only).
namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Metadata of a saved game.
    /// </summary>
    public interface ISavedGameMetadata
    {
    }
}
