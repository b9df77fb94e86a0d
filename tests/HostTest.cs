using System;
using System.IO;
using Area730.CrossPromo;
using UnityEngine;
using Xunit;

// The engine and PlayerPrefsKey are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh stand-in host, as a new launch of the game.
/// </summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Host.Reset();
        PlayerPrefsKey.IsFirstLoad = true;
        PlayerPrefsKey.IsShowNetMore = false;
        PlayerPrefsKey.CurrentState = PlayerPrefsKey.PlayerState.Control;
        PlayerPrefsKey.SceneChangeTimes = 0;
        PlayerPrefsKey.ShowSceneAdsTimes = 1;
        MobileAdsManager.Instance = null;
        CrossPromoController.Instance = new CrossPromoController();
        InControl.InputManager.ActiveDevice = new InControl.InputDevice();
        UnityEngine.EventSystems.EventSystem.current = new UnityEngine.EventSystems.EventSystem();
    }

    /// <summary>
    /// A floor whose top is at y = 0, and the scene's AudioManager.
    /// </summary>
    protected static GameObject FloorAndAudio()
    {
        new GameObject("AudioManager").AddComponent<AudioSource>().gameObject.AddComponent<AudioManager>();
        var floor = new GameObject("Floor") { tag = "Floor" };
        var box = floor.AddComponent<Collider>();
        box.center = new Vector3(0, -0.5f, 0);
        box.size = new Vector3(40, 1, 40);
        return floor;
    }

    protected static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            Host.PlayFrame();
        }
    }

    /// <summary>
    /// What the game logs while the action runs.
    /// </summary>
    protected static string Log(Action action)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
