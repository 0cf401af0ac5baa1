using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Scene object that shows rewarded ads through Unity Ads.
/// </summary>
public class UnityAdManager : MonoBehaviour
{
    private const string GameId = "1234567";
    private const string RewardedPlacement = "rewardedVideo";

    /// <summary>
    /// GameConfig.Init calls it; it starts the ads service while it is not running.
    /// </summary>
    public static void Initialize()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(GameId, false);
        }
    }

    /// <summary>
    /// A rewarded ad is ready to show.
    /// </summary>
    public static bool IsReady()
    {
        return Advertisement.IsReady(RewardedPlacement);
    }

    /// <summary>
    /// Calls onFinished only when the ad was watched to the end, not when skipped or failed.
    /// </summary>
    public void ShowRewardedAd(RewardedVideoFinishedDelegate onFinished)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = (ShowResult result) =>
        {
            if (result == ShowResult.Finished)
            {
                if (onFinished != null)
                {
                    onFinished();
                }
            }
            else
            {
                Debug.Log("Rewarded ad : " + result);
            }
        };

        Advertisement.Show(RewardedPlacement, options);
    }
}
