/*
 * Backs a panel of links to other store listings. A button passes an index, and the matching
 * market link is stored as UIOutDoor.instance.CurrentLink before that class opens its download
 * panel, whose DownLoad method later opens the link. Closing the panel brings back the bottom
 * banner ad when an ads manager exists, and Share sends a text carrying this app's own store link.
 */
using DeadMosquito.AndroidGoodies;
using UnityEngine;
using UnityEngine.UI;

public class UIMore : MonoBehaviour
{
    /// <summary>
    /// Eleven entries, so button indices must be 0 to 10; any other index throws
    /// IndexOutOfRangeException.
    /// </summary>
    private string[] moreApp = { "market://details?id=" + "com.example.moreapp01",
                                 "market://details?id=" + "com.example.moreapp02",
                                 "market://details?id=" + "com.example.moreapp03",
                                 "market://details?id=" + "com.example.moreapp04",
                                 "market://details?id=" + "com.example.moreapp05",
                                "market://details?id=" + "com.example.moreapp06",
                              "market://details?id=" + "org.example.moreapp07",
                              "market://details?id=" + "org.example.moreapp08",
                              "market://details?id=" + "org.example.moreapp09",
                              "market://details?id=" + "org.example.moreapp10",
                              "market://details?id=" + "com.example.moreapp11"};

    public void ClickMoreApp(int index)
    {
        // The link must be stored before the panel opens, because the panel's download button
        // reads CurrentLink.
        UIOutDoor.instance.CurrentLink = moreApp[index];
        UIOutDoor.instance.ShowDownLoad();
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);

        // Skipped when there is no ads manager instance, so the panel still closes without ads.
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
        }
    }

    public void Share()
    {
        AGShare.ShareText("Share to Friends", "I find a cool Talking Game, the link is market://details?id=" + Application.identifier + " . Wish play with you.Come join me! ", true, "Share via...");
    }
}
