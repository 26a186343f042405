/*
 * Drives the main menu as a singleton. It wires the play-mode, video, settings and free-coin
 * buttons, shows the saved level and best scores, and rewrites the player stat texts whenever
 * OnUpdateInfo fires, subscribing in OnEnable and unsubscribing in OnDisable. The nested
 * PanelManager switches tab panels, colours the chosen tab button, toggles the menu character and
 * stat display, and opens the battle tab during its Init. Start posts the update event once so the
 * stats are filled right away, and defers item panel setup and music by 0.05 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainCode_Menu : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first Awake only, and read by PanelManager.Show, so no tab can be shown
    /// before a menu's Awake has run.
    /// </summary>
    public static MainCode_Menu Instance;

    [SerializeField] private GameObject objTextTest;
    [Space(30)]
    [SerializeField] private Button buPlayMode_Campain;
    [SerializeField] private Button buPlayMode_Nightmare;
    [SerializeField] private Button buVideoReward;
    [SerializeField] private Button buSetting;
    [SerializeField] private Button buFreeCoin;

    [Space(20)]
    [SerializeField] private Text txtFreeCoin;

    [SerializeField] private Text txtCampaint_CurrentLevel;
    [SerializeField] private Text txtCampaint_HighScore;
    [SerializeField] private Text txtNightmare_CurrentLevel;
    [SerializeField] private Text txtNightmare_HighScore;
    
    [Space(20)]
    [SerializeField] private Text txtPlayer_Hp;
    [SerializeField] private Text txtPlayer_Shield;
    [SerializeField] private Text txtPlayer_Hat;
    [SerializeField] private Text txtPlayer_Damage;

    [Header("______ MANGER PANEL _____")]
    [Space(30)]
    public CharacterInMenu m_MainCharacter;
    [SerializeField] private PanelManager m_PanelManager;
    public ItemPanelManager m_ItemPanelManager;

    [SerializeField] private ItemPanel m_OutfitPanel;


    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Calls ShowButtonWatchAd at once and then every second while this object lives, keeping
        // the free-coin button on and its amount current.
        this.InvokeRepeating("ShowButtonWatchAd", 0, 1);
    }

    private void Start()
    {
        // Looks up the scene object named "Main Camera" by name, so renaming it makes the Find
        // call return null and this line throw.
        TheUiManager.Instance.SetCameraForPopupCanvas(GameObject.Find("Main Camera").GetComponent<Camera>());

        // PanelManager.Init clicks the battle tab, which reaches Instance through Show, so this
        // relies on Awake having already set it.
        m_PanelManager.Init();
        m_OutfitPanel.Init();
        Invoke("Init", 0.05f);

        buPlayMode_Campain.onClick.AddListener(() => { SetButton(buPlayMode_Campain); });
        buPlayMode_Nightmare.onClick.AddListener(() => { SetButton(buPlayMode_Nightmare); });
        buVideoReward.onClick.AddListener(() => { SetButton(buVideoReward); });
        buSetting.onClick.AddListener(() => { SetButton(buSetting); });
        buFreeCoin.onClick.AddListener(() => { SetButton(buFreeCoin); });

        // The shown level is the stored value minus one, so a stored 5 reads "LEVEL 4".
        txtCampaint_CurrentLevel.text = "LEVEL " + (TheDataManager.Instance.THE_DATA_PLAYER.iCampaint_CurrentLevel - 1);
        txtCampaint_HighScore.text = "BEST " + TheDataManager.Instance.THE_DATA_PLAYER.iCampaint_HighScore;
        txtNightmare_CurrentLevel.text = "LEVEL " + (TheDataManager.Instance.THE_DATA_PLAYER.iNightmare_CurrentLevel - 1);
        txtNightmare_HighScore.text = "BEST " + TheDataManager.Instance.THE_DATA_PLAYER.iNightmare_HighScore; ;

        // This runs HandleOnUpdateInfo through the subscription made in OnEnable, so the stat
        // texts hold real values before any equipment change.
        TheEventManager.PostGameEvent_OnUpdateInfo();

        // The test text is hidden only in Release mode; any other mode leaves it as placed in the
        // scene.
        if (TheDataManager.Instance.eMode == TheDataManager.MODE.Release)
        {
            objTextTest.SetActive(false);
        }
    }

    private void Init()
    {

        m_ItemPanelManager.Init();
        MusicManager.Instance.Play();
    }

    /// <summary>
    /// Every button first requests an in-game ad, then acts. Both play modes store the chosen mode
    /// in player data before loading the Gameplay scene. The free-coin button sets viewstate to 1
    /// and shows only the note popup, because the coin pack is granted in UIData.viewsuccess while
    /// viewstate is 1.
    /// </summary>
    private void SetButton(Button _bu)
    {
        UIData._Instance.ShowAd();
        if (_bu == buPlayMode_Campain)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_start_battle);

            TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE = TheEnumManager.GAME_MODE.campain;

            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Gameplay);
        }
        else if (_bu == buPlayMode_Nightmare)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_start_battle);
            TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE = TheEnumManager.GAME_MODE.nightmare;
            
            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Gameplay);
        }
        else if (_bu == buVideoReward)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);

            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.video_reward);
        }
        else if (_bu == buSetting)
        {

            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);

            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.setting);
            
        }
        else if (_bu == buFreeCoin)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            
            UIData._Instance.viewstate = 1;
            UIData._Instance.IeVideoAdsSeccefull(1);


        }

    }

    /// <summary>
    /// Toggles the parent of each stat text, so each label hides or shows along with its value.
    /// </summary>
    public void ShowPlayerInfo(bool _active)
    {
        txtPlayer_Hp.transform.parent.gameObject.SetActive(_active);
        txtPlayer_Shield.transform.parent.gameObject.SetActive(_active);
        txtPlayer_Hat.transform.parent.gameObject.SetActive(_active);
        txtPlayer_Damage.transform.parent.gameObject.SetActive(_active);
    }

    /// <summary>
    /// Rebuilds the four stat texts from the equipped weapon, shield, hat and armor; any missing
    /// item simply skips its part. HP starts at the character's base HP, the hat adds a percent of
    /// it, and armor adds flat HP that the shield raises by its own percent. For example, with base
    /// 100 and a 10 percent hat the HP is 110; adding armor 50 with a 20 percent shield gives 50 +
    /// 10 = 60, for a total of 170.
    /// </summary>
    private void HandleOnUpdateInfo()
    {
        // HP is not reset here, because it is always written at the end.
        txtPlayer_Shield.text = "0";
        txtPlayer_Hat.text = "0";
        txtPlayer_Damage.text = "0";
        WeaponData myWeapon = TheWeaponManager.Instance.GetWeapon(TheDataManager.Instance.THE_DATA_PLAYER.WEAPON_IN_USE);
        ShieldData myShield = TheWeaponManager.Instance.GetShield(TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE);
        HatData myHat = TheWeaponManager.Instance.GetHat(TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE);
        ArmorData myArmor = TheWeaponManager.Instance.GetArmor(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR);

        if (myWeapon)
        {
            txtPlayer_Damage.text = myWeapon.DAMAGE_FOR_CHARACTER.ToString();
        }
        if (myShield)
        {
            txtPlayer_Shield.text = myShield.iConfig_BaseDefense.ToString();
        }
        int hp = TheWeaponManager.Instance.GetCharacterData(TheEnumManager.KIND_OF_CHARACTER.character).BASE_HP;
        if (myHat)
        {
            txtPlayer_Hat.text = myHat.iConfig_Headshot.ToString();
            // The percent is divided by 100 as a float and the product truncated, so 15 percent of
            // 99 adds 14.
            hp += (int)(hp * (myHat.iConfig_HpExtral / 100f));
        }
        if (myArmor)
        {
            int exHp = myArmor.iConfig_HP;
            if (myShield)
            {
                exHp += (int)(exHp * myShield.iConfig_HpArmorExtral/100f);
            }
            hp += exHp;

            // Armor raises weapon damage by its percent and replaces the plain damage text: 30 at
            // 25 gives 30 + 7 = 37. Without a weapon the damage text stays "0".
            if (myWeapon)
            {
                int exDamage = (int)myWeapon.DAMAGE_FOR_CHARACTER + (int)(myWeapon.DAMAGE_FOR_CHARACTER * myArmor.iConfig_DamageExtral/100f);
                txtPlayer_Damage.text = exDamage.ToString();
            }
        }

        
        txtPlayer_Hp.text = hp.ToString();
    }

    /// <summary>
    /// Always forces the free-coin button on, and shows the coin amount of the free-coin pack with
    /// a leading plus sign.
    /// </summary>
    void ShowButtonWatchAd()
    {
        buFreeCoin.gameObject.SetActive(true);
        txtFreeCoin.text = "+" + TheDataManager.Instance.m_IapMananger.GetIapPack(TheEnumManager.IAP_PACKAGE.pack_FreeCoin).iCoinToAdd;
    }

    private void OnEnable()
    {
        TheEventManager.OnUpdateInfo += HandleOnUpdateInfo;
    }

    private void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleOnUpdateInfo;
    }
}

/// <summary>
/// Configured in the inspector as a field of the menu. Each UnitPanel pairs a tab button with its
/// panel object and points back to this manager after Init.
/// </summary>
[Serializable]
public class PanelManager
{
    public enum PanelTyle
    {
        weapon,
        outfit,
        battle,
        support,
        video_reward,
    }
    public Color coActive;
    public Color coUnactive;
    public List<UnitPanel> LIST_PANEL;

    /// <summary>
    /// Activates every listed panel whose type matches and deactivates the rest, skipping any entry
    /// whose panel object is null, including its button colour. Then the support tab hides the menu
    /// character and stats, while weapon, outfit and battle show them. video_reward changes
    /// neither.
    /// </summary>
    public void Show(PanelTyle _panel)
    {

        foreach (UnitPanel item in LIST_PANEL)
        {
            if (item.objPanel != null)
            {
                if (item.ePanelTyle == _panel)
                {
                    item.Acive(true);
                }
                else
                {
                    item.Acive(false);
                }
            }
        }

        switch (_panel)
        {
            case PanelTyle.weapon:
                MainCode_Menu.Instance.m_MainCharacter.Active(true);
                MainCode_Menu.Instance.ShowPlayerInfo(true);
                break;
            case PanelTyle.outfit:
                MainCode_Menu.Instance.m_MainCharacter.Active(true);
                MainCode_Menu.Instance.ShowPlayerInfo(true);
                break;
            case PanelTyle.battle:
                MainCode_Menu.Instance.m_MainCharacter.Active(true);
                MainCode_Menu.Instance.ShowPlayerInfo(true);
                break;
            case PanelTyle.support:
                MainCode_Menu.Instance.m_MainCharacter.Active(false);
                MainCode_Menu.Instance.ShowPlayerInfo(false);
                break;

        }
    }

    /// <summary>
    /// All entries are bound before any click, because ClickButton uses the back-reference that
    /// Init sets. Each battle entry is then clicked once, which also plays the click sound.
    /// </summary>
    public void Init()
    {
        foreach (UnitPanel item in LIST_PANEL)
        {
            item.Init(this);
        }


        foreach (UnitPanel item in LIST_PANEL)
        {
            if (item.ePanelTyle == PanelTyle.battle)
            {
                item.ClickButton();
            }
        }
    }

    [Serializable]
    public class UnitPanel
    {
        public PanelTyle ePanelTyle;

        private PanelManager m_PanelManager;
        public Button buButton;
        public GameObject objPanel;

        /// <summary>
        /// Each call adds one more click listener to the button.
        /// </summary>
        public void Init(PanelManager _panelManager)
        {
            m_PanelManager = _panelManager;
            buButton.onClick.AddListener(() => { ClickButton(); });
        }

        public void ClickButton()
        {

            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);

            m_PanelManager.Show(ePanelTyle);
        }

        /// <summary>
        /// Needs a non-null objPanel; Show only calls this for entries that have one.
        /// </summary>
        public void Acive(bool _active)
        {
            if (_active)
            {
                buButton.image.color = m_PanelManager.coActive;
            }
            else
            {
                buButton.image.color = m_PanelManager.coUnactive;
            }
            objPanel.SetActive(_active);
        }
    }
}
