// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms (sign-in and leaderboards kept in memory, achievements logged).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }

    // One user's score on one leaderboard.
    internal class Score : IScore
    {
        public string userID { get; set; }
        public long value { get; set; }
        public int rank { get; set; }
    }

    // The one user of this device; signing in always succeeds.
    internal class LocalUser : ILocalUser
    {
        /// <summary>
        /// Fixed id and name, where Unity's user comes from the platform's sign-in.
        /// </summary>
        public string id { get { return "local"; } }
        public string userName { get { return "Player"; } }
        public bool authenticated { get; set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null) { callback(true); }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser s_localUser = new LocalUser();
        // leaderboard id -> user id -> best score, boards in the order first reported
        private static Dictionary<string, Dictionary<string, long>> s_boards = new Dictionary<string, Dictionary<string, long>>();
        private static List<string> s_boardOrder = new List<string>();

        public static ILocalUser localUser { get { return s_localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (s_localUser.authenticated == false)
            {
                Answer(callback, false);
                return;
            }

            Dictionary<string, long> scores;
            if (s_boards.TryGetValue(board, out scores) == false)
            {
                scores = new Dictionary<string, long>();
                s_boards.Add(board, scores);
                s_boardOrder.Add(board);
            }

            long best;
            if (scores.TryGetValue(s_localUser.id, out best) == false || best < score)
            {
                scores[s_localUser.id] = score;
            }
            Answer(callback, true);
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (s_localUser.authenticated == false)
            {
                Answer(callback, false);
                return;
            }

            // Writes a log line only; nothing is stored, and Unity would send the progress to the
            // platform.
            StandIn.Host.Write("Social: achievement " + id + " " + progress.ToString(CultureInfo.InvariantCulture));
            Answer(callback, true);
        }

        // The board's scores best first, ranked from 1; none when signed out or the board is unknown.
        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            IScore[] result = Ranked(board);
            if (callback != null) { callback(result); }
        }

        // Profiles of the ids that are known users; unknown ids are left out.
        public static void LoadUsers(string[] ids, Action<IUserProfile[]> callback)
        {
            var profiles = new List<IUserProfile>();
            foreach (string id in ids ?? new string[0])
            {
                if (id == s_localUser.id)
                {
                    profiles.Add(s_localUser);
                }
            }
            if (callback != null) { callback(profiles.ToArray()); }
        }

        /// <summary>
        /// Writes each board's ranked scores as log lines instead of opening the platform's
        /// leaderboard screen as Unity does.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            if (s_localUser.authenticated == false)
            {
                StandIn.Host.Write("Social: not signed in");
                return;
            }
            if (s_boardOrder.Count == 0)
            {
                StandIn.Host.Write("Leaderboard: no scores");
                return;
            }

            foreach (string board in s_boardOrder)
            {
                foreach (IScore score in Ranked(board))
                {
                    StandIn.Host.Write(string.Format(CultureInfo.InvariantCulture, "Leaderboard {0}: {1}. {2} {3}",
                        board, score.rank, UserName(score.userID), score.value));
                }
            }
        }

        // Signed out, no scores (Host.Reset calls it).
        internal static void ResetStandIn()
        {
            s_localUser.authenticated = false;
            s_boards.Clear();
            s_boardOrder.Clear();
        }

        private static IScore[] Ranked(string board)
        {
            Dictionary<string, long> scores;
            if (s_localUser.authenticated == false || board == null || s_boards.TryGetValue(board, out scores) == false)
            {
                return new IScore[0];
            }

            var ordered = scores.OrderByDescending(pair => pair.Value).ThenBy(pair => pair.Key, StringComparer.Ordinal).ToList();
            var result = new IScore[ordered.Count];
            for (int i = 0; i < ordered.Count; i++)
            {
                result[i] = new Score { userID = ordered[i].Key, value = ordered[i].Value, rank = i + 1 };
            }
            return result;
        }

        private static string UserName(string userId)
        {
            return userId == s_localUser.id ? s_localUser.userName : userId;
        }

        private static void Answer(Action<bool> callback, bool success)
        {
            if (callback != null) { callback(success); }
        }
    }
}
