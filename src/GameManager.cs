/// <summary>
/// State of the current level: playing until it is won.
/// </summary>
public class GameManager
{
    public enum GAME_STATUS { playing, victory }

    public GAME_STATUS eGameStatus = GAME_STATUS.playing;

    public bool IsCurrent(GAME_STATUS _status)
    {
        return eGameStatus == _status;
    }
}
