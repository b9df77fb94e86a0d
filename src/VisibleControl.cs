/*
 * Reactivates the animal when this renderer becomes visible and starts its timed deactivation
 * through EnterInvisible when it stops being visible.
 */
using UnityEngine;

public class VisibleControl : MonoBehaviour
{
    public AnimalsAI AISet;
    private void OnBecameVisible()
    {
        if (AISet && !AISet.gameObject.activeSelf)
        {
            AISet.gameObject.SetActive(true);
        }
    }
    private void OnBecameInvisible()
    {
        if (AISet && AISet.gameObject.activeSelf)
        {
            AISet.EnterInvisible();
        }
    }
}
