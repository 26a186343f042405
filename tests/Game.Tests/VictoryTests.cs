/*
 * Tests the victory screen shown after a campaign win. Each case calls Win, then advances the host
 * by seconds or frames and checks player fields, saved prefs, the screen's text and the scene and
 * ad lines in the host log. The displayed highscore and coin gift count up over frames, so checks
 * of final text come after Host.Run or a frame loop. The player values themselves are already set
 * right after Win.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class VictoryTests : GameTest
    {
        static string Txt(string name) { return GameObject.Find("victory/" + name).GetComponent<Text>().text; }

        /// <summary>
        /// Play starts campaign mode before the level and score are set, and the win event is
        /// posted last, so the screen sees both values.
        /// </summary>
        static void Win(int level, int score)
        {
            Play(TheEnumManager.GAME_MODE.campain);
            Player.CURRENT_LEVEL = level;
            TheLevel.Instance.iPlayerScore = score;
            TheEventManager.PostGameEvent_OnGameWin();
        }

        [Fact]
        public void ShowRaisesTheLevelCreditsCoinsAndCountsUpANewHighscore()
        {
            // A prior best of 40 is first shown unchanged, then counted up to 250, while the
            // stored highscore is 250 at once.
            Player.iCampaint_HighScore = 40;
            Win(1, 250);
            Assert.Equal(2, Player.iCampaint_CurrentLevel);
            Assert.Equal(1, Player.iNightmare_CurrentLevel);
            Assert.Equal(250, Player.iCampaint_HighScore);
            Assert.Equal(GameMath.CalcGiftcoin(250), Player.iCoin);
            DataPlayer saved = JsonUtility.FromJson<DataPlayer>(PlayerPrefs.GetString("DataPlayer"));
            Assert.Equal(new[] { 2, 250, Player.iCoin }, new[] { saved.iCampaint_CurrentLevel, saved.iCampaint_HighScore, saved.iCoin });
            // The label shows the level that was won (1), while campaign progress has already
            // moved on to 2.
            Assert.Equal(new[] { "LEVEL 1", "最高: 40", "分数: 250" }, new[] { Txt("txtLevel"), Txt("txtBest"), Txt("txtScore") });

            Host.Run(0.2f);
            // The log is cleared so only the clicks below count; clicks made 0.2 seconds in,
            // mid-count, load no scene.
            Host.Log.Clear();
            Run("click victory/buContinue");
            Run("click victory/buMenu");
            Assert.DoesNotContain(Host.Log, l => l.StartsWith("scene: "));
            Assert.Null(GameObject.Find("victory/objHighscoreIcon"));

            var best = new HashSet<string>();
            var coins = new HashSet<string>();
            // Each of the 360 frames records the shown text, so intermediate values such as "最高:
            // 21" and "+10" can be found later.
            for (int i = 0; i < 360; i++) { Host.Frame(); best.Add(Txt("txtBest")); coins.Add(Txt("txtCoinGift")); }
            Assert.Contains("最高: 21", best);
            Assert.Equal("最高: 250", Txt("txtBest"));
            Assert.Contains("+10", coins);
            Assert.Equal("+" + Player.iCoin, Txt("txtCoinGift"));
            Assert.NotNull(GameObject.Find("victory/objHighscoreIcon"));
            Assert.Equal(GameMath.CalcGiftcoin(250), Player.iCoin);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TiedZeroScoreIsNoHighscoreAndStillEndsTheCount()
        {
            // A score of 0 ties the starting highscore of 0, so no icon appears, yet the count
            // still finishes at "+1" with one coin credited.
            Win(1, 0);
            Host.Run(5f);
            Assert.Equal(0, Player.iCampaint_HighScore);
            Assert.Null(GameObject.Find("victory/objHighscoreIcon"));
            Assert.Equal("+1", Txt("txtCoinGift"));
            Assert.Equal(1, Player.iCoin);
            Assert.NotNull(GameObject.Find("victory/buWatchAds"));
            Assert.Empty(Host.Errors);
        }

        [Theory]
        [InlineData("buContinue", 2, "Gameplay", false)]
        [InlineData("buContinue", 3, "Gameplay", true)]
        [InlineData("buMenu", 2, "Menu", false)]
        [InlineData("buMenu", 3, "Menu", true)]
        public void ButtonsLoadTheirSceneAndAskAnAdAfterLevelThree(string button, int level, string scene, bool ad)
        {
            // Rows differ only by level: level 3 adds an in-game ad request and level 2 does not,
            // while each button always loads its own scene.
            Win(level, 100);
            Host.Run(5f);
            Host.Log.Clear();
            Run("click victory/" + button);
            Host.Run(0.5f);
            Assert.Contains("scene: " + scene, Host.Log);
            Assert.Equal(ad, Host.Log.Contains("android: showAdInGame()"));
            Assert.Null(GameObject.Find("victory"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void WatchAdsDoublesTheCoinGift()
        {
            Win(1, 100);
            Host.Run(5f);
            Run("click victory/buWatchAds");
            Assert.Equal("Watch a video to double your coins!", GameObject.Find("note/txtNote").GetComponent<Text>().text);
            Assert.Null(GameObject.Find("victory/buWatchAds"));
            // Watching the video doubles a gift of 10 to 20, both in coins and on the label.
            Run("click note/buWatch");
            Assert.Contains("android: showVideoInGame()", Host.Log);
            Assert.Equal(20, Player.iCoin);
            Assert.Equal("+20", Txt("txtCoinGift"));
        }

        [Theory]
        [InlineData(9, true)]
        [InlineData(10, false)]
        public void RatePopupOpensOnEveryTenthLevel(int level, bool rate)
        {
            // Per these rows, winning level 10 shows no rate popup and winning level 9 does.
            Win(level, 100);
            Host.Run(5f);
            Assert.Equal(rate, GameObject.Find("rate") != null);
        }
    }
}
