/*
 * Shows a Unity rewarded video ad on request through a static instance set in Awake, and logs how
 * the ad ended when the Advertisement callback reports Finished, Skipped or Failed.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instances;

    public void Awake()
    {
        Instances = this;
    }

    /// <summary>
    /// Returns true as soon as the placement is ready and Show has been called; how the ad ended
    /// arrives later through HandleShowResult, not through this return value.
    /// </summary>
    public bool ShowRewardeAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            return true;
        }
        return false;
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before resching the end.");
                break;
            case ShowResult.Failed:
                Debug.Log("The ad failed to be shown.");
                break;
        }
    }
}
