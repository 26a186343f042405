/*
 * Persistent singleton that loads the player data from PlayerPrefs at startup and writes it back
 * as JSON on each SaveDataPlayer call.
 */
using UnityEngine;

/// <summary>
/// Keeps the player's data across scenes and stores it in PlayerPrefs as JSON.
/// </summary>
public class TheDataManager : MonoBehaviour
{
    public static TheDataManager Instance;

    public enum MODE { Debug, Release }
    public MODE eMode;

    public DataPlayer THE_DATA_PLAYER;
    public IapManager m_IapMananger;

    private const string KEY_DATA_PLAYER = "DataPlayer";

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            // Returns so a duplicate does not reload data over the live instance.
            return;
        }

        // With no saved entry a fresh DataPlayer is used, starting the player from scratch.
        if (PlayerPrefs.HasKey(KEY_DATA_PLAYER))
            THE_DATA_PLAYER = JsonUtility.FromJson<DataPlayer>(PlayerPrefs.GetString(KEY_DATA_PLAYER));
        else
            THE_DATA_PLAYER = new DataPlayer();
    }

    public void SaveDataPlayer()
    {
        PlayerPrefs.SetString(KEY_DATA_PLAYER, JsonUtility.ToJson(THE_DATA_PLAYER));
        // Flushes to disk at once instead of waiting for application quit.
        PlayerPrefs.Save();
    }
}
