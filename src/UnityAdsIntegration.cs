using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class UnityAdsIntegration : Singleton<UnityAdsIntegration>
{
    /// <summary>
    /// ShowAd walks the networks in this order and casts the stored index to it, so
    /// NUMBER_OF_AD_NETWORKS must stay last as the wrap-around bound.
    /// </summary>
    public enum AdNetwork
    {
        CHARTBOOST,
        AD_COLONY,
        VUNGLE,
        UNITY_ADS,
        NUMBER_OF_AD_NETWORKS
    }


    [SerializeField] private string unityAdsAppIdAndroid;
    [SerializeField] private string unityAdsAppIdIos;
    [SerializeField] private string adColonyAppIdAndroid;
    [SerializeField] private string adColonyZoneIdAndroid;
    [SerializeField] private string adColonyAppIdIos;
    [SerializeField] private string adColonyZoneIdIos;
    [SerializeField] private string vungleAppIdAndroid;
    [SerializeField] private string vungleAppIdIos;
    [SerializeField] private List<int> minutesToShowAds;

    string adColonyZoneId;
    /// <summary>
    /// Stored by ShowAd so the Chartboost, AdColony and Vungle completion handlers, which carry no
    /// callback of their own, report to the same caller. Until ShowAd runs (the developer buttons
    /// below), results go nowhere.
    /// </summary>
    private Action<ShowResult> resultCallback = result => { };

    // Use this for initialization
    void Start ()
    {
        InitUnityAds();
        InitChartBoost();
        InitAdColony();
        InitVungle();
    }

    //UnityAds-----------------------
    void InitUnityAds()
    {
        if (Advertisement.isSupported)
        {
            #if UNITY_IOS
            Advertisement.Initialize(unityAdsAppIdIos, true);
            #else
            Advertisement.Initialize(unityAdsAppIdAndroid, true);
            #endif
        }
    }

    //ChartBoost -----------------------
    void InitChartBoost ()
    {
        Invoke("CacheChartboostVideo", 1f);

        Chartboost.didCompleteRewardedVideo += Chartboost_didCompleteRewardedVideo;
    }

    //AdColony-----------------------
    void InitAdColony()
    {
        AdColony.OnV4VCResult = OnV4VCResult;

        #if UNITY_IOS
        adColonyZoneId = adColonyZoneIdIos;
        string adColonyAppId = adColonyAppIdIos;
        #else
        adColonyZoneId = adColonyZoneIdAndroid;
        string adColonyAppId = adColonyAppIdAndroid;
        #endif

        AdColony.Configure(
        "1.0",  // App version
        adColonyAppId, 
        new string[] { adColonyZoneId        }  // Zone ids
        ); 
    }

    //Vungle-----------------------
    void InitVungle ()
    {
        Vungle.init(vungleAppIdAndroid, vungleAppIdIos);
        Vungle.onAdEndedEvent += Vungle_onAdEndedEvent;
    }

    void CacheChartboostVideo ()
    {
        Chartboost.cacheRewardedVideo(CBLocation.GameOver);
    }

    /// <summary>
    /// Consultes the SDK to see whether any ad network has a rewardedVideo available or not.
    /// </summary>
    /// <returns><c>true</c>, if there is video available in any network, <c>false</c> otherwise.</returns>
    public bool IsThereVideoAvailable ()
    {
        return Advertisement.IsReady() || Chartboost.hasRewardedVideo(CBLocation.GameOver) || AdColony.IsV4VCAvailable(adColonyZoneId) || Vungle.isAdvertAvailable();
    }

    /// <summary>
    /// Shows the ad using all the AdNetwork available deppeding of the storedValue.
    /// </summary>
    /// <param name="resultCallback">Result callback delegate.</param>
    public void ShowAd (Action<ShowResult> resultCallback)
    {
        // The saved index picks which network gets the first try, so successive calls rotate
        // through the networks.
        AdNetwork currentNetwork = (AdNetwork)PlayerStatus.GetCurrentAdNetwork();
        bool didItShow = false;

        this.resultCallback = resultCallback;

        // Each block acts only when currentNetwork matches its network; if that network has no
        // video, currentNetwork advances so the next block can try in the same call.
        if (Chartboost.hasRewardedVideo(CBLocation.GameOver) && currentNetwork == AdNetwork.CHARTBOOST)
        {
            Chartboost.showRewardedVideo(CBLocation.GameOver);
            didItShow = true;
        }
        else if(currentNetwork == AdNetwork.CHARTBOOST)
		{
            // Requests a new Chartboost video so a later turn can show one.
            Chartboost.cacheRewardedVideo(CBLocation.GameOver);
            currentNetwork++;
        }

        if (AdColony.IsV4VCAvailable(adColonyZoneId) && currentNetwork == AdNetwork.AD_COLONY)
        {
            if (AdColony.ShowV4VC(false, adColonyZoneId))
            {
                didItShow = true;
            }
            else
            {
                currentNetwork++;
            }
        }
        else if (currentNetwork == AdNetwork.AD_COLONY)
        {
            currentNetwork++;
        }

        if (Vungle.isAdvertAvailable() && currentNetwork == AdNetwork.VUNGLE)
        {
            didItShow = true;
            Vungle.playAd(true, string.Empty, 6);
        }
        else if (currentNetwork == AdNetwork.VUNGLE)
        {
            currentNetwork++;
        }

        // Unity Ads is the catch-all: it shows whenever nothing earlier showed, even when the turn
        // belongs to another network.
        if (!didItShow || (currentNetwork == AdNetwork.UNITY_ADS && Advertisement.IsReady()))
        {
            didItShow = true;
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = resultCallback
            });
        }

        // Advance past the network used this time so the next call starts with the following one,
        // e.g. after VUNGLE (2) the next call starts at UNITY_ADS (3), and after UNITY_ADS (3) it
        // wraps to CHARTBOOST (0).
        currentNetwork++;
        if (currentNetwork == AdNetwork.NUMBER_OF_AD_NETWORKS)
        {
             currentNetwork = AdNetwork.CHARTBOOST;
        }

        PlayerStatus.SaveCurrentAdNetwork((int)currentNetwork);

        if (!didItShow)
        {
            ShowAd(resultCallback);
        }
    }

    /// <summary>
    /// Chartboost reports completion only; the watched video is replaced in cache for the next
    /// request.
    /// </summary>
    void Chartboost_didCompleteRewardedVideo (CBLocation arg1, int arg2)
    {
        resultCallback(ShowResult.Finished);
        Chartboost.cacheRewardedVideo(CBLocation.GameOver);
    }

    /// <summary>
    /// An unsuccessful AdColony reward is reported as Skipped, never as Failed.
    /// </summary>
    void OnV4VCResult (bool success, string name, int amount)
    {
        if (success)
        {
            resultCallback(ShowResult.Finished);
        }
        else
        {
            resultCallback(ShowResult.Skipped);
        }
    }

    /// <summary>
    /// Every Vungle ad end is reported as Finished.
    /// </summary>
    void Vungle_onAdEndedEvent ()
    {
        resultCallback(ShowResult.Finished);
    }

    /// <summary>
    /// Shows the ad colony.
    /// </summary>
    public void ShowAdColony ()
    {
        AdColony.ShowV4VC(false, adColonyZoneId);
    }
    
    /// <summary>
    /// Shows the unityAds.
    /// </summary>
    public void ShowUnityAds ()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions
        {
            resultCallback = resultCallback
        });
    }

    /// <summary>
    /// Shows the vungle.
    /// </summary>
    public void ShowVungle ()
    {
        Vungle.playAd(true, string.Empty, 6);
    }

    /// <summary>
    /// Shows the chartboost.
    /// </summary>
    public void ShowChartboost ()
    {
        Chartboost.showRewardedVideo(CBLocation.GameOver);
    }

    /// <summary>
    /// Times to show ads, with this frequency, the player may see an ad to continue.
    /// </summary>
    public List<int> TimesToShowAds
    {
        get
        {
            return minutesToShowAds;
        }
    }
}
