namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Hidden.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Revealed.
        /// </summary>
        Revealed = 2
    }
}
