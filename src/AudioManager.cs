using UnityEngine;

/// <summary>
/// Plays the scene's shared sound effects on its AudioSource.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    private AudioSource AudioSet;

    void Awake()
    {
        Instance = this;
        AudioSet = GetComponent<AudioSource>();
    }

    /// <summary>
    /// A one-shot layers the clip over what plays, otherwise the clip replaces it.
    /// </summary>
    public void PlaySound(AudioClip clip, bool oneShot)
    {
        if (oneShot)
        {
            AudioSet.PlayOneShot(clip);
        }
        else
        {
            AudioSet.clip = clip;
            AudioSet.Play();
        }
    }
}
