// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi types (names only).
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Configuration of the Play Games client.
    /// </summary>
    public struct PlayGamesClientConfiguration
    {
    }

    /// <summary>
    /// Status codes of the Google Play services.
    /// </summary>
    public enum CommonStatusCodes
    {
        Success = 0
    }

    /// <summary>
    /// Statistics of the signed-in player.
    /// </summary>
    public class PlayerStats
    {
    }

    /// <summary>
    /// Status of a response; CommonTypesUtil.StatusIsSuccess treats values above 0 as success.
    /// </summary>
    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        LicenseCheckFailed = -1,
        InternalError = -2,
        NotAuthorized = -3,
        VersionUpdateRequired = -4,
        Timeout = -5
    }
}
