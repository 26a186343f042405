using UnityEngine;

/// <summary>
/// The level being played and the score the player makes in it.
/// </summary>
public class TheLevel : MonoBehaviour
{
    public static TheLevel Instance;

    public int iPlayerScore;

    private void Awake()
    {
        Instance = this;
    }
}
