/*
 * Drives this scene's menus. Awake publishes the object as a static instance so other panels such
 * as UIMore can reach it. Start then finds any missing references, resets the time scale and shows
 * the banner. The rate and exit panels pause by setting Time.timeScale to 0, and their close
 * methods set it back to 1. In Update the escape key closes the first open panel in a fixed order,
 * or opens the exit panel when none is open. Scene changes hide the banner and, when an ads
 * manager exists, pass the scene name to its interstitial call rather than loading the scene here.
 */
using Area730.CrossPromo;
using DeadMosquito.AndroidGoodies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIOutDoor : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other objects can use it from Start on; if several instances exist,
    /// the last to wake overwrites it.
    /// </summary>
    public static UIOutDoor instance;
    [HideInInspector]
    public string CurrentLink = "";
    public PlayerAniController playerSet;
    public ScreenShotControl ScreenShot;

    public GameObject MoreAppPanel;
    public GameObject RatePanel;
    public GameObject ExitPanel;
    public GameObject DownLoadPanel;

    public Animator WalkAnimator;
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (playerSet == null)
        {
            playerSet = FindObjectOfType<PlayerAniController>();
        }

        if (ScreenShot == null)
        {
            ScreenShot = FindObjectOfType<ScreenShotControl>();
        }

        // Time.timeScale is global and survives scene loads, so a 0 left by a pause panel would
        // otherwise freeze this scene.
        Time.timeScale = 1;

        ShowBannerAds();

        // The key stays 0 until GoToWalk stores 1, so the walk animation is enabled only on visits
        // before the first walk.
        if (PlayerPrefs.GetInt("HaveEnterWalk", 0) == 0)
        {
            WalkAnimator.enabled = true;
        }

        // The promo window appears only when the IsShowNetMore flag is false and the promo has
        // finished loading.
        if (!PlayerPrefsKey.IsShowNetMore && CrossPromoController.Instance.CrossPromoLoaded())
        {
            CrossPromoController.Instance.ShowPromoWindow();
        }
    }

    private void ShowBannerAds()
    {
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
        }
    }

    public void ClickPlayerAni(string name)
    {
        playerSet.ClickAniButton(name);
    }

    public void ShowMoreApp()
    {
        // The call is ignored while a screenshot is being taken or its panel is shown, so the
        // more-app panel never opens over it.
        if (ScreenShot.IsTakeShot || ScreenShot.ScreenShotPanel.activeSelf)
        {
            return;
        }

        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
        }

        MoreAppPanel.SetActive(true);
    }

    private void CloseMoreApp()
    {
        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
        }

        MoreAppPanel.SetActive(false);
    }

    public void ShowDownLoad()
    {
        DownLoadPanel.SetActive(true);
    }

    public void CloseDownLoad()
    {
        DownLoadPanel.SetActive(false);
    }

    public void DownLoad()
    {
        Application.OpenURL(CurrentLink);
    }

    public void ShowRatePanel()
    {
        Time.timeScale = 0;
        RatePanel.SetActive(true);
    }

    public void CloseRatePanel()
    {
        Time.timeScale = 1f;
        RatePanel.SetActive(false);
    }

    public void Share()
    {
        // Closing first restores the time scale before the share sheet takes over.
        CloseRatePanel();
        AGShare.ShareText("Share to Friends", "I find a cool Talking Game, the link is market://details?id=" + Application.identifier + " . Wish play with you.Come join me! ", true, "Share via...");
    }

    public void Rate()
    {
        CloseRatePanel();

        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    public void ShowExitPanel()
    {
        Time.timeScale = 0;

        ExitPanel.SetActive(true);
    }

    public void HideExitPanel()
    {
        Time.timeScale = 1f;
        ExitPanel.SetActive(false);
    }

    public void Exit()
    {
        // If Application.Quit does not end the app, as in the editor, the game is not left paused.
        Time.timeScale = 1f;
        Application.Quit();
    }

    public void SmallGames()
    {
        // The current scene's name is recorded under PreviousScene before the Games scene is
        // loaded.
        PlayerPrefs.SetString("PreviousScene", SceneManager.GetActiveScene().name);

        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
        }
        SceneManager.LoadScene("Games");
    }

    public void GoToWalk()
    {
        FadeIn.Instance.StartFadeIn(0.25f);

        // Storing 1 stops Start from enabling WalkAnimator on later visits.
        PlayerPrefs.SetInt("HaveEnterWalk", 1);

        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
            // In this branch the scene is not loaded here; only the scene name is passed on.
            MobileAdsManager.Instance.ShowInterstitialAds("InDoorScene");
        }
        else
        {
            SceneManager.LoadSceneAsync("InDoorScene");
        }
    }

    public void GoToOut()
    {
        FadeIn.Instance.StartFadeIn(0.25f);

        if (MobileAdsManager.Instance)
        {
            MobileAdsManager.Instance.HideBannerAds();
            MobileAdsManager.Instance.ShowInterstitialAds("OutScene");
        }
        else
        {
            SceneManager.LoadSceneAsync("OutScene");
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Each press closes just one panel, checked in this order, so stacked panels close one
            // at a time.
            if (MoreAppPanel.activeSelf)
            {
                CloseMoreApp();
            }
            else if (RatePanel.activeSelf)
            {
                CloseRatePanel();
            }
            else if (DownLoadPanel.activeSelf)
            {
                CloseDownLoad();
            }
            else if (ExitPanel.activeSelf)
            {
                HideExitPanel();
            }
            else if (ScreenShot.ScreenShotPanel.activeSelf)
            {
                ScreenShot.CloseScreenShot();
            }
            else
            {
                // With nothing open, escape asks for exit confirmation, and a second press hides
                // that panel again.
                ShowExitPanel();
            }
        }
    }
}
