namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

    /// <summary>
    /// Access to the player stats.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        /// Returns the concrete result object inside a PendingResult, not the result interface
        /// itself.
        /// </summary>
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);
    }
}
