/// <summary>
/// The bonus a rewarded video gives; Stage makes a new one at each restart. Nothing reads it yet,
/// so it holds nothing.
/// </summary>
public class RewardedVideoBonus
{
}
