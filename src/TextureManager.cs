using UnityEngine;

/// <summary>
/// The first-step selection buttons, hidden once the player moves.
/// </summary>
public class TextureManager : MonoBehaviour
{
    public GameObject[] SelectButtons;

    public void HideAllButton()
    {
        foreach (var button in SelectButtons)
        {
            button.SetActive(false);
        }
    }
}
