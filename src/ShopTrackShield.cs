/*
 * Drives one shield entry in the shop. Setup reads the shield's data from TheWeaponManager and
 * fills the name, icon, base defense and extra armor-HP texts. HandleUpdateInfo then draws the
 * price or equip label, the track sprite and the lock state. SetButton routes all four buttons: it
 * equips an owned shield, opens the buying frame when purchase is allowed and coins suffice, or
 * pops up a note. Buy, Remove and equip each post OnUpdateInfo, so every enabled track redraws.
 * Clicks and events read SHIELD_DATA, so Setup must have run with a real shield first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTrackShield : MonoBehaviour
{
    [SerializeField]
    TheEnumManager.SHIELD eShield;
    /// <summary>
    /// Filled only by Setup; every handler depends on it.
    /// </summary>
    ShieldData SHIELD_DATA; // get in weapon manager

    [SerializeField]
    Image imaIcon;
    [SerializeField]
    Text txtPrice;
    [SerializeField]
    Text txtValue;
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtArmorHpExtral;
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
    /// Holds the ray's rotation; Update lowers only z.
    /// </summary>
    Vector3 vEuler;
    private void Awake()
    {
        // Registered once in Awake; each delegate passes its button so SetButton can tell which
        // was pressed.
        buChoose.onClick.AddListener(delegate { SetButton(buChoose); });
        buBack.onClick.AddListener(delegate { SetButton(buBack); });
        buBuy.onClick.AddListener(delegate { SetButton(buBuy); });
        buRemove.onClick.AddListener(delegate { SetButton(buRemove); });
    }

    private void Update()
    {
        // The step is per frame rather than per second, so 0.1 degrees at 60 frames per second is
        // 6 degrees a second.
        vEuler.z -= 0.1f;
        objRay.transform.eulerAngles = vEuler;
    }

    void SetButton(Button _bu)
    {
        if (_bu == buChoose)
        {
            // If the shield is owned, the click equips it; otherwise the nested checks decide
            // between buying and a notice.
            if (SHIELD_DATA.ACTIVED)
            {
                Debug.Log("ACTIVED");
                SHIELD_DATA.IS_CURRENT = true;
                TheEventManager.PostGameEvent_OnChangeOutfit();
                TheEventManager.PostGameEvent_OnUpdateInfo();

                TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_use_shield);
            }
            else // buy
            {
                // Debug mode ignores UNLOCK, so locked shields can still be bought there.
                if (SHIELD_DATA.UNLOCK == true || TheDataManager.Instance.eMode == TheDataManager.MODE.Debug)
                {
                    // Coins are verified here and nowhere in Buy, so buBuy should become reachable
                    // only through this branch.
                    if (TheDataManager.Instance.THE_DATA_PLAYER.iCoin >= SHIELD_DATA.PRICE)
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
                    // An unlocked-by-level shield with UNLOCK still false gets only a sound; a
                    // level below LEVEL_UNLOCK gets the not-enough-level note.
                    if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM >= SHIELD_DATA.LEVEL_UNLOCK)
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
        if (_bu == buRemove)
        {
            Remove();
        }
    }
    public void Setup(TheEnumManager.SHIELD _shield)
    {
        // SHIELD.none leaves the track untouched, including its previous data and texts.
        if (_shield == TheEnumManager.SHIELD.none) return;
        eShield = _shield;
        SHIELD_DATA = TheWeaponManager.Instance.GetShield(_shield);
        txtName.text = SHIELD_DATA.strName;
        imaIcon.sprite = SHIELD_DATA.sprIcon;
        // Base defense is shown plain; the armor-HP bonus gets "+" and "%", so 12 becomes "+12%".
        txtValue.text = SHIELD_DATA.iConfig_BaseDefense.ToString();
        txtArmorHpExtral.text = "+" + SHIELD_DATA.iConfig_HpArmorExtral+"%";

        HandleUpdateInfo();
    }

    public void Buy()
    {
        // Expects enough coins, checked earlier in SetButton; for example, 800 coins and a price
        // of 800 leave 0.
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin -= SHIELD_DATA.PRICE;
        SHIELD_DATA.ACTIVED = true;

        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);

        // Every subscribed track redraws, Setup then refreshes this one from the manager, and the
        // frame closes last.
        TheEventManager.PostGameEvent_OnUpdateInfo();
        Setup(eShield);
        objBuyingFrame.SetActive(false);
    }

    void Remove()
    {
        // Clears only this shield's current flag; the events let other code refresh the outfit and
        // the labels.
        SHIELD_DATA.IS_CURRENT = false;
        TheEventManager.PostGameEvent_OnChangeOutfit();
        TheEventManager.PostGameEvent_OnUpdateInfo();

        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
    }

    void HandleUpdateInfo()
    {
        // Closing the frame on every redraw means an event from any track cancels an open purchase
        // dialog here.
        objBuyingFrame.SetActive(false);
        // An owned shield is yellow, showing EQUIPED, the ray and Remove when current, or EQUIP
        // otherwise; an unowned shield is blue and shows its price.
        if (SHIELD_DATA.ACTIVED)
        {
            imaTrack.sprite = sprTrackYellow;
            if (SHIELD_DATA.IS_CURRENT)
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
            imaTrack.sprite = spriTrackBlue;
            txtPrice.text = SHIELD_DATA.PRICE.ToString();
        }

        if (SHIELD_DATA.UNLOCK)
        {
            // White times zero is transparent, so the lock is hidden rather than deactivated.
            imaLock.color = Color.white*0;
            imaIcon.color = Color.white;
            txtRequestLevel.text = "";
        }
        else
        {
            imaLock.color = Color.white;
            // Locked shields are drawn at 40% opacity, and the level requirement appears only
            // while the player is below it, such as "LVL 10" at level 6.
            imaIcon.color = new Color(1, 1, 1, 0.4f);
            if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM < SHIELD_DATA.LEVEL_UNLOCK)
                txtRequestLevel.text = "LVL " + SHIELD_DATA.LEVEL_UNLOCK;
            else
                txtRequestLevel.text = "";
        }
    }

    private void OnEnable()
    {
        // Handlers are attached only while the object is enabled, so hidden tracks ignore the
        // event and re-enabling adds no duplicate.
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
    }
    private void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
    }
}
