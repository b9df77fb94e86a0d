/*
 * Static state shared across scenes: a coin balance stored in PlayerPrefs, the control-or-agent
 * flag read by the movement scripts, and counters for showing ads and detecting touches over UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class PlayerPrefsKey
{
    public static bool IsFirstLoad = true;
    public static bool IsShowAdsBefore = false;
    public static bool IsShowNativeMore = false;
    public static bool IsShowNetMore = false;
    public static int ClickButtonTimes = 0;
    public static int ShowAdsTimes = 1;

    /// <summary>
    /// A balance that would go negative is stored as 0: 200 plus -300 saves 0.
    /// </summary>
    public static void AddGameCoins(int Coins)
    {
        var coins = GetGameCoins();
        coins += Coins;
        if (coins < 0)
        {
            PlayerPrefs.SetInt("GameCoins", 0);
        }
        else
        {
            PlayerPrefs.SetInt("GameCoins", coins);
        }
    }

    public static int GetGameCoins()
    {
        // A missing key reads as 200 coins.
        return PlayerPrefs.GetInt("GameCoins", 200);
    }

    public enum PlayerState
    {
        Control = 0,
        Agent = 1,
    }

    public static PlayerState CurrentState = PlayerState.Control;

    public static int SceneChangeTimes = 0;
    public static int ShowSceneAdsTimes = 1;
    /// <summary>
    /// Each read counts as a scene change and may reset the counter, so read it once per change.
    /// Reads needed rise 1, 3, 5, ...: the first read returns true, then after 3 more, then after
    /// 5.
    /// </summary>
    public static bool CanShowAds
    {
        get
        {
            SceneChangeTimes++;
            var CanShowTimes = ShowSceneAdsTimes * 2 - 1;
            if (SceneChangeTimes >= CanShowTimes)
            {
                SceneChangeTimes = 0;
                ShowSceneAdsTimes++;
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static float MoreCloseTime = 0.0f;

    public static bool IsMouseOverUGUI
    {
        get
        {
            // For 0.5 s after MoreCloseTime is set, input is treated as over UI.
            if (Time.time - MoreCloseTime <= 0.5f)
            {
                return true;
            }

            // Only the first touch is checked; with no touches the result is false, whatever the
            // mouse position.
            if (Input.touchCount > 0)
            {
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }

}
