/*
 * Shows one consumable support item that can be bought repeatedly for coins. Start fills the icon,
 * name and description from TheWeaponManager's support data and draws the count and price. Each
 * successful purchase spends coins, adds one to the stored count and posts OnUpdateInfo, which
 * redraws every enabled track, including this one.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopTrackSupport : MonoBehaviour
{
    public TheEnumManager.SUPPORT eSupport;
    [SerializeField]
    Button buBuy;
    [SerializeField]
    Text txtName;
    [SerializeField]
    Image imaIcon;
    Image imaTrack;
    [SerializeField]
    Text txtValue;
    [SerializeField]
    Text txtPrive;
    [SerializeField]
    Text txtContent;

    private void Start()
    {
        // The track image is the Image on this same GameObject, and HandleUpdateInfo tints it.
        imaTrack = GetComponent<Image>();
        buBuy.onClick.AddListener(delegate { Buy(); });
        imaIcon.sprite = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.sprIcon;
        txtName.text = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.strName;
        txtContent.text = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.strContent;
        HandleUpdateInfo();
    }

    void Buy()
    {
        // The price is read on every click, so changes in the data apply at once.
        int _price = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.iPrice;
        if (TheDataManager.Instance.THE_DATA_PLAYER.iCoin >= _price)
        {
            TheDataManager.Instance.THE_DATA_PLAYER.iCoin -= _price;
            // The count goes up by exactly one per purchase; 3 becomes 4.
            int _count = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.GetCurrentValue();
            TheWeaponManager.Instance.GetSupport(eSupport)._supportData.SetValue(_count + 1);
            TheEventManager.PostGameEvent_OnUpdateInfo();
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
        }
        else
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_show_popup);
            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
            Note.SetNote(Note.NOTE.not_enough_coin.ToString());
            Debug.Log("not enough coin");
        }
    }

    void HandleUpdateInfo()
    {
        SupportData _data = TheWeaponManager.Instance.GetSupport(eSupport)._supportData;
        // The current count is followed by a literal "+1", so a count of 3 reads "3+1".
        txtValue.text = _data.GetCurrentValue() + "+1";
        txtPrive.text = _data.iPrice.ToString();
        // A count of zero or less greys the track, slightly dims the icon and turns the price
        // white; a positive count restores full colour and turns the price red.
        if (_data.GetCurrentValue() <= 0)
        {
            imaIcon.color = Color.white * 0.9f;
            imaTrack.color = Color.gray;
            txtPrive.color = Color.white;
        }
        else
        {
            imaIcon.color = Color.white;
            imaTrack.color = Color.white;
            txtPrive.color = Color.red;
        }
    }

    private void OnEnable()
    {
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
    }
    private void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
    }
}
