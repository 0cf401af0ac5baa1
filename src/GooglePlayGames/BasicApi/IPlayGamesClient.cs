using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.Video;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate for notifying the game of an invitation that was received. 
    /// 
    /// <para>If <paramref name="shouldAutoAccept"/> is true, then this invitation was received
    /// as a result of the user accepting the invitation in the notification popup, and the
    /// game should immediately go into the flow of accepting the invitation without giving
    /// the user a choice of rejecting it.</para>
    /// 
    /// <para>If <paramref name="shouldAutoAccept"/> is false, then this invitation was
    /// received from the notification popup, but the user did not explicitly click on the
    /// toast or message in the notification area.  The game should not interrupt the user's
    /// current activity, but should preserve the invitation and let the user decide whether
    /// to accept it.</para>
    /// </summary>
    /// <param name="invitation">
    /// The invitation that was received.
    /// </param>
    /// 
    /// <param name="shouldAutoAccept">
    /// If true, auto accept this invitation.  Otherwise, do not auto accept but hold onto
    /// the invitation and provide the user an in-game way to accept the invitation.
    /// </param>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    /// <summary>
    /// The possible sources for fetching data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// If no valid cached data, wait for network data.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Fetch from the network only.
        /// </summary>
        ReadNetworkOnly = 1
    };

    /// <summary>
    /// Leaderboard time span.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Daily.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Weekly.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// All time.
        /// </summary>
        AllTime = 3
    };

    /// <summary>
    /// Leaderboard collections.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Public collection.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Social collection.
        /// </summary>
        Social = 2
    };

    /// <summary>
    /// Leaderboard start.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Top scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Scores centered on the player.
        /// </summary>
        PlayerCentered = 2,
    };

    /// <summary>
    /// Video Capture Overlay State
    /// </summary>
    public enum VideoCaptureOverlayState
    {
       /// <summary>
       /// Unknown
       /// </summary>
       Unknown = -1,

       /// <summary>
       /// Shown
       /// </summary>
       Shown = 1,

       /// <summary>
       /// Started
       /// </summary>
       Started = 2,

       /// <summary>
       /// Stopped
       /// </summary>
       Stopped = 3,

       /// <summary>
       /// Dismissed
       /// </summary>
       Dismissed = 4
    };

    /// <summary>
    /// Video Quality Level
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Standard Definitition (480 x 720p)
        /// </summary>
        SD = 0,

        /// <summary>
        /// High Definition (720p)
        /// </summary>
        HD = 1,

        /// <summary>
        /// Extra High Definition (1080p)
        /// </summary>
        XHD = 2,

        /// <summary>
        /// Full High Definition (Over 1080p)
        /// </summary>
        FullHD = 3
    };

    /// <summary>
    /// Video Capture Mode
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// File
        /// </summary>
        File = 0,

        /// <summary>
        /// Stream
        /// </summary>
        Stream = 1
    };

    /// <summary>
    /// Gravity.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Top.
        /// </summary>
        TOP = 0x30,

        /// <summary>
        /// Bottom.
        /// </summary>
        BOTTOM = 0x50,

        /// <summary>
        /// Left.
        /// </summary>
        LEFT = 0x03,

        /// <summary>
        /// Right.
        /// </summary>
        RIGHT = 0x05,

        /// <summary>
        /// Horizontal Center.
        /// </summary>
        CENTER_HORIZONTAL = 0x01
    }
}
