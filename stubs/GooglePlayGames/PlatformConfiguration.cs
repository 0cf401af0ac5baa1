// Stand-in for the Google Play Games plug-in's GooglePlayGames.Native.PInvoke types (names only).
namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>
    /// Platform-specific configuration of the native client.
    /// </summary>
    public abstract class PlatformConfiguration
    {
    }
}
