namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// An interface that exposes methods for calling back to Java.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// Construct a PlatformConfiguration from the specified PlayGamesClientConfiguration.
        /// </summary>
        /// <param name="clientConfig">The client config.</param>
        Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);

        /// <summary>
        /// Creates a token client.
        /// </summary>
        /// <param name="reset">If set to <c>true</c> reset.</param>
        TokenClient CreateTokenClient(bool reset);

        /// <summary>
        /// Gets player stats
        /// </summary>
        /// <param name="apiClientPtr">API client.</param>
        /// <param name="callback">Callback to be called with the loaded stats.</param>
        void GetPlayerStats(System.IntPtr apiClientPtr,
            Action<BasicApi.CommonStatusCodes, BasicApi.PlayerStats> callback);

        /// <summary>
        /// Sets the gravity for a popup window.
        /// </summary>
        /// <param name="apiClient">API client.</param>
        /// <param name="gravity">Gravity.</param>
        void SetGravityForPopups(System.IntPtr apiClient, BasicApi.Gravity gravity);
    }

    /// <summary>
    /// Reports the progress of an achievement.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
