/*
 * Drives one hat entry in the shop. Setup loads the hat's data from TheWeaponManager and fills the
 * name, headshot and extra-HP texts and the icon. HandleUpdateInfo then sets the price or equip
 * label, the track colour and the lock look. All four buttons feed SetButton, which equips an
 * owned hat, opens the buying frame when the hat may be bought and the coins suffice, or shows a
 * note. Buy, Remove and equip post OnUpdateInfo so every enabled track redraws. Setup must have
 * run with a real hat before clicks or events arrive, since they read HAT_DATA.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTrackHat : MonoBehaviour
{
    [SerializeField]
    TheEnumManager.HAT eHat;
    /// <summary>
    /// Assigned only in Setup; every handler below reads it.
    /// </summary>
    HatData HAT_DATA; // get in weapon manager

    [SerializeField]
    Image imaIcon;
    [SerializeField]
    Text txtPrice;
    [SerializeField]
    Text txtValue;
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtHpExtral;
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
    Button buRemove;
    [SerializeField]
    GameObject objRay;
    [SerializeField]
    Image imaTrack;
    [SerializeField]
    Sprite spriTrackBlue;
    [SerializeField]
    Sprite sprTrackYellow;
    [SerializeField]
    Image imaLock;


    /// <summary>
    /// Rotation for objRay, advanced every frame in Update.
    /// </summary>
    Vector3 vEuler;
    private void Awake()
    {
        // The listeners hand their own button to SetButton, which compares references to decide
        // the action.
        buChoose.onClick.AddListener(delegate { SetButton(buChoose); });
        buBack.onClick.AddListener(delegate { SetButton(buBack); });
        buBuy.onClick.AddListener(delegate { SetButton(buBuy); });
        buRemove.onClick.AddListener(delegate { SetButton(buRemove); });
    }

    private void Update()
    {
        // 0.1 degrees per frame, so at 30 frames per second the ray turns 3 degrees a second.
        vEuler.z -= 0.1f;
        objRay.transform.eulerAngles = vEuler;
    }

    void SetButton(Button _bu)
    {
        if (_bu == buChoose)
        {
            // An owned hat is marked current at once, and the change is broadcast so the outfit
            // and all tracks update.
            if (HAT_DATA.ACTIVED)
            {
                Debug.Log("ACTIVED");
                HAT_DATA.IS_CURRENT = true;
                TheEventManager.PostGameEvent_OnChangeOutfit();
                TheEventManager.PostGameEvent_OnUpdateInfo();

                TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_use_hat);
            }
            else // buy
            {
                // Debug mode skips the UNLOCK requirement, letting locked hats reach the coin
                // check.
                if (HAT_DATA.UNLOCK == true || TheDataManager.Instance.eMode == TheDataManager.MODE.Debug)
                {
                    // This is the only coin check before a purchase; Buy itself subtracts without
                    // checking.
                    if (TheDataManager.Instance.THE_DATA_PLAYER.iCoin >= HAT_DATA.PRICE)
                    {
                        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
                        objBuyingFrame.SetActive(true);
                    }
                    else
                    {
                        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_show_popup);
                        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
                        Note.SetNote(Note.NOTE.not_enough_coin.ToString());
                        Debug.Log("Not ennough coin");
                    }
                }
                else // SHOW REQUEST LEVEL
                {
                    // With enough level but UNLOCK still false, the click plays a sound and
                    // nothing else; only a lower level brings up the note popup.
                    if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM >= HAT_DATA.LEVEL_UNLOCK)
                    {
                        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
                    }
                    else
                    {
                        Debug.Log("Not enought level");
                        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
                        Note.SetNote(Note.NOTE.not_enough_level_to_unlock.ToString());
                        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
                    }
                }
            }
        }

        if (_bu == buBuy)
        {
            Buy();
        }

        if (_bu == buBack)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
            objBuyingFrame.SetActive(false);
        }
        if(_bu == buRemove)
        {
            Remove();
        }
    }

    public void Setup(TheEnumManager.HAT _hat)
    {
        // HAT.none returns before anything is assigned, so the track keeps whatever it showed
        // before.
        if (_hat == TheEnumManager.HAT.none) return;
        eHat = _hat;
        HAT_DATA = TheWeaponManager.Instance.GetHat(eHat);
        txtName.text = HAT_DATA.strName;
        // Headshot is shown as a bare number, while the HP bonus gets "+" and "%", so 15 becomes
        // "+15%".
        txtValue.text = HAT_DATA.iConfig_Headshot.ToString();
        txtHpExtral.text = "+" + HAT_DATA.iConfig_HpExtral + "%";
        imaIcon.sprite = HAT_DATA.sprIcon;
        HandleUpdateInfo();
    }

    public void Buy()
    {
        // Relies on SetButton having confirmed the coins before showing the frame; for example,
        // 1000 coins and a price of 400 leave 600.
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin -= HAT_DATA.PRICE;
        HAT_DATA.ACTIVED = true;

        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);

        // All tracks redraw first, then Setup reloads this hat and redraws it, and the frame is
        // hidden afterwards.
        TheEventManager.PostGameEvent_OnUpdateInfo();
        Setup(eHat);
        objBuyingFrame.SetActive(false);
    }

    void Remove()
    {
        // Only this hat's flag is cleared; the events carry the change to the outfit and to the
        // labels.
        HAT_DATA.IS_CURRENT = false;
        TheEventManager.PostGameEvent_OnChangeOutfit();
        TheEventManager.PostGameEvent_OnUpdateInfo();

        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
    }

    void HandleUpdateInfo()
    {
        // Any redraw closes the buying frame, including redraws caused by other tracks' events.
        objBuyingFrame.SetActive(false);

        // Owned hats get the yellow track, with EQUIPED, the ray and the remove button when
        // current, or EQUIP otherwise; unowned hats show the price on the blue track.
        if (HAT_DATA.ACTIVED)
        {
            imaTrack.sprite = sprTrackYellow;
            if (HAT_DATA.IS_CURRENT)
            {
                objRay.SetActive(true);
                txtPrice.text = "EQUIPED";
                buRemove.gameObject.SetActive(true);
            }
            else
            {
                objRay.SetActive(false);
                buRemove.gameObject.SetActive(false);
                txtPrice.text = "EQUIP";
            }
        }
        else
        {
            objRay.SetActive(false);
            imaTrack.sprite = spriTrackBlue;
            buRemove.gameObject.SetActive(false);
            txtPrice.text = HAT_DATA.PRICE.ToString();
        }

        if (HAT_DATA.UNLOCK)
        {
            // Multiplying white by zero gives a transparent colour, so the lock disappears while
            // its image stays active.
            imaLock.color = Color.white * 0;
            imaIcon.color = Color.white;
            txtRequestLevel.text = "";
        }
        else
        {
            imaLock.color = Color.white;
            // Locked hats fade to 40% opacity; "LVL n" shows only while the player's level is
            // under LEVEL_UNLOCK, so LEVEL_UNLOCK 8 at level 3 shows "LVL 8".
            imaIcon.color = new Color(1, 1, 1, 0.4f);
            if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM < HAT_DATA.LEVEL_UNLOCK)
                txtRequestLevel.text = "LVL " + HAT_DATA.LEVEL_UNLOCK;
            else
                txtRequestLevel.text = "";
        }
    }

    private void OnEnable()
    {
        // Tied to enable and disable so only visible tracks respond, and re-enabling never adds a
        // second handler.
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
    }
    private void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
    }
}
