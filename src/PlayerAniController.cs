using UnityEngine;

/// <summary>
/// The cat: plays its reaction clips and the animations its buttons ask for.
/// </summary>
public class PlayerAniController : MonoBehaviour
{
    public RepeatStateMachine repeatSet;

    private AudioSource AudioSet;
    private Animator Aniset;

    void Awake()
    {
        AudioSet = GetComponent<AudioSource>();
        Aniset = GetComponent<Animator>();
    }

    /// <summary>
    /// A one-shot layers the clip over what plays, otherwise the clip replaces it; interrupt stops
    /// what plays first.
    /// </summary>
    public void PlayAudio(AudioClip clip, bool oneShot, bool interrupt = false)
    {
        if (interrupt)
        {
            AudioSet.Stop();
        }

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

    public void ClickAniButton(string name)
    {
        Aniset.SetTrigger(name);
    }
}
