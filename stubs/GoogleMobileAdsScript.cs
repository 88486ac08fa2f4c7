// Stand-in for the ad service, not the service: no ad is shown. Whoever plays the ad service
// (a test) may raise the reward callbacks.
using System;

public class GoogleMobileAdsScript
{
    public static GoogleMobileAdsScript Instanse = new GoogleMobileAdsScript();

    public Action RewardBasedVideoCallBack;
    public Action RewardBasedVideoCallBackActive;

    public void ShowInterstitial()
    {
        Console.Error.WriteLine("ad stand-in: interstitial requested, nothing shown");
    }
}
