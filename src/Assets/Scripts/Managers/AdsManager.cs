using EasyMobile;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    public FortuneScript fortuneScript;

    void Awake()
    {
        Instance = this;
    }

    public bool IsReadyInterstitial()
    {
        return Advertising.IsInterstitialAdReady();
    }

    public void ShowInterstitial()
    {
        Advertising.ShowInterstitialAd();
    }

    public bool IsReadyRewardedVideo()
    {
        return Advertising.IsRewardedAdReady();
    }

    public void ShowRewardedVideo(string placement)
    {
        Advertising.ShowRewardedAd(placement, RewardedVideoCompleted);
    }

    private void RewardedVideoCompleted(string placement)
    {
        if (placement == "coins")
        {
            GlobalControl.Instance.AddMoney(47 + 3 * (int)GlobalControl.Instance.Player.level);
        }
        else if (placement == "fortune")
        {
            fortuneScript.Reward();
        }
    }
}
