namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

    /// <summary>
    /// Result of loading the player stats.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result
    {
        /// <summary>
        /// Extends Result, so getStatus() is available alongside the loaded player stats.
        /// </summary>
        PlayerStats getPlayerStats();
    }
}
