// The start: does the host's part of the landing and outdoor screens, as their scenes would hold
// them, and prints what each step left.
using System;
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Example
{
    private static UIOutDoor Screen;

    public static void Main()
    {
        new GameObject("StartScreen").AddComponent<StartScreen>();
        Host.PlayFrame();
        Print("landing screen");

        SceneManager.LoadScene("OutScene");
        Screen = BuildOutdoorScreen();
        Host.PlayFrame();
        Print("outdoor screen");
        for (var i = 1; i <= 2; i++)
        {
            Input.KeysDown.Add(KeyCode.Escape);
            Host.PlayFrame();
            Print("Back " + i);
        }
        Screen.GoToWalk();
        Print("GoToWalk");
        for (var i = 0; i < 15; i++)
        {
            Host.PlayFrame();
        }
        Print("15 frames later, fade " + FadeIn.Instance.GetComponent<CanvasGroup>().alpha);
    }

    /// <summary>
    /// The outdoor screen's objects, wired as its scene holds them; the cat and the screenshot
    /// control are left for UIOutDoor to find.
    /// </summary>
    public static UIOutDoor BuildOutdoorScreen()
    {
        new GameObject("MobileAdsManager").AddComponent<MobileAdsManager>();
        var cat = new GameObject("Cat");
        cat.AddComponent<Animator>();
        cat.AddComponent<AudioSource>();
        cat.AddComponent<PlayerAniController>().repeatSet = cat.AddComponent<RepeatStateMachine>();
        new GameObject("FadeIn").AddComponent<CanvasGroup>().gameObject.AddComponent<FadeIn>();
        new GameObject("ScreenShot").AddComponent<ScreenShotControl>().ScreenShotPanel = Panel("ScreenShotPanel");
        var walkHint = new GameObject("WalkHint").AddComponent<Animator>();
        walkHint.enabled = false;

        var screen = new GameObject("Canvas").AddComponent<UIOutDoor>();
        screen.MoreAppPanel = Panel("MoreAppPanel");
        screen.MoreAppPanel.AddComponent<UIMore>();
        screen.RatePanel = Panel("RatePanel");
        screen.ExitPanel = Panel("ExitPanel");
        screen.DownLoadPanel = Panel("DownLoadPanel");
        screen.WalkAnimator = walkHint;
        return screen;
    }

    private static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    private static void Print(string step)
    {
        var panels = Screen == null ? new GameObject[0] : new[] { Screen.MoreAppPanel, Screen.RatePanel, Screen.ExitPanel, Screen.DownLoadPanel, Screen.ScreenShot.ScreenShotPanel };
        var open = string.Join(", ", panels.Where(p => p.activeSelf).Select(p => p.name));
        var banner = MobileAdsManager.Instance && MobileAdsManager.Instance.BannerShown;
        Console.WriteLine($"{step}: scene {SceneManager.GetActiveScene().name}; open panels [{open}]; timeScale {Time.timeScale}; banner {(banner ? "shown" : "hidden")}");
    }
}
