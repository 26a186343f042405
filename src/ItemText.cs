using UnityEngine;

/// <summary>
/// A character's floating text.
/// </summary>
public class ItemText : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
