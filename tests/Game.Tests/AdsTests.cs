/*
 * Drives the ad, purchase and sound code through the UIData and TheSoundManager singletons,
 * clicking menu items with Run and checking the calls recorded in Host.Log, the player data, and
 * what is still there after Restart. Each test gets its own prefs file from GameTest, so a new
 * player starts with 0 coins and no supports. The video reward path runs from a click to the note
 * popup, then to the watch button, and ends in viewsuccess, which hands out coins or supports
 * depending on viewstate.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SOUND = TheSoundManager.SOUND;

namespace Game.Tests
{
    public class AdsTests : GameTest
    {
        static UIData Ads { get { return UIData._Instance; } }
        static TheSoundManager Sound { get { return TheSoundManager.Instance; } }
        static Text Txt(string path) { return GameObject.Find(path).GetComponent<Text>(); }
        /// <summary>
        /// Counts exact matches rather than testing presence, so a call that was logged twice fails
        /// the tests that expect exactly one.
        /// </summary>
        static int Count(string line) { return Host.Log.Count(l => l == line); }

        [Theory]
        [InlineData("buFreeCoin")]
        [InlineData("tab_video_reward pack_FreeCoin")]
        public void FreeCoinVideoGrantsThePackAndCloseGivesNothing(string clicks)
        {
            // Splitting on spaces lets the same test open the note either from the menu button
            // alone or from the tab followed by the pack card. Wrapping the clicks in an Action
            // lets the path run again after the first close.
            Action open = () => { foreach (string b in clicks.Split(' ')) Run("click " + b); };
            open();
            // Closing without watching must grant nothing: the note is gone and the coin count
            // stays at 0.
            Run("click note/buClose");
            Assert.Null(GameObject.Find("note"));
            Assert.Equal(0, Player.iCoin);

            open();
            Assert.Equal("Watch a video to get free coins!", Txt("note/txtNote").text);
            Assert.NotNull(GameObject.Find("note/buWatch"));
            // Blanking the text first means the "100" asserted below can only come from a redraw
            // that the reward triggered.
            Txt("PlayerHp/txtPlayer_Hp").text = "";
            Run("click note/buWatch");
            Assert.Equal(1, Count("android: showVideoInGame()"));
            Assert.Equal(100, Player.iCoin);
            Assert.Equal("100", Txt("PlayerHp/txtPlayer_Hp").text);
            Assert.Null(GameObject.Find("note"));
            // Restart reloads from the prefs file, so 100 coins here proves the grant was saved
            // and not only held in memory.
            Restart();
            Assert.Equal(100, Player.iCoin);
        }

        /// <summary>
        /// Columns are viewstate, then the expected count of super arrow, freeze, more HP and
        /// shield. State 2 gives the first two, 3 adds more HP, and 4 and 5 give all four. States 0
        /// and 8 give nothing.
        /// </summary>
        [Theory]
        [InlineData(2, 1, 1, 0, 0)]
        [InlineData(3, 1, 1, 1, 0)]
        [InlineData(4, 1, 1, 1, 1)]
        [InlineData(5, 1, 1, 1, 1)]
        [InlineData(0, 0, 0, 0, 0)]
        [InlineData(8, 0, 0, 0, 0)]
        public void ViewsuccessGrantsTheSupportsOfItsViewstate(int state, int arrow, int freeze, int hp, int shield)
        {
            Ads.viewstate = state;
            Ads.viewsuccess();
            // The counts are read after a restart, so each grant must already be saved.
            Restart();
            Assert.Equal(new[] { arrow, freeze, hp, shield }, new[] { TheEnumManager.SUPPORT.supper_arrow, TheEnumManager.SUPPORT.freeze,
                TheEnumManager.SUPPORT.more_hp, TheEnumManager.SUPPORT.shield }.Select(s => Player.GetSupport(s).iValue));
            Assert.Equal(0, Player.iCoin);
        }

        [Fact]
        public void ViewsuccessSevenPostsX2CoinAndSixReplaysTheLevel()
        {
            // A running campaign level is needed so that viewstate 6 has a level to replay.
            Play(TheEnumManager.GAME_MODE.campain);
            MainCode_Gameplay level = MainCode_Gameplay.Instance;
            int x2 = 0;
            // The handler is attached only around the single viewsuccess call and removed right
            // after, so it counts only the post made by state 7.
            TheEventManager.GameEvent count = () => x2++;
            TheEventManager.OnX2Coin += count;
            Ads.viewstate = 7;
            Ads.viewsuccess();
            TheEventManager.OnX2Coin -= count;
            Assert.Equal(1, x2);

            Ads.viewstate = 6;
            Ads.viewsuccess();
            // Gives the reload a moment to happen. The first "scene: Gameplay" line came from
            // Play, so a second line and a new MainCode_Gameplay instance show that the level was
            // loaded again.
            Host.Run(0.1f);
            Assert.Equal(2, Count("scene: Gameplay"));
            Assert.NotSame(level, MainCode_Gameplay.Instance);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ActivityCallsReachTheStandInWithTheirArguments()
        {
            Ads.ShowAd(); Ads.ShowAdXX(); Ads.ShowAdZS(); Ads.ShowAdBN(); Ads.hideAdBN(); Ads.QuitGame(); Ads.UnityStar();
            Ads.buyshow("com.archery.pack_2");
            Host.Run(0.1f);
            // Each expected log line must appear exactly once. buyshow logs both the startbuy call
            // and a not-completed line, and the coin check below shows that an unfinished purchase
            // grants nothing.
            foreach (string call in new[] { "showAdInGame()", "showVideoInGame()", "exitGame(2)", "showBannerInGame()", "hideBannerInGame()",
                "QuitGame()", "JavaStar()", "startbuy(com.archery.pack_2)", "purchase of com.archery.pack_2 not completed" })
                Assert.Equal(1, Count("android: " + call));
            Assert.Equal(0, Player.iCoin);

            Ads.SwitchPay("3");
            // SwitchPay parses its argument as an integer, so "on" throws and Switch keeps the 3
            // set just before.
            Assert.Throws<FormatException>(() => Ads.SwitchPay("on"));
            Assert.Equal(3, Ads.Switch);
            // The first call on a fresh prefs file reports a new day and the second returns false,
            // so the first call records the current day.
            Assert.True(UIData.isNewDay());
            Assert.False(UIData.isNewDay());
        }

        [Fact]
        public void ProbabilityIsTrueWhenARollOfOneToAHundredIsAtMostIt()
        {
            // Seeding makes the 1000 draws repeatable, so the 420–580 window cannot fail by chance
            // from run to run.
            UnityEngine.Random.InitState(7);
            int half = 0;
            for (int i = 0; i < 1000; i++)
            {
                // 100 is always true and 0 is always false, which fits a roll from 1 to 100
                // compared with the argument.
                Assert.True(Ads.Probability(100));
                Assert.False(Ads.Probability(0));
                if (Ads.Probability(50)) half++;
            }
            // 50 percent of 1000 is about 500 hits; the window allows 80 either way.
            Assert.InRange(half, 420, 580);
        }

        [Fact]
        public void StoreStartsWithEveryPackSoPackCardsReadTheirPrice()
        {
            // Clearing the controller makes the restart build it again from the pack list.
            InAppPurchaseManager.m_StoreController = null;
            Restart();
            foreach (IAPdata pack in TheDataManager.Instance.m_IapMananger.LIST_IAP)
                Assert.NotNull(InAppPurchaseManager.m_StoreController.products.WithID(pack.strIdKeyStore));
            // Opening the pack tab reads every card's price from the controller; an unregistered
            // pack would show up as an error here.
            Run("click tab_video_reward");
            Host.Run(0.5f);
            Assert.Empty(Host.Errors);
        }

        [Theory]
        [InlineData("not_enough_coin", false)]
        [InlineData("not_enough_level_to_unlock", false)]
        [InlineData("free_gem", true)]
        [InlineData("gift_1", true)]
        [InlineData("gift_2", true)]
        [InlineData("gift_3", true)]
        [InlineData("gift_4", true)]
        [InlineData("continue_game", true)]
        [InlineData("x2_giftcoin", true)]
        public void NoteShowsAMessageAndTheWatchButtonOnlyForVideoKeys(string key, bool video)
        {
            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
            // Setting a key of the opposite kind first guarantees that both the text and the watch
            // button must change for the assertions to pass.
            Note.SetNote(video ? "not_enough_coin" : "free_gem");
            string before = Txt("note/txtNote").text;
            Note.SetNote(key);
            string message = Txt("note/txtNote").text;
            Assert.NotEqual("", message);
            Assert.NotEqual(key, message);
            Assert.NotEqual(before, message);
            Assert.Equal(video, GameObject.Find("note/buWatch") != null);
        }

        [Fact]
        public void PlaySoundByEnumAndAfterARealTimeDelay()
        {
            // Requires LIST_SOUND to hold exactly one entry per SOUND value, in declaration order.
            Assert.Equal(Enum.GetValues(typeof(SOUND)).Cast<SOUND>(), Sound.LIST_SOUND.Select(s => s.eSound));
            Sound.PlaySound(SOUND.sfx_drop_shield);
            Assert.Equal("sound: sfx_drop_shield", Host.Log.Last());

            // With the time scale at zero, only a real-time delay can fire: nothing has played at
            // 0.4 s, and the sound has played once by 0.6 s.
            Time.timeScale = 0f;
            Sound.PlaySound(SOUND.ui_victory, 0.5f);
            Host.Run(0.4f);
            Assert.Equal(0, Count("sound: ui_victory"));
            Host.Run(0.2f);
            Assert.Equal(1, Count("sound: ui_victory"));

            // Each of the 200 hits logs one sound, and together they must cover sfx_body_blood_1
            // through sfx_body_blood_8.
            for (int i = 0; i < 200; i++) Sound.PlayHumanHitWeapon();
            var blood = Host.Log.Where(l => l.StartsWith("sound: sfx_body_blood_")).ToList();
            Assert.Equal(200, blood.Count);
            Assert.Equal(Enumerable.Range(1, 8).Select(n => "sound: sfx_body_blood_" + n), blood.Distinct().OrderBy(l => l));
        }

        [Fact]
        public void MuteIsSavedPostedAndReadBackAtStart()
        {
            Assert.False(Sound.Mute);
            int posted = 0;
            TheEventManager.GameEvent count = () => posted++;
            TheEventManager.OnSoundOnOff += count;
            // Setting Mute posts OnSoundOnOff once and saves "off" under the "Sound" key. While
            // muted, PlaySound logs nothing.
            Sound.Mute = true;
            TheEventManager.OnSoundOnOff -= count;
            Assert.Equal(1, posted);
            Assert.Equal("off", PlayerPrefs.GetString("Sound"));
            Sound.PlaySound(SOUND.sfx_coin);
            Assert.Equal(0, Count("sound: sfx_coin"));

            Restart();
            Assert.True(Sound.Mute);
            Sound.Mute = false;
            Restart();
            Assert.False(Sound.Mute);
            Assert.Equal("on", PlayerPrefs.GetString("Sound"));
        }

        [Fact]
        public void CheckPlayingSoundComparesTheSourceClipByName()
        {
            Sound.PlaySound(SOUND.sfx_coin);
            // PlaySound does not leave its clip on this AudioSource, so the check is false until
            // the clip is assigned by hand. From then on, only the matching SOUND name returns
            // true.
            Assert.False(Sound.CheckPlayingSound(SOUND.sfx_coin));
            Sound.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/sfx_coin");
            Assert.True(Sound.CheckPlayingSound(SOUND.sfx_coin));
            Assert.False(Sound.CheckPlayingSound(SOUND.sfx_axe));
        }
    }
}
