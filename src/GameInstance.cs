using UnityEngine;

/// <summary>
/// What one run of the game keeps between scenes: the board type, the chosen hero and the fixed
/// rules of play.
/// </summary>
public static class GameInstance
{
    public const int InventorySlotCount = 4;
    public const int InventoryUnlockGold = 30;
    public const int FreeRetryBase = 3;
    public const float HeroAdIgnoreSec = 300.0f;

    /// <summary>
    /// The menu sets it; 4x4 until then, so a scene loaded on its own still has a board.
    /// </summary>
    public static eGameType GameType { get; set; } = eGameType.Single4x4;

    /// <summary>
    /// The hero chosen in PrepareScene; CardFactory creates that hero.
    /// </summary>
    public static int HeroID { get; set; }

    public static RewardedVideoBonus Bonus { get; set; }

    /// <summary>
    /// The board's rows and columns for GameType.
    /// </summary>
    public static CellCount GetGameCellSize()
    {
        switch (GameType)
        {
            case eGameType.Single3x3:
                return new CellCount(3, 3);
            case eGameType.Single5x5:
                return new CellCount(5, 5);
            default:
                return new CellCount(4, 4);
        }
    }
}
