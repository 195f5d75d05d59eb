// Stands in for the Google Mobile Ads SDK (AdMob). A small stand-in so the game's scripts run
// without it: the banner is not drawn; showing and hiding it are logged.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        AdSize() { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request) { Debug.Log("[Banner] loaded"); }

        public void Show() { Debug.Log("[Banner] shown"); }

        public void Hide() { Debug.Log("[Banner] hidden"); }
    }
}
