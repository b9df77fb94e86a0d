/*
 * Picks a graphics preset at startup and applies it by changing Unity quality settings, the
 * frame-rate target and three image effects on the main camera. Start caches those effects before
 * the first SetQuality call, and later calls reuse the cached references.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class QualitySet : MonoBehaviour
{
    private BloomOptimized BloomSet;
    private Antialiasing AntiSet;
    private ColorCorrectionCurves ColorCorSet;

    private void Start()
    {
        // Camera.main must be set by the time Start runs, or these lookups throw.
        BloomSet = Camera.main.GetComponent<BloomOptimized>();
        AntiSet = Camera.main.GetComponent<Antialiasing>();
        ColorCorSet = Camera.main.GetComponent<ColorCorrectionCurves>();

        // Devices reporting OpenGL ES 2.0 get preset 1 and all others get 3, so preset 2 is only
        // reached by a direct call.
        if (SystemInfo.graphicsDeviceVersion.Contains("OpenGL ES 2.0") == true)
        {
            SetQuality(1);
        }
        else
        {
            SetQuality(3);
        }
    }

    /// <summary>
    /// Values other than 1, 2 or 3 match no case and change nothing. Level 2 leaves lodBias as the
    /// previous preset set it, so it is 0.5 after level 1 and 0.7 after level 3.
    /// </summary>
    public void SetQuality(int lev)
    {
        switch (lev)
        {
            case 1:  //mobile
                QualitySettings.shadows = ShadowQuality.Disable;
                QualitySettings.lodBias = 0.5f;
                
                // An effect missing from the camera stays null and is skipped.
                if (BloomSet)
                {
                    BloomSet.enabled = false;
                }

                if (AntiSet)
                {
                    AntiSet.enabled = false;
                }

                if(ColorCorSet)
                {
                    ColorCorSet.enabled = false;
                }

                Application.targetFrameRate = 30;
                break;

            case 2:  //low
                QualitySettings.shadows = ShadowQuality.All;
                QualitySettings.shadowResolution = ShadowResolution.Low;

                if (BloomSet)
                {
                    BloomSet.enabled = false;
                }

                if (AntiSet)
                {
                    AntiSet.enabled = false;
                }

                if (ColorCorSet)
                {
                    ColorCorSet.enabled = true;
                }

                Application.targetFrameRate = 45;
                break;

            case 3:  //high
                QualitySettings.shadows = ShadowQuality.All;
                QualitySettings.shadowResolution = ShadowResolution.High;
                QualitySettings.lodBias = 0.7f;

                if (BloomSet)
                {
                    BloomSet.enabled = true;
                }

                if (AntiSet)
                {
                    AntiSet.enabled = true;
                }

                if (ColorCorSet)
                {
                    ColorCorSet.enabled = true;
                }

                Application.targetFrameRate = 60;
                break;
        }
    }
}
