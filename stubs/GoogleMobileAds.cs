// Stand-in for the Google Mobile Ads plug-in, an ad service: no ad is fetched or drawn; each load,
// show and destroy prints one line.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner }
    public enum AdPosition { Top }

    public class AdRequest {
        public class Builder {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd {
        string adUnitId;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) { Console.WriteLine("interstitial ad loaded: " + adUnitId); }
        public void Show() { Console.WriteLine("interstitial ad shown"); }
    }

    public class BannerView {
        string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) { Console.WriteLine("banner ad loaded: " + adUnitId); }
        public void Show() { Console.WriteLine("banner ad shown"); }
        public void Destroy() { Console.WriteLine("banner ad destroyed"); }
    }
}
