// Stand-in for the ad service: no ad is shown. It keeps whether the banner shows and counts the
// interstitials that came due.
using UnityEngine;
using UnityEngine.SceneManagement;

public class MobileAdsManager : MonoBehaviour
{
    public static MobileAdsManager Instance;
    public bool BannerShown;
    public int AdsDue;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowBannerAds(TextAnchor anchor)
    {
        BannerShown = true;
    }

    public void HideBannerAds()
    {
        BannerShown = false;
    }

    public void ShowInterstitialAds(string sceneName)
    {
        if (PlayerPrefsKey.CanShowAds)
        {
            AdsDue++;
        }
        SceneManager.LoadScene(sceneName);
    }
}
