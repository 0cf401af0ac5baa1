using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The game's face to the sign-in, leaderboard and achievement service (UnityEngine.Social).
/// </summary>
public static class GameService
{
    private static bool s_signing = false;

    /// <summary>
    /// The top scores of the leaderboard loaded last, best first.
    /// </summary>
    public static List<IScore> Scores { get; private set; } = new List<IScore>();

    /// <summary>
    /// The names of the players in Scores, by user id.
    /// </summary>
    public static Dictionary<string, string> Users { get; private set; } = new Dictionary<string, string>();

    /// <summary>
    /// GameConfig.Init calls it; it signs in while not signed in and not already signing in.
    /// </summary>
    public static void SignIn()
    {
        if (s_signing || IsSigned())
        {
            return;
        }

        s_signing = true;
        Social.localUser.Authenticate((bool success) =>
        {
            s_signing = false;
            if (!success)
            {
                Debug.Log("GameService : sign-in failed");
            }
        });
    }

    public static bool IsSigned()
    {
        return Social.localUser.authenticated;
    }

    public static void ReportScore(int score)
    {
        Report(eScoreType.Score, score);
    }

    public static void ReportTurn(int turn)
    {
        Report(eScoreType.Turn, turn);
    }

    private static void Report(eScoreType type, int value)
    {
        if (!IsSigned())
        {
            return;
        }

        Social.ReportScore(value, GetLeaderboardID(type), (bool success) => { });
    }

    public static void UnlockAchievement(eAchievementType type)
    {
        string id = GetAchievementID(type);
        if (!IsSigned() || id == null)
        {
            return;
        }

        Social.ReportProgress(id, 100.0, (bool success) => { });
    }

    public static void ShowLeaderboard()
    {
        if (!IsSigned())
        {
            return;
        }

        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Loads the top count scores of the leaderboard into Scores and calls onScoreLoaded; with
    /// loadUsers, then loads their players' names into Users and calls onUserLoaded. Either
    /// delegate may be null.
    /// </summary>
    public static void LoadScores(eScoreType type, int count, OnGameScoreLoaded onScoreLoaded, OnGameUserLoaded onUserLoaded, bool loadUsers)
    {
        string board = GetLeaderboardID(type);
        if (!IsSigned() || board == null)
        {
            return;
        }

        Social.LoadScores(board, (IScore[] scores) =>
        {
            Scores = scores.Take(count).ToList();
            if (onScoreLoaded != null)
            {
                onScoreLoaded();
            }

            if (!loadUsers)
            {
                return;
            }

            string[] ids = Scores.Select(x => x.userID).Distinct().ToArray();
            Social.LoadUsers(ids, (IUserProfile[] users) =>
            {
                Users = new Dictionary<string, string>();
                foreach (IUserProfile user in users)
                {
                    Users[user.id] = user.userName;
                }

                if (onUserLoaded != null)
                {
                    onUserLoaded();
                }
            });
        });
    }

    private static string GetLeaderboardID(eScoreType type)
    {
        switch (type)
        {
            case eScoreType.Score:
                return GPGSIds.leaderboard_score;
            case eScoreType.Turn:
                return GPGSIds.leaderboard_turn;
            default:
                return null;
        }
    }

    private static string GetAchievementID(eAchievementType type)
    {
        switch (type)
        {
            case eAchievementType.FirstMove:
                return GPGSIds.achievement_first_move;
            case eAchievementType.FirstStageClear:
                return GPGSIds.achievement_first_stage_clear;
            default:
                return null;
        }
    }
}
