// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi.Video types (names only).
namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// What video capture the device supports.
    /// </summary>
    public class VideoCapabilities
    {
    }
}
