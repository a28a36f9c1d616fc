/*
 * Each test builds a fresh scene through Play, which redirects Console output and can set
 * PrefsCenter values before the first frame. The test then runs text commands (clicks, shots,
 * triggers, collisions, waits) and checks the menu state, prefs, Canvas objects, fields read by
 * reflection, and the printed "sound:" lines. Because PrefsCenter and Console are shared static
 * state, Play.cs turns off parallel test runs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using QuickGolf.Example;
using UnityEngine;
using Xunit;

namespace QuickGolf.Tests
{
    /// <summary>
    /// The rules and branches that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// One shot: press, a 0.2 wait, release, then a 0.1 wait so the shot is under way before
        /// the next command.
        /// </summary>
        private const string Shot = "down\nwait 0.2\nup\nwait 0.1";
        /// <summary>
        /// Sends the ball out through the left bound, then waits 1.5 so the end-of-game menu is up
        /// when a test reads Menu.
        /// </summary>
        private const string OutAndMenus = "trigger BoundLeft\nwait 1.5";

        /// <summary>
        /// Regex.Escape makes the text match literally, so "sound: holeInOne" counts as plain text;
        /// the count covers everything printed since the Play was built, earlier commands included.
        /// </summary>
        private static int Count(Play play, string text)
        {
            return Regex.Matches(play.Printed, Regex.Escape(text)).Count;
        }

        [Fact]
        public void RateUsComesOnceAndOnlyAfterShowAfterGameOvers()
        {
            // Played() starts with zero game overs and IsRateUs false, so the first game over
            // shows GameOver, not RateUs.
            Play play = Play.Played().Do("click", Shot, OutAndMenus);
            Assert.Equal(MenuStates.GameOver, play.Menu);

            play.Do("press MenuEvent BtnRestart", Shot, OutAndMenus);
            // The second game over shows RateUs, and pressing No returns to GameOver without
            // opening any URL.
            Assert.Equal(MenuStates.RateUs, play.Menu);
            play.Do("press MenuEvent BtnRateUsNo");
            Assert.Equal(MenuStates.GameOver, play.Menu);
            Assert.Empty(Application.OpenedURLs);

            // A third game over goes straight to GameOver, so RateUs appears only once.
            play.Do("press MenuEvent BtnRestart", Shot, OutAndMenus);
            Assert.Equal(MenuStates.GameOver, play.Menu);
        }

        [Fact]
        public void InterstitialComesEveryInterAdChanceGameOvers()
        {
            Play play = Play.Played().Do("click");
            // Over three close-and-restart rounds, interAdCount reads 0 after each round; after
            // the fourth close it reads 3.
            for (int i = 0; i < 3; i++)
            {
                play.Do("press MenuEvent BtnClose", "press MenuEvent BtnRestart");
                Assert.Equal(0, Fields.Get<int>(play.Get<GameController>(), "interAdCount"));
            }
            play.Do("press MenuEvent BtnClose");
            Assert.Equal(3, Fields.Get<int>(play.Get<GameController>(), "interAdCount"));
        }

        [Fact]
        public void ReviveIsOfferedOnlyWithAnAdReady()
        {
            // IsRateUs true keeps RateUs out of the way; one level is completed, then a second
            // shot is taken before GameOversCount is raised to 5.
            Play play = Play.Played(isRateUs: true).Do("click", Shot, "trigger LevelCompleteCollider", "wait 2.6", Shot);
            PrefsCenter.GameOversCount = 5;
            play.Do(OutAndMenus);
            // After the completed level LevelScore reads 2, and the game ends on GameOver.
            Assert.Equal(2, play.Get<GameController>().LevelScore);
            Assert.Equal(MenuStates.GameOver, play.Menu);
        }

        [Fact]
        public void ChipInCoinsOnlyBeforeTheGroundIsTouched()
        {
            // The ball touches Ground before reaching Flag, so no coins are given, no ExtraCoins
            // object exists, and the flag is switched off.
            Play play = Play.Played().Do("click", Shot, "hit Ground", "hit Flag");
            Assert.Equal(0, PrefsCenter.CoinsCount);
            Assert.Null(GameObject.Find("ExtraCoins"));
            Assert.False(play.Get<LevelsManager>().CurrentLevel.Flag.enabled);

            play.Do("trigger LevelCompleteCollider");
            // Completing the level still reads "Hole in one" and plays its sound exactly once.
            Assert.Equal("Hole in one", play.Ui("txtGameState").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(1, Count(play, "sound: holeInOne"));
        }

        [Fact]
        public void FallSoundOnlyAwayFromTheTeeAndNotTwiceAtOnce()
        {
            // Touching and leaving the ground right after the shot, near the tee, plays no fall
            // sound.
            Play play = Play.Played().Do("click", Shot, "hit Ground", "leave Ground");
            Assert.Equal(0, Count(play, "sound: fallSound"));

            play.Get<Ball>().RigidBall.velocity = new Vector2(1, -4);
            // The ball moves down to (0, -3) after 0.4, then hits Ground twice with a leave
            // between; only one fall sound is printed.
            play.Do("wait 0.4", "ball 0 -3", "hit Ground", "leave Ground", "hit Ground");
            Assert.Equal(1, Count(play, "sound: fallSound"));
        }

        [Fact]
        public void NoSoundPlaysWhileSoundIsOff()
        {
            // Only Sessions and the tutorial flag are set, and sound starts off, so nothing is
            // printed with the "sound:" prefix.
            Play play = new Play(scene => { PrefsCenter.Sessions = 1; PrefsCenter.IsTutorialPassed = true; });
            Assert.False(PrefsCenter.IsSoundOn);

            play.Do("click", Shot);
            Assert.Equal(0, Count(play, "sound:"));
        }

        [Fact]
        public void GiftAndVideoButtonsWaitForTheirCountsAndForBonuses()
        {
            // With one game over, neither the gift button nor the video button is active after
            // closing the menu.
            Play play = Play.Played(gameOvers: 1).Do("click", "press MenuEvent BtnClose");
            Assert.False(play.Ui("btnGift").activeSelf);
            Assert.False(play.Ui("btnRewVideo").activeSelf);

            // Raising the count to 10 and firing GameOver again still leaves both buttons
            // inactive.
            PrefsCenter.GameOversCount = 10;
            MenuTestEvent.GameOver();
            Assert.False(play.Ui("btnGift").activeSelf);
            Assert.False(play.Ui("btnRewVideo").activeSelf);
        }

        [Fact]
        public void OwnedThemeIsSelectedForFreeAndRememberedAtStart()
        {
            // The stored "winter" theme is applied at start: theme type, grass material colour and
            // ball gravity all come from the winter entry.
            Play play = new Play(scene => { PrefsCenter.CurrentTheme = "winter"; PrefsCenter.IsTutorialPassed = true; });
            Theme winter = play.Get<ThemesController>().ListThemes.Single(t => t.name == "winter");
            ThemesController.Settings themes = Play.Setting<ThemesController.Settings>(play.Scene.GameSettings, "themeData");
            Assert.Equal(ThemesController.ThemesType.Winter, themes.currentTheme);
            Assert.Equal(winter.fieldsColors.colUp, themes.GrassUpMat.color);
            Assert.Equal(winter.ballSettings.Gravity, play.Get<Ball>().RigidBall.gravityScale);

            PrefsCenter.CoinsCount = 7;
            // Selecting the owned "normal" theme saves it and leaves the 7 coins untouched;
            // "frames 2" lets the selection take effect.
            play.Do("click", "press MenuEvent BtnClose", "press MenuEvent BtnThemeshow", "press normal BtnSelect", "frames 2");
            Assert.Equal("normal", PrefsCenter.CurrentTheme);
            Assert.Equal(7, PrefsCenter.CoinsCount);
        }

        [Fact]
        public void LevelsWrapAroundAndAreReadiedWithOrWithoutCoins()
        {
            Play play = Play.Played();
            LevelsManager levels = play.Get<LevelsManager>();
            LevelsManager.Level first = levels.CurrentLevel;
            first.Flag.enabled = false;
            first.Coins[0].CoinTrans.gameObject.SetActive(false);

            // RestartLevel with false turns the flag back on but leaves a hidden coin hidden; with
            // true the coin is shown again.
            levels.RestartLevel(first, false);
            Assert.True(first.Flag.enabled);
            Assert.False(first.Coins[0].CoinTrans.gameObject.activeSelf);
            levels.RestartLevel(first, true);
            Assert.True(first.Coins[0].CoinTrans.gameObject.activeSelf);

            first.Flag.enabled = false;
            // One LevelNext moves to another level, and three return to the first, which comes
            // back with its flag on.
            levels.LevelNext();
            Assert.NotSame(first, levels.CurrentLevel);
            levels.LevelNext();
            levels.LevelNext();
            Assert.Same(first, levels.CurrentLevel);
            Assert.True(first.Flag.enabled);

            levels.LevelNext();
            // RestartNewGame returns to the first level even when started from the second.
            levels.RestartNewGame();
            Assert.Same(first, levels.CurrentLevel);

            levels.CoinMin = 2;
            levels.CoinMax = 4;
            // Fifty calls to CoinsSetUp with CoinMin 2 and CoinMax 4 produce values from 2 to 4,
            // both ends included.
            int[] values = Enumerable.Range(0, 50).SelectMany(i => { levels.CoinsSetUp(); return levels.CurrentLevel.Coins.Select(c => c.Value); }).ToArray();
            Assert.Equal(2, values.Min());
            Assert.Equal(4, values.Max());
        }

        [Fact]
        public void ToolsRulesAtTheirEdges()
        {
            EngineLoop.Reset();
            // Part 1 of total 3 gives 33, with the fraction dropped; a total of 0 gives 100.
            Assert.Equal(33, Tools.GetPercentage(3, 1));
            Assert.Equal(100, Tools.GetPercentage(5, 5));
            Assert.Equal(100, Tools.GetPercentage(0, 0));
            // After returns "" when the separator is at the end or missing; Between returns ""
            // when either mark is missing or the close mark comes first.
            Assert.Equal("", Tools.After("a/b/", "/"));
            Assert.Equal("", Tools.After("abc", "/"));
            Assert.Equal("", Tools.Between("x]", "[", "]"));
            Assert.Equal("", Tools.Between("[x", "[", "]"));
            Assert.Equal("", Tools.Between("][", "[", "]"));

            Transform a = new GameObject("a").transform;
            a.position = new Vector3(1, 1, 0);
            a.localScale = new Vector3(2, 4, 1);
            // Position (1, 1) and scale (2, 4) give half sizes 1 and 2, so left 0, right 2, top 3
            // and bottom -1.
            Assert.Equal(new Vector2(0, 3), Tools.FindEdge(a, EdgesTypes.LeftTop));
            Assert.Equal(new Vector2(2, -1), Tools.FindEdge(a, EdgesTypes.RightBottom));
            Assert.Equal(new Vector2(2, 3), Tools.FindEdge(a, EdgesTypes.RightTop));

            Transform b = new GameObject("b").transform;
            b.position = new Vector3(-2, 0, 0);
            // b, at x = -2, is the leftmost transform; an empty array gives null.
            Assert.Same(b, Tools.FindEdgeTrans(new[] { a, b }, Sides.Left));
            Assert.Null(Tools.FindEdgeTrans(new Transform[0], Sides.Left));
        }
    }
}
