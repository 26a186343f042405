/*
 * Drives one armor entry in the shop. Setup pulls the armor's data from TheWeaponManager, fills
 * the name, HP and extra-damage texts and the icon, then HandleUpdateInfo sets the price label,
 * equip state and lock look. Every button click goes through SetButton, which equips an owned
 * armor, opens the buying frame when the player may buy it and has the coins, or shows a note
 * popup. Buying, removing and equipping post OnUpdateInfo, so every enabled track redraws from its
 * data. Setup must run before any click or event, because those paths read ARMOR_DATA.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTrackArmor : MonoBehaviour
{
    [SerializeField]
    TheEnumManager.ARMOR eArmor;
    /// <summary>
    /// Set only by Setup and read by every other method, so the track has no usable state until
    /// Setup has been called.
    /// </summary>
    ArmorData ARMOR_DATA; // get in weapon manager

    [SerializeField]
    Image imaIcon;
    [SerializeField]
    Text txtPrice;
    [SerializeField]
    Text txtValue;
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtDamageExtral;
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
    /// Rotation applied to objRay each frame; only its z part changes.
    /// </summary>
    Vector3 vEuler;
    private void Awake()
    {
        // Each listener passes its own button, so SetButton can branch on which one was pressed;
        // Awake adds them once for the object's lifetime.
        buChoose.onClick.AddListener(delegate { SetButton(buChoose); });
        buBack.onClick.AddListener(delegate { SetButton(buBack); });
        buBuy.onClick.AddListener(delegate { SetButton(buBuy); });
        buRemove.onClick.AddListener(delegate { SetButton(buRemove); });
    }

    private void Update()
    {
        // Turns the ray 0.1 degrees per frame, so its speed follows the frame rate: at 60 frames
        // per second it turns 6 degrees each second.
        vEuler.z -= 0.1f;
        objRay.transform.eulerAngles = vEuler;
    }

    void SetButton(Button _bu)
    {
        if (_bu == buChoose)
        {
            // An owned armor is equipped at once; the other branch only decides whether to open
            // the buying frame.
            if (ARMOR_DATA.ACTIVED)
            {
                Debug.Log("ACTIVED");
                ARMOR_DATA.IS_CURRENT = true;
                TheEventManager.PostGameEvent_OnChangeOutfit();
                TheEventManager.PostGameEvent_OnUpdateInfo();

                TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_use_armor);
            }
            else // buy
            {
                // In Debug mode the UNLOCK flag is skipped, so any armor reaches the coin check.
                if (ARMOR_DATA.UNLOCK == true || TheDataManager.Instance.eMode == TheDataManager.MODE.Debug)
                {
                    // Coins are checked only here; opening objBuyingFrame is what exposes buBuy,
                    // and Buy then deducts without checking again.
                    if (TheDataManager.Instance.THE_DATA_PLAYER.iCoin >= ARMOR_DATA.PRICE)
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
                    // When the level already meets LEVEL_UNLOCK but UNLOCK is still false, only a
                    // sound plays and no popup opens; for example, level 5 against LEVEL_UNLOCK 5
                    // plays the back sound.
                    if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM >= ARMOR_DATA.LEVEL_UNLOCK)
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

    public void Setup(TheEnumManager.ARMOR _armor)
    {
        eArmor = _armor;
        // The data is fetched again on every call, so calling Setup again picks up changed flags.
        ARMOR_DATA = TheWeaponManager.Instance.GetArmor(eArmor);
        txtName.text = ARMOR_DATA.strName;
        // HP gets a plus sign, so 20 shows as "+20"; extra damage also gets a percent sign, so 10
        // shows as "+10%".
        txtValue.text = "+"+ARMOR_DATA.iConfig_HP;
        txtDamageExtral.text = "+" + ARMOR_DATA.iConfig_DamageExtral+"%";
        imaIcon.sprite = ARMOR_DATA.sprIcon;
        HandleUpdateInfo();
    }

    /// <summary>
    /// Expects the player to hold at least PRICE coins, which is guaranteed only by SetButton's
    /// check before it shows the frame; for example, 500 coins and a price of 300 leave 200.
    /// </summary>
    public void Buy()
    {
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin -= ARMOR_DATA.PRICE;
        ARMOR_DATA.ACTIVED = true;

        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);

        // Redraws every subscribed track, then Setup redraws this one again, and the frame is
        // closed last.
        TheEventManager.PostGameEvent_OnUpdateInfo();
        Setup(eArmor);
        objBuyingFrame.SetActive(false);
    }

    public void Remove()
    {
        // Clears only this armor's flag; the two events let listeners refresh the outfit and the
        // shop labels.
        ARMOR_DATA.IS_CURRENT = false;
        TheEventManager.PostGameEvent_OnChangeOutfit();
        TheEventManager.PostGameEvent_OnUpdateInfo();

        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
    }

    /// <summary>
    /// Runs on each OnUpdateInfo post and at the end of Setup; it closes the buying frame first, so
    /// any redraw cancels a pending purchase.
    /// </summary>
    void HandleUpdateInfo()
    {
        objBuyingFrame.SetActive(false);

        // Ownership picks sprite and label. Owned and equipped shows the ray, EQUIPED and the
        // remove button; owned but not equipped shows EQUIP; not owned shows the price on the blue
        // track.
        if (ARMOR_DATA.ACTIVED)
        {
            imaTrack.sprite = sprTrackYellow;
            if (ARMOR_DATA.IS_CURRENT)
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
            buRemove.gameObject.SetActive(false);
            txtPrice.text = ARMOR_DATA.PRICE.ToString();
            imaTrack.sprite = spriTrackBlue;
        }

        if (ARMOR_DATA.UNLOCK)
        {
            // White times zero is fully transparent, which hides the lock while keeping the image
            // active.
            imaLock.color = Color.white * 0;
            imaIcon.color = Color.white;
            txtRequestLevel.text = "";
        }
        else
        {
            imaLock.color = Color.white;
            // A locked icon is drawn at 40% opacity, and the level hint appears only while the
            // player's level is below LEVEL_UNLOCK.
            imaIcon.color = new Color(1, 1, 1, 0.4f);
            if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM < ARMOR_DATA.LEVEL_UNLOCK)
                txtRequestLevel.text = "LVL " + ARMOR_DATA.LEVEL_UNLOCK;
            else
                txtRequestLevel.text = "";
        }

    }

    private void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps hidden tracks from redrawing
        // and avoids duplicate handlers after the object is re-enabled.
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
    }
    private void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
    }
}
