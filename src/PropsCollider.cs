using UnityEngine;

/// <summary>
/// Marks a prop that the player can push.
/// </summary>
public class PropsCollider : MonoBehaviour
{
}
