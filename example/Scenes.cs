using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The scenes: the objects kept across scenes (made once, at the start, as the first scene holds them),
    /// and builders of the Menu and Gameplay scenes. Objects are named after the fields that hold them.
    /// </summary>
    public static class Scenes
    {
        /// <summary>Starts the game as the player would: assets, kept objects, then the Menu scene.</summary>
        public static void Start(TheDataManager.MODE mode = TheDataManager.MODE.Release)
        {
            Assets.Make();
            SceneManager.Register("Menu", Menu);
            SceneManager.Register("Gameplay", Gameplay);
            Kept(mode);
            SceneManager.LoadScene("Menu");
            Host.Run(0.1f);
        }

        static void Kept(TheDataManager.MODE mode)
        {
            GameObject data = Root("TheDataManager");
            TheDataManager dataManager = Add<TheDataManager>(data);
            dataManager.eMode = mode;
            dataManager.m_IapMananger.LIST_IAP = Assets.Packs;
            data.SetActive(true);

            GameObject weapons = Root("TheWeaponManager");
            TheWeaponManager weaponManager = Add<TheWeaponManager>(weapons);
            weaponManager.LIST_WEAPON = Assets.Weapons;
            weaponManager.LIST_SHIELD = Assets.Shields;
            weaponManager.LIST_HAT = Assets.Hats;
            weaponManager.LIST_ARMOR = Assets.Armors;
            weaponManager.LIST_SUPPORT = Assets.Supports;
            weaponManager.LIST_CHARACTER = new List<CharacterData> { Assets.Player };
            weapons.SetActive(true);

            GameObject sound = Root("TheSoundManager");
            Add<AudioSource>(sound);
            Add<TheSoundManager>(sound).AutoUpdateSoundToList();
            sound.SetActive(true);

            GameObject music = Root("MusicManager");
            Add<AudioSource>(music).clip = Resources.Load<AudioClip>("Sounds/music");
            Add<MusicManager>(music);
            music.SetActive(true);

            Root("UIData").AddComponent<UIData>().gameObject.SetActive(true);
            Root("InAppPurchaseManager").AddComponent<InAppPurchaseManager>().gameObject.SetActive(true);
            Popups().SetActive(true);
        }

        /// <summary>TheUiManager with its popup canvas; every popup starts hidden.</summary>
        static GameObject Popups()
        {
            GameObject root = Root("TheUiManager");
            TheUiManager ui = Add<TheUiManager>(root);
            Set(ui, "m_PopupCanvas", Add<Canvas>(root));
            List<TheUiManager.UnitPopup> popups = (List<TheUiManager.UnitPopup>)Get(ui, "LIST_POPUP");
            foreach (TheUiManager.POP_UP p in System.Enum.GetValues(typeof(TheUiManager.POP_UP)))
            {
                TheUiManager.UnitPopup unit = new TheUiManager.UnitPopup();
                unit.ePopup = p;
                unit.objPopup = Child(p.ToString(), root, false);
                popups.Add(unit);
            }

            GameObject note = popups[(int)TheUiManager.POP_UP.note].objPopup;
            Note n = Add<Note>(note);
            Set(n, "txtNote", Label("txtNote", note));
            Set(n, "buWatch", Button("buWatch", note, "WATCH"));
            Set(n, "buClose", Button("buClose", note, "CLOSE"));

            GameObject tutorial = popups[(int)TheUiManager.POP_UP.tutorial].objPopup;
            Set(Add<Tutorial>(tutorial), "buClose", Button("buClose", tutorial, "CLOSE"));

            GameObject victory = popups[(int)TheUiManager.POP_UP.victory].objPopup;
            Victory v = Add<Victory>(victory);
            foreach (string b in new[] { "buContinue", "buWatchAds", "buMenu" }) Set(v, b, Button(b, victory, b.Substring(2).ToUpper()));
            foreach (string t in new[] { "txtLevel", "txtScore", "txtBest", "txtCoinGift" }) Set(v, t, Label(t, victory));
            foreach (string o in new[] { "m_animatorPopup", "objRay", "objHighscoreIcon" }) Set(v, o, Child(o, victory));
            return root;
        }

        static void Camera(GameObject scene)
        {
            GameObject cam = Child("Main Camera", scene);
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
        }

        public static void Menu()
        {
            GameObject scene = Root("Menu");
            Camera(scene);
            MainCode_Menu menu = Add<MainCode_Menu>(Child("MainCode_Menu", scene));
            GameObject battle = Child("panel_battle", scene);
            Set(menu, "objTextTest", Label("objTextTest", scene, "TEST MODE").gameObject);
            Set(menu, "buPlayMode_Campain", Button("buPlayMode_Campain", battle, "CAMPAIGN"));
            Set(menu, "buPlayMode_Nightmare", Button("buPlayMode_Nightmare", battle, "NIGHTMARE"));
            foreach (string t in new[] { "txtCampaint_CurrentLevel", "txtCampaint_HighScore", "txtNightmare_CurrentLevel", "txtNightmare_HighScore" })
                Set(menu, t, Label(t, battle));
            Set(menu, "buVideoReward", Button("buVideoReward", scene, "VIDEO REWARD"));
            Set(menu, "buSetting", Button("buSetting", scene, "SETTING"));
            Button freeCoin = Button("buFreeCoin", scene);
            Set(menu, "buFreeCoin", freeCoin);
            Set(menu, "txtFreeCoin", Label("txtFreeCoin", freeCoin.gameObject));
            foreach (string stat in new[] { "Hp", "Shield", "Hat", "Damage" })
                Set(menu, "txtPlayer_" + stat, Label("txtPlayer_" + stat, Child("Player" + stat, scene)));

            GameObject character = Child("m_MainCharacter", scene);
            menu.m_MainCharacter = Add<CharacterInMenu>(character);
            Set(menu.m_MainCharacter, "m_CharacterOutfit", Outfit(character));

            PanelManager panels = (PanelManager)Get(menu, "m_PanelManager");
            panels.coActive = Color.white;
            panels.coUnactive = Color.gray;
            foreach (PanelManager.PanelTyle p in System.Enum.GetValues(typeof(PanelManager.PanelTyle)))
            {
                PanelManager.UnitPanel unit = new PanelManager.UnitPanel();
                unit.ePanelTyle = p;
                unit.buButton = Button("tab_" + p, scene, p.ToString().ToUpper());
                unit.objPanel = p == PanelManager.PanelTyle.battle ? battle : Child("panel_" + p, scene, false);
                panels.LIST_PANEL.Add(unit);
            }
            GameObject weaponPanel = panels.LIST_PANEL[(int)PanelManager.PanelTyle.weapon].objPanel;
            GameObject outfitPanel = panels.LIST_PANEL[(int)PanelManager.PanelTyle.outfit].objPanel;
            menu.m_ItemPanelManager = Add<ItemPanelManager>(Child("m_ItemPanelManager", scene));
            Set(menu.m_ItemPanelManager, "LIST_ITEM_PANEL", new List<ItemPanel> {
                ItemPanel(weaponPanel, TheEnumManager.KIND_OF_ITEM.weapon, Assets.WeaponCard),
                ItemPanel(outfitPanel, TheEnumManager.KIND_OF_ITEM.shield, Assets.ShieldCard),
                ItemPanel(outfitPanel, TheEnumManager.KIND_OF_ITEM.hat, Assets.HatCard) });
            Set(menu, "m_OutfitPanel", ItemPanel(outfitPanel, TheEnumManager.KIND_OF_ITEM.outfit, Assets.ArmorCard));

            GameObject supportPanel = panels.LIST_PANEL[(int)PanelManager.PanelTyle.support].objPanel;
            foreach (TheEnumManager.SUPPORT s in System.Enum.GetValues(typeof(TheEnumManager.SUPPORT)))
            {
                GameObject go = Child(s.ToString(), supportPanel);
                Add<Image>(go);
                ShopTrackSupport card = Add<ShopTrackSupport>(go);
                card.eSupport = s;
                Set(card, "buBuy", Button("buBuy", go, "BUY"));
                Set(card, "imaIcon", Add<Image>("imaIcon", go));
                foreach (string t in new[] { "txtName", "txtValue", "txtPrive", "txtContent" }) Set(card, t, Label(t, go));
            }

            GameObject packPanel = panels.LIST_PANEL[(int)PanelManager.PanelTyle.video_reward].objPanel;
            foreach (TheEnumManager.IAP_PACKAGE p in System.Enum.GetValues(typeof(TheEnumManager.IAP_PACKAGE)))
            {
                GameObject go = Child(p.ToString(), packPanel);
                Add<Image>(go);
                Add<Button>(go);
                ShopTrackIap card = Add<ShopTrackIap>(go);
                card.eIapPack = p;
                foreach (string t in new[] { "txtPackName", "txtContent", "txtPrice", "txtSellOff" }) Set(card, t, Label(t, go));
            }
            scene.SetActive(true);
        }

        static ItemPanel ItemPanel(GameObject panel, TheEnumManager.KIND_OF_ITEM kind, GameObject card)
        {
            GameObject go = Child("ItemPanel_" + kind, panel);
            ItemPanel item = Add<ItemPanel>(go);
            item.eKindOfItem = kind;
            Set(item, "objCardPrefab", card);
            Set(item, "tranContent", go.transform);
            return item;
        }

        static CharacterOutfit Outfit(GameObject character)
        {
            CharacterOutfit outfit = Add<CharacterOutfit>("m_CharacterOutfit", character);
            foreach (string r in new[] { "sprWeapon", "sprHat", "sprShield", "sprArmor", "sprCloak" })
                Set(outfit, r, Add<SpriteRenderer>(r, outfit.gameObject));
            return outfit;
        }

        public static void Gameplay()
        {
            GameObject scene = Root("Gameplay");
            Camera(scene);
            MainCode_Gameplay main = Add<MainCode_Gameplay>(Child("MainCode_Gameplay", scene));
            main.m_PlayerInput = Add<PlayerInput>("m_PlayerInput", scene);
            Add<TheLevel>("TheLevel", scene);

            TheObjectPoolingManager pools = Add<TheObjectPoolingManager>("TheObjectPoolingManager", scene);
            List<TheObjectPoolingManager.PoolConfig> list = (List<TheObjectPoolingManager.PoolConfig>)Get(pools, "LIST_POOL");
            list.Add(Pool(TheEnumManager.POOL.arrow_detail, Assets.ArrowDetail, 10));
            list.Add(Pool(TheEnumManager.POOL.effect_blood, Assets.Blood, 5));
            list.Add(Pool(TheEnumManager.POOL.fireball_yellow, Assets.Fireball, 2));

            TheSupportManager supports = Add<TheSupportManager>("TheSupportManager", scene);
            foreach (TheEnumManager.SUPPORT s in System.Enum.GetValues(typeof(TheEnumManager.SUPPORT)))
            {
                TheSupportManager.UnitSupport unit = new TheSupportManager.UnitSupport();
                unit.eSupport = s;
                unit.buActive = Button(s.ToString(), supports.gameObject);
                unit.txtValue = Label("txtValue", unit.buActive.gameObject);
                Set(unit, "imaBlack", Add<Image>("imaBlack", unit.buActive.gameObject));
                supports.LIST_SUPPORT.Add(unit);
            }

            Ground("Ground", scene, TheEnumManager.COLLIDER.is_ground);
            Ground("EnemyGround", scene, TheEnumManager.COLLIDER.is_enemy_ground);
            Character(scene);
            scene.SetActive(true);
        }

        static TheObjectPoolingManager.PoolConfig Pool(TheEnumManager.POOL pool, GameObject prefab, int count)
        {
            TheObjectPoolingManager.PoolConfig config = new TheObjectPoolingManager.PoolConfig();
            config.ePool = pool; config.objPrefab = prefab; config.iCount = count;
            return config;
        }

        static void Ground(string name, GameObject scene, TheEnumManager.COLLIDER kind)
        {
            GameObject go = Child(name, scene);
            Add<Collider2D>(go);
            Add<TheCollider>(go).eCollider = kind;
        }

        /// <summary>The main character: body with its attack point, head and chest (ragdoll parts), outfit, animator.</summary>
        static void Character(GameObject scene)
        {
            GameObject go = Child("Character", scene);
            Character c = Add<Character>(go);
            c.DATA = Assets.Player;
            GameObject body = Child("m_tranBody", go);
            c.m_tranBody = body.transform;
            c.m_tranAttackPoint = Child("m_tranAttackPoint", body).transform;
            c.m_tranAttackPoint.localPosition = new Vector3(0.5f, 1f, 0f);
            Set(c, "_tranHead", BodyPart("_tranHead", body, c, true).transform);
            Set(c, "_tranCenter", BodyPart("_tranCenter", body, c, false).transform);
            c.m_CharacterOutfit = Outfit(go);
            GameObject animator = Child("m_AnimationManager", go);
            c.m_AnimationManager = Add<AnimationManager>(animator);
            c.m_AnimationManager.m_Animator = Add<Animator>(animator);
            c._thisItemText = Add<ItemText>("_thisItemText", go);
            c.objEffectSuperArrow = Child("objEffectSuperArrow", go);
            c.objEffectSuperSupport = Assets.SuperSupport;
            c.objEffectShieldSupport = Assets.ShieldSupport;
            c.objEffectMoreBlood = Assets.MoreBlood;
        }

        static GameObject BodyPart(string name, GameObject body, Character c, bool head)
        {
            GameObject go = Child(name, body);
            go.transform.localPosition = new Vector3(0f, head ? 1.6f : 0.8f, 0f);
            Rigidbody2D rigi = Add<Rigidbody2D>(go);
            rigi.bodyType = RigidbodyType2D.Kinematic;
            Add<Collider2D>(go).isTrigger = true;
            Add<HingeJoint2D>(go).enabled = false;
            Add<TheCollider>(go).eCollider = TheEnumManager.COLLIDER.is_body;
            BodyComponent part = Add<BodyComponent>(go);
            part.m_CharacterOwer = c;
            part.IsHead = head;
            c.LIST_RIGI_BODY.Add(rigi);
            c.LIST_HINGE_JOINT.Add(go.GetComponent<HingeJoint2D>());
            return go;
        }
    }
}
