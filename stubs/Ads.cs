// Stand-in for the ads SDK (AdsManager, CrossPromoManager). Not an ad network: each call prints what
// it would show, and a rewarded video plays to its end, then OnRewardedVideoCompleted is called.
using System;
using UnityEngine;

public class AdsManager
{
    public static AdsManager SharedInstance { get; } = new AdsManager();
    public Action<int> OnRewardedVideoCompleted;

    public void ShowBanner(int position) => Debug.Log("ad: banner shown");
    public void ShowAds() => Debug.Log("ad: full-screen ad shown");
    public void ShowInterstitialAds() => Debug.Log("ad: interstitial shown");
    public void ShowVideoInterstitialAds() => Debug.Log("ad: video interstitial shown");
    public void ShowMoreGames() => Debug.Log("ad: more games page shown");
    public void HideAllBanners() => Debug.Log("ad: banners hidden");
    public void DestroyAllBanners() => Debug.Log("ad: banners destroyed");

    public void ShowRewardedVideoAds()
    {
        Debug.Log("ad: rewarded video played to its end");
        OnRewardedVideoCompleted?.Invoke(1);
    }
}

public class CrossPromoManager
{
    public static CrossPromoManager SharedInstance { get; } = new CrossPromoManager();

    public void LoadBannerAd(GameObject banner) => Debug.Log("ad: cross-promo banner in " + banner.name);
}
