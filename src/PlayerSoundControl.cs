/*
 * Plays clips for a creature through a PlayerAniController, one public method per sound, with most
 * methods called by name from other components. The state sounds and the two head-touch sounds
 * first set the controller's repeat state machine to PlayAction; the action sounds only play their
 * clip. GetPos exposes a target point for movement.
 */
using UnityEngine;

public class PlayerSoundControl : MonoBehaviour
{

    public PlayerAniController PlayerControl;
    [Header("StateSound__________")]
    public AudioClip SlipAudio;
    public AudioClip UnHappyAudio;
    public AudioClip HungryAudio;
    public AudioClip SleepyAudio;
    public AudioClip EatAudio;
    [Header("HeadSound__________")]
    public AudioClip ClickHeadAudio;
    public AudioClip HeadAudio1;
    public AudioClip HeadAudio2;
    public AudioClip HeadStarAudio;
    [Header("ActionSound__________")]
    public AudioClip Action2Audio;
    public AudioClip MoveAudio;
    public AudioClip MoveEndAudio;
    public AudioClip BounceAudio;
    public Transform MoveTarget;

    // Start is called before the first frame update
    void Start()
    {
        // Falls back to a PlayerAniController on the same object when none is assigned.
        if (PlayerControl == null)
        {
            PlayerControl = GetComponent<PlayerAniController>();
        }
    }

    public void SlipSound()
    {
        // Set before playing so the state machine treats the sound as part of an action.
        PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        PlayerControl.PlayAudio(SlipAudio, false);
    }

    public void UnHappySound()
    {
        PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        PlayerControl.PlayAudio(UnHappyAudio, false);
    }

    public void HungrySound()
    {
        PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        PlayerControl.PlayAudio(HungryAudio, false);
    }

    public void SleeppySound()
    {
        PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        PlayerControl.PlayAudio(SleepyAudio, false);
    }

    public void ClickHeadSound()
    {
        PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        PlayerControl.PlayAudio(ClickHeadAudio, true, true);
    }

    public void HeadSound()
    {
        PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        // Random.Range with int bounds excludes the maximum, so 0 or 1 picks either clip with even
        // odds.
        PlayerControl.PlayAudio(Random.Range(0, 2) == 0 ? HeadAudio1 : HeadAudio2, false);
    }

    public void HeadStarSound()
    {
        PlayerControl.PlayAudio(HeadStarAudio, false);
    }

    public void MoveSound()
    {
        PlayerControl.PlayAudio(MoveAudio, true);
    }

    public void MoveEndSound()
    {
        PlayerControl.PlayAudio(MoveEndAudio, true);
    }

    public void BounceSound()
    {
        PlayerControl.PlayAudio(BounceAudio, false, true);
    }

    public void Action2()
    {
        PlayerControl.PlayAudio(Action2Audio, false);
    }

    public Vector3 GetPos()
    {
        // Needs MoveTarget assigned in the inspector.
        return MoveTarget.position;
    }
}
