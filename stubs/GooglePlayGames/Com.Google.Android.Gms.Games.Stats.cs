// Stand-in for the Google Play Games plug-in's Com.Google.Android.Gms.Games.Stats types (names only).
namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Statistics of a player.
    /// </summary>
    public interface PlayerStats
    {
    }

    /// <summary>
    /// The concrete result of loading the player stats. (The plug-in's class implements
    /// Stats_LoadPlayerStatsResult, which lives in src/ and so cannot be named here.)
    /// </summary>
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
