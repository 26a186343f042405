/*
 * Note popup: SetNote picks the message for a key and shows the watch button only for video keys,
 * and either button then hides the popup. SetNote is static but goes through Instance, so the
 * popup must have run Awake first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Note popup: shows a message for a key; for the video keys it offers to watch the video.
/// </summary>
public class Note : MonoBehaviour
{
    public static Note Instance;

    public enum NOTE { not_enough_coin, not_enough_level_to_unlock }

    [SerializeField] Text txtNote;
    [SerializeField] Button buWatch;
    [SerializeField] Button buClose;

    private void Awake()
    {
        Instance = this;
        // Both buttons share one handler that tells them apart by reference.
        buWatch.onClick.AddListener(() => SetButton(buWatch));
        buClose.onClick.AddListener(() => SetButton(buClose));
    }

    public static void SetNote(string _key)
    {
        // Starts as true so that only the keys listed as non-video have to turn it off.
        bool isVideo = true;
        string message;
        switch (_key)
        {
            case "not_enough_coin": message = "Not enough coins!"; isVideo = false; break;
            case "not_enough_level_to_unlock": message = "Your level is too low to unlock this item!"; isVideo = false; break;
            case "free_gem": message = "Watch a video to get free coins!"; break;
            case "gift_1":
            case "gift_2":
            case "gift_3":
            case "gift_4": message = "Watch a video to get this gift!"; break;
            case "continue_game": message = "Watch a video to continue the game!"; break;
            case "x2_giftcoin": message = "Watch a video to double your coins!"; break;
            // An unknown key is shown as its own text, with no watch button.
            default: message = _key; isVideo = false; break;
        }
        Instance.txtNote.text = message;
        Instance.buWatch.gameObject.SetActive(isVideo);
    }

    void SetButton(Button _bu)
    {
        if (_bu == buWatch)
        {
            // The watch button calls UIData._Instance.ShowAdXX before the popup hides; close only
            // hides.
            UIData._Instance.ShowAdXX();
        }
        TheUiManager.Instance.HidePopup(TheUiManager.POP_UP.note);
    }
}
