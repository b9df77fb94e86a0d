// Stand-in for Unity's standard-assets camera effects: plain behaviours, nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour
    {
    }

    public class Antialiasing : MonoBehaviour
    {
    }

    public class ColorCorrectionCurves : MonoBehaviour
    {
    }
}
