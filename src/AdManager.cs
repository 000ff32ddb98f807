/*
 * Loads Google Mobile Ads banner and interstitial ads and plays Unity Ads rewarded videos, paying
 * 25 coins into the stored total when a rewarded video is watched to the end. An interstitial is
 * requested as soon as the component wakes. The banner is only created when RequestBanner is
 * called, so showBanner and destroyBanner depend on that call having come first.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class AdManager : MonoBehaviour {
    public static AdManager Instance;   

    InterstitialAd fullAd;
    BannerView bannerView;

    Animator Add25CoinAnim;
    public GameObject Add25CoinImage;

    void Awake()
    {
        // The first instance to wake becomes Instance; later ones keep running but cannot be
        // reached through it.
        if(Instance == null)
        {
            Instance = this;
        }

        RequestInterstitial();
        Add25CoinAnim = Add25CoinImage.GetComponent<Animator>();
    }

    public void RequestBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
        fullAd = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        fullAd.LoadAd(request);
    }

    public void showfullAd()
    {
        fullAd.Show();
    }
    public void showBanner()
    {
        bannerView.Show();
    }
    public void destroyBanner()
    {
        bannerView.Destroy();
    }

    public void showRewardAds()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions
        {
            resultCallback = HandleAdsResult
        });
    }
    void HandleAdsResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                //cong tien get pass
                CoinManager.instance.setCOIN(CoinManager.instance.getCOIN() + 25);
                ScoreManager.Instance.addCoin(CoinManager.instance.getCOIN());
                Add25CoinAnim.Play("Add25CoinAnim");
                break;
            case ShowResult.Skipped:

                break;
            case ShowResult.Failed:

                break;
        }
    }
}
