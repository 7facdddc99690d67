// Stand-in for the ad networks: shows no ad, logs so, and reports that nothing was shown.
using System;
using UnityEngine;

public static class AdStub
{
    public static void ShowInterstitial()
    {
        Debug.Log("Ad: interstitial not shown (stand-in)");
    }

    // onClosed(false): no ad was watched, so no reward.
    public static void ShowRewarded(Action<bool> onClosed)
    {
        Debug.Log("Ad: rewarded movie not shown (stand-in)");
        onClosed(false);
    }
}
