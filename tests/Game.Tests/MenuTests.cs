/*
 * Checks the menu scene: level and stat texts, tab panels, and buying, equipping and removing
 * items through the card buttons. It also checks support and pack cards, and the play buttons that
 * load the Gameplay scene. Saved reads the player back from the "DataPlayer" prefs string, so
 * assertions against it prove that a change was written, not just held in memory. MenuDebugTests
 * starts in Debug mode to check the debug text and the selling of a locked item.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using E = TheEnumManager;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        static Text T(string path) { return GameObject.Find(path).GetComponent<Text>(); }
        static bool On(string card, string child) { return GameObject.Find(card).transform.Find(child).gameObject.activeSelf; }
        static GameObject Popup(string name) { return TheUiManager.Instance.transform.Find(name).gameObject; }
        static Sprite Worn(string renderer) { return GameObject.Find("m_MainCharacter/m_CharacterOutfit/" + renderer).GetComponent<SpriteRenderer>().sprite; }
        /// <summary>
        /// Parses the JSON stored in prefs, which is separate from the live Player object.
        /// </summary>
        static DataPlayer Saved { get { return JsonUtility.FromJson<DataPlayer>(PlayerPrefs.GetString("DataPlayer")); } }
        static string InUse(DataPlayer p) { return p.WEAPON_IN_USE + " " + p.SHIELD_IN_USE + " " + p.HAT_N_USE + " " + p.CURRENT_ARMOR; }
        /// <summary>
        /// Any card not starting with "weapon" is looked for on the outfit tab.
        /// </summary>
        static string TabOf(string card) { return card.StartsWith("weapon") ? "weapon" : "outfit"; }

        /// <summary>
        /// Posting OnUpdateInfo after the click redraws the cards after a test has changed coins or
        /// level directly.
        /// </summary>
        static void Tab(string tab)
        {
            Run("click tab_" + tab);
            TheEventManager.PostGameEvent_OnUpdateInfo();
        }

        static void Stats(string hp, string shield, string hat, string damage)
        {
            Assert.Equal(new[] { hp, shield, hat, damage },
                new[] { T("txtPlayer_Hp").text, T("txtPlayer_Shield").text, T("txtPlayer_Hat").text, T("txtPlayer_Damage").text });
        }

        [Fact]
        public void NewPlayer_MenuTextsWithoutError_PurchaseKeptAfterRestart()
        {
            // A fresh player shows level 0, best 0 and base stats of 100 HP, 0 shield, 0 hat and
            // 10 damage.
            Assert.Equal("LEVEL 0", T("txtCampaint_CurrentLevel").text);
            Assert.Equal("BEST 0", T("txtCampaint_HighScore").text);
            Assert.Equal("LEVEL 0", T("txtNightmare_CurrentLevel").text);
            Assert.Equal("BEST 0", T("txtNightmare_HighScore").text);
            Stats("100", "0", "0", "10");
            Assert.Equal("+100", T("buFreeCoin/txtFreeCoin").text);

            // The 100 coins from the video exactly pay for one freeze. After a restart, the
            // purchase is still there and the coins are still spent.
            Run("click buFreeCoin");
            Run("click note/buWatch");
            Run("click tab_support");
            Run("click freeze/buBuy");
            Assert.Empty(Host.Errors);

            Restart();
            Run("click tab_support");
            Assert.Equal("1+1", T("freeze/txtValue").text);
            Assert.Equal(0, Player.iCoin);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void Start_ShowsSavedLevelsAndStats_OpensBattle_StartsMusic()
        {
            DataPlayer p = Player;
            p.iCampaint_CurrentLevel = 5; p.iCampaint_HighScore = 40;
            p.iNightmare_CurrentLevel = 3; p.iNightmare_HighScore = 7;
            p.WEAPON_IN_USE = E.WEAPON.weapon_2;
            p.SHIELD_IN_USE = E.SHIELD.shield_3;
            p.HAT_N_USE = E.HAT.hat_3;
            p.CURRENT_ARMOR = E.ARMOR.armor_2;
            TheDataManager.Instance.SaveDataPlayer();
            Restart();

            // The menu shows one less than the saved level: 5 becomes "LEVEL 4" and 3 becomes
            // "LEVEL 2".
            Assert.Equal("LEVEL 4", T("txtCampaint_CurrentLevel").text);
            Assert.Equal("BEST 40", T("txtCampaint_HighScore").text);
            Assert.Equal("LEVEL 2", T("txtNightmare_CurrentLevel").text);
            Assert.Equal("BEST 7", T("txtNightmare_HighScore").text);
            // hp 100 + 15% hat + (40 armor + 15% shield); damage 15 + 10% truncated
            Stats("161", "30", "3", "16");
            // The battle panel is the one open at start. In Release mode the test text is absent,
            // and the music starts looping.
            Assert.NotNull(GameObject.Find("panel_battle"));
            Assert.Null(GameObject.Find("panel_weapon"));
            Assert.Equal("+100", T("buFreeCoin/txtFreeCoin").text);
            Assert.Null(GameObject.Find("objTextTest"));
            Assert.Contains("music: music (loop)", Host.Log);
        }

        [Fact]
        public void Tabs_SwitchPanelsTintsCharacterAndStats()
        {
            PanelManager panels = (PanelManager)Build.Get(MainCode_Menu.Instance, "m_PanelManager");
            // Each step pairs a tab with whether the character and stat panel are shown. Support
            // hides them, while weapon, outfit and battle show them. video_reward expects whatever
            // the step before left, false after support and true after weapon.
            var steps = new[] {
                (PanelManager.PanelTyle.support, false), (PanelManager.PanelTyle.video_reward, false),
                (PanelManager.PanelTyle.weapon, true), (PanelManager.PanelTyle.video_reward, true),
                (PanelManager.PanelTyle.support, false), (PanelManager.PanelTyle.outfit, true),
                (PanelManager.PanelTyle.battle, true) };
            foreach (var (tab, shown) in steps)
            {
                Run("click tab_" + tab);
                foreach (PanelManager.UnitPanel u in panels.LIST_PANEL)
                {
                    // Only the chosen tab's panel is active; its button is white and all the
                    // others are gray.
                    Assert.Equal(u.ePanelTyle == tab, u.objPanel.activeSelf);
                    Assert.Equal(u.ePanelTyle == tab ? Color.white : Color.gray, u.buButton.image.color);
                }
                Assert.Equal(shown, MainCode_Menu.Instance.m_MainCharacter.gameObject.activeSelf);
                foreach (string s in new[] { "Hp", "Shield", "Hat", "Damage" })
                    Assert.Equal(shown, ((Text)Build.Get(MainCode_Menu.Instance, "txtPlayer_" + s)).transform.parent.gameObject.activeSelf);
            }
        }

        [Theory]
        [InlineData("buPlayMode_Campain", E.GAME_MODE.campain)]
        [InlineData("buPlayMode_Nightmare", E.GAME_MODE.nightmare)]
        public void Play_SetsModeAsksAdLoadsGameplay(string button, E.GAME_MODE mode)
        {
            // Starting in the other mode means the assertion below only passes if the click set
            // the mode.
            Player.eGAME_MODE = mode == E.GAME_MODE.campain ? E.GAME_MODE.nightmare : E.GAME_MODE.campain;
            Run("click " + button);
            Assert.Equal(mode, Player.eGAME_MODE);
            Assert.Contains("android: showAdInGame()", Host.Log);
            Assert.Contains("scene: Gameplay", Host.Log);
            Assert.NotNull(GameObject.Find("MainCode_Gameplay"));
            Assert.Null(GameObject.Find("MainCode_Menu"));
        }

        [Fact]
        public void VideoRewardAndSettingOpenPopups_TutorialCloseHidesIt()
        {
            Run("click buVideoReward");
            Assert.True(Popup("video_reward").activeSelf);
            Run("click buSetting");
            Assert.True(Popup("setting").activeSelf);

            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.tutorial);
            Host.Frame();
            Run("click tutorial/buClose");
            Assert.False(Popup("tutorial").activeSelf);
        }

        [Fact]
        public void WeaponCard_BuyThenEquip_RedrawsCardStatsAndCharacter()
        {
            // Level 4 is above weapon_2's unlock level of 3, so the card can be sold.
            Player.iCoin = 1000;
            Player.iCampaint_CurrentLevel = 4;
            Tab("weapon");
            // On an unowned card, the first Choose opens the buying frame. Buy then takes 300
            // (1000 → 700), saves the item, closes the frame and relabels the card "EQUIP".
            Run("click weapon_2/buChoose");
            Assert.True(On("weapon_2", "objBuyingFrame"));
            Run("click weapon_2/buBuy");
            Assert.Equal(700, Saved.iCoin);
            Assert.True(Saved.IsItemActived(E.WEAPON.weapon_2));
            Assert.Equal("EQUIP", T("weapon_2/txtPrice").text);
            Assert.False(On("weapon_2", "objBuyingFrame"));

            // A second Choose equips the weapon. Its card reads "EQUIPED" and carries the ray,
            // while the default card goes back to "EQUIP". Damage rises to 15, and the menu
            // character wears the new weapon.
            Run("click weapon_2/buChoose");
            Assert.Equal(E.WEAPON.weapon_2, Saved.WEAPON_IN_USE);
            Assert.Equal("EQUIPED", T("weapon_2/txtPrice").text);
            Assert.Equal("EQUIP", T("weapon_defaul/txtPrice").text);
            Assert.True(On("weapon_2", "objRay"));
            Assert.False(On("weapon_defaul", "objRay"));
            Stats("100", "0", "0", "15");
            Assert.Equal("weapon_2", Worn("sprWeapon").name);
        }

        [Fact]
        public void OutfitCards_EquipThenRemove_ClearsOnlyItsKindToNone_KeepsOwned()
        {
            // Items are owned directly through SetItemActive, so no coins are involved.
            Player.SetItemActive(E.SHIELD.shield_1, true);
            Player.SetItemActive(E.HAT.hat_1, true);
            Player.SetItemActive(E.ARMOR.armor_1, true);
            Tab("outfit");
            foreach (string c in new[] { "shield_1", "hat_1", "armor_1" })
            {
                Run("click " + c + "/buChoose");
                Assert.Equal("EQUIPED", T(c + "/txtPrice").text);
                Assert.True(On(c, "objRay"));
            }
            Assert.Equal("weapon_defaul shield_1 hat_1 armor_1", InUse(Saved));
            // Stats with shield_1, hat_1 and armor_1 worn are 126 HP, 10 shield, 1 hat and 10
            // damage. The armor also puts its cloak on the character.
            Stats("126", "10", "1", "10");
            Assert.Equal("cloak_1", Worn("sprCloak").name);
            Assert.Equal("hat_1", Worn("sprHat").name);

            // Removing clears only that kind to none. HP drops by 1 (126 → 125) and the shield
            // stat drops to 0.
            Run("click shield_1/buRemove");
            Assert.Equal("weapon_defaul none hat_1 armor_1", InUse(Saved));
            Assert.Null(Worn("sprShield"));
            Stats("125", "0", "1", "10");
            Run("click hat_1/buRemove");
            Run("click armor_1/buRemove");
            Assert.Equal("weapon_defaul none none none", InUse(Saved));
            Assert.Null(Worn("sprArmor"));
            Stats("100", "0", "0", "10");
            // Removed items stay owned: the cards read "EQUIP" again and hide their remove
            // buttons.
            Assert.True(Saved.IsItemActived(E.SHIELD.shield_1) && Saved.IsItemActived(E.HAT.hat_1) && Saved.IsItemActived(E.ARMOR.armor_1));
            Assert.Equal("EQUIP", T("armor_1/txtPrice").text);
            Assert.False(On("armor_1", "buRemove"));
        }

        [Theory]
        [InlineData("weapon_2", 300)]
        [InlineData("shield_1", 200)]
        [InlineData("hat_1", 150)]
        [InlineData("armor_1", 200)]
        public void Card_NoteOneCoinShort_BuysWithExactlyThePrice_UnownedNotEquipped(string card, int price)
        {
            // One coin short shows the coin note and no buying frame. Exactly the price buys the
            // item, leaves 0 coins and does not change what is worn.
            Player.iCoin = price - 1;
            Player.iCampaint_CurrentLevel = 4;
            Tab(TabOf(card));
            string inUse = InUse(Player);
            Run("click " + card + "/buChoose");
            Assert.Equal("Not enough coins!", T("note/txtNote").text);
            Assert.False(On(card, "objBuyingFrame"));
            Run("click note/buClose");

            Player.iCoin = price;
            Run("click " + card + "/buChoose");
            Assert.True(On(card, "objBuyingFrame"));
            Run("click " + card + "/buBuy");
            Assert.Equal(0, Saved.iCoin);
            Assert.Equal("EQUIP", T(card + "/txtPrice").text);
            Assert.Equal(inUse, InUse(Saved));
        }

        [Theory]
        [InlineData("weapon_2", 3)]
        [InlineData("shield_2", 4)]
        [InlineData("hat_2", 4)]
        [InlineData("armor_2", 5)]
        public void LockedCard_LevelNoteBelow_StillLockedAtLevelUnlock_SoldAbove(string card, int level)
        {
            Player.iCoin = 5000;
            // Below the unlock level, Choose shows the level note. At exactly the unlock level it
            // does nothing: no frame and no note.
            Player.iCampaint_CurrentLevel = level - 1;
            Tab(TabOf(card));
            Assert.Equal("LVL " + level, T(card + "/txtRequestLevel").text);
            Run("click " + card + "/buChoose");
            Assert.Equal("Your level is too low to unlock this item!", T("note/txtNote").text);
            Run("click note/buClose");

            Player.iCampaint_CurrentLevel = level;
            TheEventManager.PostGameEvent_OnUpdateInfo();
            Run("click " + card + "/buChoose");
            Assert.False(On(card, "objBuyingFrame"));
            Assert.False(Popup("note").activeSelf);

            // One level above, the requirement text is empty and Choose opens the buying frame.
            Player.iCampaint_CurrentLevel = level + 1;
            TheEventManager.PostGameEvent_OnUpdateInfo();
            Assert.Equal("", T(card + "/txtRequestLevel").text);
            Run("click " + card + "/buChoose");
            Assert.True(On(card, "objBuyingFrame"));
        }

        [Fact]
        public void SupportCard_BuyTakesPriceAddsOneSaved_ThenNotEnoughCoinNote()
        {
            // Freeze costs exactly 100, so the second Buy has nothing left to pay with and only
            // shows the note.
            Player.iCoin = 100;
            Tab("support");
            Run("click freeze/buBuy");
            Assert.Equal(0, Saved.iCoin);
            Assert.Equal(1, Saved.GetSupport(E.SUPPORT.freeze).iValue);
            Assert.Equal("1+1", T("freeze/txtValue").text);

            Run("click freeze/buBuy");
            Assert.Equal("Not enough coins!", T("note/txtNote").text);
            Assert.Equal(1, Player.GetSupport(E.SUPPORT.freeze).iValue);
        }

        [Fact]
        public void PackCards_ShowContentSellOffAndPrice()
        {
            Run("click tab_video_reward");
            // Each row lists the card name, then its content text, sell-off text and price text.
            foreach (string[] r in new[] {
                new[] { "pack_FreeCoin", "100 coins", "", "观看视频" },
                new[] { "pack_1", "500 coins", "", "0.99 $" },
                new[] { "pack_5", "14000 coins", "+50%", "14.99 $" } })
            {
                Assert.Equal(r[1], T(r[0] + "/txtContent").text);
                Assert.Equal(r[2], T(r[0] + "/txtSellOff").text);
                Assert.Equal(r[3], T(r[0] + "/txtPrice").text);
            }
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void BoughtAndEquippedItems_KeptAfterRestart()
        {
            // Buys and equips one item of each kind, then one more_hp. The total is 5000 − 300 −
            // 200 − 150 − 200 − 150 = 4000 coins.
            Player.iCoin = 5000;
            Player.iCampaint_CurrentLevel = 4;
            Tab("weapon");
            foreach (string c in new[] { "weapon_2", "shield_1", "hat_1", "armor_1" })
            {
                if (c == "shield_1") Tab("outfit");
                Run("click " + c + "/buChoose");
                Run("click " + c + "/buBuy");
                Run("click " + c + "/buChoose");
            }
            Tab("support");
            Run("click more_hp/buBuy");
            string inUse = InUse(Player);
            int coins = Player.iCoin;

            Restart();
            Assert.Equal("weapon_2 shield_1 hat_1 armor_1", inUse);
            Assert.Equal(inUse, InUse(Player));
            Assert.Equal(5000 - 300 - 200 - 150 - 200 - 150, coins);
            Assert.Equal(coins, Player.iCoin);
            Assert.Equal(1, Player.GetSupport(E.SUPPORT.more_hp).iValue);
            // After a restart the stats combine the outfit totals with weapon_2's 15 damage.
            Stats("126", "10", "1", "15");
            Run("click tab_outfit");
            Assert.Equal("EQUIPED", T("armor_1/txtPrice").text);
            Assert.Equal("armor_1", Worn("sprArmor").name);
        }
    }

    /// <summary>
    /// Debug mode shows the test text and sells weapon_3 for 400 (5000 → 4600) even though the
    /// campaign level is 0.
    /// </summary>
    public class MenuDebugTests : GameTest
    {
        public MenuDebugTests() : base(TheDataManager.MODE.Debug) { }

        [Fact]
        public void DebugMode_ShowsTestText_SellsLockedItem()
        {
            Assert.NotNull(GameObject.Find("objTextTest"));
            Player.iCoin = 5000;
            Run("click tab_weapon");
            Run("click weapon_3/buChoose");
            Run("click weapon_3/buBuy");
            Assert.Equal(4600, TheDataManager.Instance.THE_DATA_PLAYER.iCoin);
            Assert.True(TheDataManager.Instance.THE_DATA_PLAYER.IsItemActived(TheEnumManager.WEAPON.weapon_3));
        }
    }
}
