// Stand-in for the ad SDK (an ad service is not rebuilt): the reward ad runs to its end at once and
// calls back once; the full-screen ad is only logged.
using System;
using UnityEngine;

public class OpenedSDK : IManager
{
    public void Init()
    {
    }

    public void Terminate()
    {
    }

    public void MyShowRewardAd(Action onAdEnd)
    {
        Debug.Log("(ad) reward ad shown to its end");
        onAdEnd();
    }

    public void MyShowFullscreenVideoAd()
    {
        Debug.Log("(ad) full-screen ad shown");
    }
}
