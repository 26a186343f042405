/*
 * Drives one shop slot for a weapon. Setup looks up the WeaponData, fills in the icon and damage,
 * then HandleUpdateInfo redraws the track sprite, the price label, the ray and the lock. All three
 * buttons go through SetButton: choose equips an owned weapon, or opens the buying frame when the
 * weapon is unlocked (or in debug mode) and coins suffice, and buy pays and marks the weapon
 * owned. While the slot is enabled, HandleUpdateInfo also runs on every OnUpdateInfo event, so one
 * post refreshes every enabled slot. Setup must run before any click or event, because WEAPON_DATA
 * is only assigned there.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopTrackWeapon : MonoBehaviour
{

    [SerializeField]
    TheEnumManager.WEAPON eWeapon;
    /// <summary>
    /// Null until Setup runs. Both the click handlers and HandleUpdateInfo read it.
    /// </summary>
    WeaponData WEAPON_DATA;
    [SerializeField]
    Image imaIcon;
    [SerializeField]
    Text txtPrice;
    [SerializeField]
    Text txtValue;

    [SerializeField]
    Text txtRequestLevel;

    [SerializeField]
    GameObject objBuyingFrame;

    [SerializeField]
    Button buChoose;
    [SerializeField]
    Button buBack;
    [SerializeField]
    Button buBuy;
    [SerializeField]
    Image imaTrack;
    [SerializeField]
    Sprite spriTrackBlue;
    [SerializeField]
    Sprite sprTrackYellow;
    [SerializeField]
    GameObject objRay;
    [SerializeField]
    Image imaLock;

    /// <summary>
    /// Holds the ray's rotation across frames. It starts at zero and only its z value changes.
    /// </summary>
    Vector3 vEuler;
    private void Awake()
    {
        buChoose.onClick.AddListener(() => SetButton(buChoose));
        buBack.onClick.AddListener(() => SetButton(buBack));
        buBuy.onClick.AddListener(() => SetButton(buBuy));
    }
    private void Update()
    {
        // The step is per frame and ignores deltaTime, so the spin speed follows the frame rate:
        // 0.1 degrees a frame is 6 degrees a second at 60 fps.
        vEuler.z -= 0.1f;
        objRay.transform.eulerAngles = vEuler;
    }
    public void Setup(TheEnumManager.WEAPON _weapon)
    {
        eWeapon = _weapon;
        WEAPON_DATA = TheWeaponManager.Instance.GetWeapon(eWeapon);
        imaIcon.sprite = WEAPON_DATA.sprWeapon;
        txtValue.text = WEAPON_DATA.DAMAGE_FOR_CHARACTER.ToString();
        HandleUpdateInfo();
    }
    /// <summary>
    /// One handler for all three buttons. The clicked button is compared against the fields to pick
    /// the branch.
    /// </summary>
    void SetButton(Button _bu)
    {
        if (_bu == buChoose)
        {
            // For an owned weapon, this marks it current and posts OnUpdateInfo, which reaches
            // this slot's HandleUpdateInfo and shows "EQUIPED".
            if (WEAPON_DATA.ACTIVED)
            {
                Debug.Log("ACTIVED");
                WEAPON_DATA.IS_CURRENT = true;
                TheEventManager.PostGameEvent_OnChangeOutfit();
                TheEventManager.PostGameEvent_OnUpdateInfo();
                TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_use_weapon);
            }
            else if (WEAPON_DATA.UNLOCK || TheDataManager.Instance.eMode == TheDataManager.MODE.Debug)
            {
                // The coin check happens here, before the frame opens. Buy itself subtracts the
                // price without checking again.
                if (TheDataManager.Instance.THE_DATA_PLAYER.iCoin < WEAPON_DATA.PRICE)
                {
                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_show_popup);
                    TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
                    Note.SetNote(Note.NOTE.not_enough_coin.ToString());
                    Debug.Log("Not ennough coin");
                }
                else
                {
                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
                    objBuyingFrame.SetActive(true);
                }
            }
            else
            {
                // Reached when the weapon is neither owned nor unlocked. Only a level below
                // LEVEL_UNLOCK shows the level note; any other level just plays the back sound.
                if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM < WEAPON_DATA.LEVEL_UNLOCK)
                {
                    Debug.Log("Not enought level");
                    TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
                    Note.SetNote(Note.NOTE.not_enough_level_to_unlock.ToString());
                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
                }
                else
                {
                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
                }

            }

        }
        else if (_bu == buBuy)
        {
            Buy();
        }
        // This is a separate if rather than else if, but buBack is a different button from the
        // other two, so at most one branch acts per click.
        if (_bu == buBack)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
            objBuyingFrame.SetActive(false);
        }
    }
    public void Buy()
    {
        // Coins go down first, then the weapon is marked owned. Setup then calls HandleUpdateInfo,
        // which turns the track yellow, shows "EQUIP" and closes the frame.
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin -= WEAPON_DATA.PRICE;
        WEAPON_DATA.ACTIVED = true;
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
        TheEventManager.PostGameEvent_OnUpdateInfo();
        Setup(eWeapon);
        objBuyingFrame.SetActive(false);
    }
    void HandleUpdateInfo()
    {
        // Frame and ray are reset first, so only the equipped branch below can show the ray again.
        objBuyingFrame.SetActive(false);
        objRay.SetActive(false);
        if (WEAPON_DATA.ACTIVED)
        {
            imaTrack.sprite = sprTrackYellow;
            if (WEAPON_DATA.IS_CURRENT)
            {
                objRay.SetActive(true);
                txtPrice.text = "EQUIPED";
            }
            else
            {
                txtPrice.text = "EQUIP";
            }
        }
        else
        {
            imaTrack.sprite = spriTrackBlue;
            txtPrice.text = WEAPON_DATA.PRICE.ToString();
        }
        // The lock clears only when the level exceeds LEVEL_UNLOCK. With LEVEL_UNLOCK 3, level 3
        // still shows the lock, and "LVL 3" shows only below level 3, where buChoose notes it.
        if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM > WEAPON_DATA.LEVEL_UNLOCK)
        {
            // Multiplying white by zero gives alpha 0, which hides the lock image while its
            // GameObject stays active.
            imaLock.color = Color.white * 0.0f;
            imaIcon.color = Color.white;
            txtRequestLevel.text = "";
        }
        else
        {
            txtRequestLevel.text = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM < WEAPON_DATA.LEVEL_UNLOCK ? "LVL " + WEAPON_DATA.LEVEL_UNLOCK : "";
            imaLock.color = Color.white;
            imaIcon.color = new Color(1, 1, 1, 0.4f);
        }
    }
    /// <summary>
    /// The subscription made here is removed in OnDisable, so only enabled slots respond to
    /// OnUpdateInfo.
    /// </summary>
    private void OnEnable()
    {
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
    }

    private void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
    }
}
