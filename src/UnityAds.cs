#define UNITYADS

using UnityEngine;
using System.Collections;
using System.Security;
using System.Security.Cryptography;

using GMCommandLine;

public class UnityAds
{
    private static UnityAds instance;

    [HideInInspector]
    public bool supportPlatform;
    
    public static UnityAds Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UnityAds();
                instance.AdsInit();
            }
            return instance;
        }
    }

    void AdsInit()
    {
    #if UNITYADS

        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
            supportPlatform = true;
        }
        else
        {
			supportPlatform = false;
            Debug.Log("Platform not supported");
        }
    
    #endif
    }

    public IEnumerator ShowAdCheck()
    {
        UserData.UnityAdsTempData.OnPlayAds = true;
#if UNITYADS
        while (!UnityEngine.Advertisements.Advertisement.IsReady())
        {
            yield return 0;
        }

        UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
        options.resultCallback = AdCallBack;

        UnityEngine.Advertisements.Advertisement.Show("rewardedVideoZone", options);
#endif
    }
    
    void AdCallBack(UnityEngine.Advertisements.ShowResult result)
    {
#if UNITYADS

        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.Log("Ad Failed");
                UserData.UnityAdsTempData.OnPlayAds = false;
                AnalyticsManager.Instance.CustomerEvent("Watch Ads and does not compelete the vedio");
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.Log("Ad Skip");
                UserData.UnityAdsTempData.OnPlayAds = false;
                AnalyticsManager.Instance.CustomerEvent("Skip Ads");
                break;
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("Ad Finish");

                ShopItem.getShopItem().SuccessWatchingAds();

                UserData.UnityAdsTempData.OnPlayAds = false;

                AnalyticsManager.Instance.ResourceSourceEvent("Coin", ShopItem.AdsCoin, "WatchAds", "GetCoin ");

                break;

        }
#endif
    }

    public IEnumerator WatchAdsRevive()
    {
        UserData.UnityAdsTempData.OnPlayAds = true;
#if UNITYADS
        while (!UnityEngine.Advertisements.Advertisement.IsReady())
        {
            yield return 0;
        }

        UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
        options.resultCallback = ReviveAdCallBack;

        UnityEngine.Advertisements.Advertisement.Show("rewardedVideoZone", options);
#endif
    }

    void ReviveAdCallBack(UnityEngine.Advertisements.ShowResult result)
    {
#if UNITYADS

        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.Log("Ad Failed");
                UserData.UnityAdsTempData.OnPlayAds = false;
                AnalyticsManager.Instance.CustomerEvent("Watch Ads and does not compelete the vedio");
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.Log("Ad Skip");
                UserData.UnityAdsTempData.OnPlayAds = false;
                AnalyticsManager.Instance.CustomerEvent("Skip Ads");
                break;
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("Ad Finish");

                GMCommandLine.GMTool.Instance.HandleCommand("Revive");

                UserData.UnityAdsTempData.OnPlayAds = false;

                AnalyticsManager.Instance.ResourceSourceEvent("Life", 1, "WatchAds", "Revive");

                break;

        }
#endif
    }
}
