/*
 * Starts a Flurry analytics session once, on the first launch recorded in player prefs, picking
 * the Android key by matching the application's product name against a fixed list of titles. Awake
 * clears the first-load flag, chooses the key, stops with a warning when no key is set, and
 * otherwise hands both keys to the Flurry singleton with full logging. A private editor-only
 * helper logs an error when a condition fails.
 */
using System;
using UnityEngine.Assertions;
using UnityEngine;
using strange.extensions.signal.impl;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.SceneManagement;

public class FlurrySet : MonoBehaviour
{
    /// <summary>
    /// Keys set in the inspector; the iOS key is passed on unchanged, while Awake may replace the
    /// Android key.
    /// </summary>
    [Header("Flurry Settings")]
    [SerializeField]
    private string _iosApiKey = string.Empty;
    [SerializeField]
    private string _androidApiKey = string.Empty;

    private void Awake()
    {
        // Only the first load starts a session; every later launch skips this block entirely.
        if (PlayerPrefsKey.IsFirstLoad)
        {
            // The flag is cleared before the key lookup, so a launch that ends at the missing-key
            // warning still counts as the first load and is never retried.
            PlayerPrefsKey.IsFirstLoad = false;
            // Contains matches substrings and the first matching branch wins; if no title matches,
            // the inspector value is kept, so a key set there is still used.
            if (Application.productName.Contains("Talking Cat Funny"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_01";
            }
            else if (Application.productName.Contains("Talking Reality Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_02";
            }
            else if (Application.productName.Contains("Talking Cute Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_03";
            }
            else if (Application.productName.Contains("Talking Lovely Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_04";
            }
            else if (Application.productName.Contains("Talking Siamese Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_05";
            }
            else if (Application.productName.Contains("Talking Shorthair Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_06";
            }
            else if (Application.productName.Contains("Talking Abyssinian Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_07";
            }
            else if (Application.productName.Contains("Talking American Shorthair"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_08";
            }
            else if (Application.productName.Contains("Talking Blue Tortie Siamese"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_09";
            }
            else if (Application.productName.Contains("Talking Calico Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_10";
            }
            else if (Application.productName.Contains("Talking Burmese Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_11";
            }
            else if (Application.productName.Contains("Talking Devon Rex"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_12";
            }
            else if (Application.productName.Contains("Talking DragonLi"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_13";
            }
            else if (Application.productName.Contains("Talking Egyptian Mau"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_14";
            }
            else if (Application.productName.Contains("Talking Mumbai Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_15";
            }
            else if (Application.productName.Contains("Talking Somali Cat"))
            {
                _androidApiKey = "FLURRY_ANDROID_API_KEY_16";
            }

            // Empty only when no title matched and the inspector left the key blank; in that case
            // no session is started.
            if (string.IsNullOrEmpty(_androidApiKey))
            {
                Debug.LogWarning("No Flurry ID");
                return;
            }

            Analytics.IAnalytics flurry = Analytics.MonoSingleton<Analytics.Flurry>.Instance;

            flurry.SetLogLevel(Analytics.LogLevel.All);

            flurry.StartSession(_iosApiKey, _androidApiKey);
        }
    }

    /// <summary>
    /// Calls are dropped from builds without the UNITY_EDITOR symbol; a false condition logs an
    /// error tied to the context object rather than throwing.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void Assert(bool condition, string message, UnityEngine.Object context)
    {
        if (condition == false)
        {
            Debug.LogError(message, context);
        }
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void AssertNotNull(System.Object target, string message, UnityEngine.Object context)
    {
    }
}
