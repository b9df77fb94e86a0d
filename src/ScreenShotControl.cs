using UnityEngine;

/// <summary>
/// The screenshot panel that the outdoor screen checks and closes.
/// </summary>
public class ScreenShotControl : MonoBehaviour
{
    public bool IsTakeShot;
    public GameObject ScreenShotPanel;

    public void CloseScreenShot()
    {
        ScreenShotPanel.SetActive(false);
    }
}
