/*
 * Gameplay scene controller: it owns the level's status, adds score to the level, and on the win
 * event switches to victory and shows the victory popup.
 */
using UnityEngine;

/// <summary>
/// Gameplay scene controller: game status, score, replay and the victory popup.
/// </summary>
public class MainCode_Gameplay : MonoBehaviour
{
    public static MainCode_Gameplay Instance;

    public GameManager GAME_MANAGER = new GameManager();
    public PlayerInput m_PlayerInput;

    private void Awake()
    {
        // Set on each scene load, replacing the instance from the previous load.
        Instance = this;
    }

    private void Start()
    {
        // The popup canvas outlives scenes, so it is pointed at each new scene's main camera.
        TheUiManager.Instance.SetCameraForPopupCanvas(Camera.main);
    }

    public void SetScore(TheEnumManager.SCORE _score)
    {
        // Adds the enum's integer value as points.
        TheLevel.Instance.iPlayerScore += (int)_score;
    }

    public void ContinueGame()
    {
        TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Gameplay);
    }

    private void HandleGameWin()
    {
        GAME_MANAGER.eGameStatus = GameManager.GAME_STATUS.victory;
        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.victory);
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so a replaced scene instance is not called.
        TheEventManager.OnGameWin += HandleGameWin;
    }

    private void OnDisable()
    {
        TheEventManager.OnGameWin -= HandleGameWin;
    }
}
