/// <summary>
/// 리더보드, 업적 아이디
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Leaderboard and achievement id constants, so callers can use these names instead of
    /// repeating the string literals.
    /// </summary>
    public const string leaderboard_score = "LEADERBOARD_SCORE_ID";
    public const string achievement_first_stage_clear = "ACHIEVEMENT_FIRST_STAGE_CLEAR_ID";
    public const string leaderboard_turn = "LEADERBOARD_TURN_ID";
    public const string achievement_first_move = "ACHIEVEMENT_FIRST_MOVE_ID";
}
