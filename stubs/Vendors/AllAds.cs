// Stand-in for the ads plug-in (AllAds): each request is logged; no ad network is here, so no ad
// is shown and no reward is paid.
using UnityEngine;

public class AllAds : MonoBehaviour
{
    public static AllAds Instance
    {
        get
        {
            AllAds ads = FindObjectOfType<AllAds>();
            if (ads == null)
            {
                ads = new GameObject("AllAds").AddComponent<AllAds>();
                DontDestroyOnLoad(ads.gameObject);
            }
            return ads;
        }
    }

    static void Request(string what) { Debug.Log("Ads: " + what + " requested; no ad network, nothing shown"); }

    public void showBanner() { Request("banner"); }
    public void hideBanner() { Debug.Log("Ads: banner hidden"); }
    public void ShowInterstitialAd() { Request("interstitial"); }
    public void ShowUnityAds() { Request("video"); }
    public void ShowHeyzApp() { Request("pause ad"); }
    public void RandomAdsShow() { Request("random ad"); }
    public void RandomIncentivizedAdsShow() { Request("rewarded video"); }
}
