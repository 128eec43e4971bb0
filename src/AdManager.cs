/*
 * Wraps Unity Ads for rewarded videos. The SDK is initialised when the singleton is created, and a
 * placement that is not ready reports Failed to the callback at once instead of showing anything.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : Singleton<AdManager>
{
    private const string GameId = "1234567";
    private const string RewardedPlacement = "rewardedVideo";

    protected override void OnCreate()
    {
        Advertisement.Initialize(GameId);
    }

    public void ShowRewardedAd(Action<ShowResult> callback)
    {
        if (!Advertisement.IsReady(RewardedPlacement))
        {
            callback(ShowResult.Failed);
            return;
        }
        // Whether the video was finished, skipped or failed is reported only through the callback.
        Advertisement.Show(RewardedPlacement, new ShowOptions { resultCallback = callback });
    }

    public void ShowRewardedAdForGainGem(Action<ShowResult> callback)
    {
        // The gem reward uses the same placement and result flow as any rewarded ad.
        ShowRewardedAd(callback);
    }
}
