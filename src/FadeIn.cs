using UnityEngine;

/// <summary>
/// Fades the full-screen cover on this object from clear to opaque.
/// </summary>
public class FadeIn : MonoBehaviour
{
    public static FadeIn Instance;

    private CanvasGroup Cover;
    private float FadeTime, ElapsedTime;
    private bool IsFading;

    void Awake()
    {
        Instance = this;
        Cover = GetComponent<CanvasGroup>();
    }

    public void StartFadeIn(float seconds)
    {
        FadeTime = seconds;
        ElapsedTime = 0;
        Cover.alpha = 0;
        IsFading = true;
    }

    void Update()
    {
        if (!IsFading)
        {
            return;
        }

        ElapsedTime += Time.deltaTime;
        Cover.alpha = Mathf.Lerp(0, 1, ElapsedTime / FadeTime);
        IsFading = Cover.alpha < 1;
    }
}
