using UnityEngine;

/// <summary>
/// Whether the cat idles or plays a reaction.
/// </summary>
public class RepeatStateMachine : MonoBehaviour
{
    public enum AnimalsStates
    {
        Idle,
        PlayAction
    }

    public AnimalsStates currentState;
}
