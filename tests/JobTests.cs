/*
 * Checks the golf game end to end. Most tests build a scene through Play, whose Played factory
 * takes options such as tutorial state, wind frequency or earlier game overs, and drive it with
 * text commands like "down", "wait 0.3", "trigger BoundLeft" or "press MenuEvent BtnClose". They
 * then check the menu state, PrefsCenter counts, UI objects looked up by name, the ball's
 * rigidbody and the printed output, where AudioSource and Social write what they were asked to do.
 * Commands run in order, and PrefsCenter, Time.timeScale and Application.OpenedURLs are static, so
 * each assertion reads the result of every command before it in the same test.
 */
using System.Linq;
using QuickGolf.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace QuickGolf.Tests
{
    /// <summary>
    /// One test a job of the game, each through a new scene driven as the example's commands do.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Sent before any shot: it moves the menu from TapToStart to InGameTimer, or to Tutorial
        /// while the tutorial is not passed, and shows the ball.
        /// </summary>
        private const string Start = "click";

        /// <summary>
        /// Uses activeInHierarchy rather than activeSelf, so a label inside a hidden panel also
        /// counts as not shown and gives null instead of its last text.
        /// </summary>
        private static string Shown(Play play, string name)
        {
            GameObject obj = play.Ui(name);
            return obj.activeInHierarchy ? obj.GetComponent<Text>().text : null;
        }

        [Fact]
        public void StartLoadsTheSceneAndInitializesEveryPart()
        {
            Play play = new Play();
            ThemesController.Settings themes = Play.Setting<ThemesController.Settings>(play.Scene.GameSettings, "themeData");
            Theme normal = play.Get<ThemesController>().ListThemes[0];

            Assert.Equal(MenuStates.TapToStart, play.Menu);
            Assert.Equal("normal", PrefsCenter.CurrentTheme);
            // The shared grass material carries the upper field colour of the first theme in
            // ListThemes, so the theme is already applied to materials at start.
            Assert.Equal(normal.fieldsColors.colUp, themes.GrassUpMat.color);
            Assert.Same(play.Scene.Resolve<LevelsManager>().CurrentLevel.LevelObj, GameObject.Find("Level1").transform);
            // The view is sized to 20 world units across: it spans 2 * orthographicSize * aspect,
            // so with an aspect of 2 the size is 20 / 2 / 2 = 5. The third argument compares to
            // three decimal places.
            Assert.Equal(20f / Camera.main.aspect / 2, Camera.main.orthographicSize, 3);
            Assert.True(PrefsCenter.IsSoundOn);

            // Once the scene ends, a restart leaves its ball alone.
            Ball ball = play.Get<Ball>();
            // A null material marks the ball. Any handler of the ended scene that touched it on
            // restart would leave a material on it again.
            ball.ColliderBall.sharedMaterial = null;
            EngineLoop.Reset();
            GameEvent.OnRestartGame();
            Assert.Null(ball.ColliderBall.sharedMaterial);
        }

        [Fact]
        public void TapToStartShowsTheBallOnTheTee()
        {
            Play play = Play.Played();
            // The ball stays hidden, and five idle frames leave the menu at TapToStart; only the
            // tap changes it.
            Assert.False(play.Scene.Ball.activeSelf);
            play.Do("frames 5");
            Assert.Equal(MenuStates.TapToStart, play.Menu);

            play.Do(Start);

            Assert.True(play.Scene.Ball.activeSelf);
            Assert.Equal(MenuStates.InGameTimer, play.Menu);
            // Level 1's tee is at x = -7. HoleMovesToTheNextLevelAndPaysTheChipIn finds the same
            // offset on level 2, at LevelSpan - 7.
            Assert.Equal(-7f, play.Get<Ball>().Position.x, 3);
        }

        [Fact]
        public void TutorialShowsUntilTheFirstShotIsReleased()
        {
            Play play = Play.Played(isTutorialPassed: false).Do(Start);
            Assert.Equal(MenuStates.Tutorial, play.Menu);
            Assert.True(play.Ui("tutorRotateAndPower").activeSelf);

            // Holding for 0.3 s keeps the tutorial up. Only the release passes it, which stores
            // IsTutorialPassed and hides the hint.
            play.Do("down", "wait 0.3");
            Assert.Equal(MenuStates.Tutorial, play.Menu);
            play.Do("up");

            Assert.True(PrefsCenter.IsTutorialPassed);
            Assert.Equal(MenuStates.InGameTimer, play.Menu);
            Assert.False(play.Ui("tutorRotateAndPower").activeSelf);
        }

        [Fact]
        public void AimAndShootPunchesTheBallTowardsTheCursor()
        {
            Play play = Play.Played().Do(Start);
            PunchCursor cursor = play.Get<PunchCursor>();
            // The direction holder turns by itself while idle, so ten frames change its angle.
            float angle = cursor.PunchDirHolder.eulerAngles.z;
            play.Do("frames 10");
            Assert.NotEqual(angle, cursor.PunchDirHolder.eulerAngles.z);

            play.Do("down", "wait 0.35");
            // The aim is read while the press is held, as the unit vector from the ball to the
            // last cursor dot, before the release fires.
            Vector2 aim = (cursor.LastCursorDot.position - play.Get<Ball>().Position).normalized;
            play.Do("up");

            Vector2 velocity = play.Get<Ball>().RigidBall.velocity;
            // A coefficient above 1 shows that the 0.35 s hold raised the power. The speed is then
            // exactly twice it along the aim (for example, 1.5 gives 3).
            Assert.True(cursor.PowerCoeff > 1);
            Assert.Equal(2f * cursor.PowerCoeff, velocity.magnitude, 3);
            Assert.Equal(aim.x, velocity.normalized.x, 3);
            Assert.Equal(aim.y, velocity.normalized.y, 3);
            // AudioSource prints "sound: <clip> volume <v>", so finding this substring in the
            // printed output proves the punch clip played.
            Assert.Contains("sound: punchSound", play.Printed);
        }

        [Fact]
        public void PullAndThrowGivesThePullPlusTheWind()
        {
            Play play = new Play(scene =>
            {
                PrefsCenter.IsTutorialPassed = true;
                Fields.Set(Play.Setting<GameController.Settings>(scene.GameSettings, "gameController"), "ballCtrlType", BallCtrlTypes.Pull);
                Fields.Set(Play.Setting<WindSpeedGenerator.Settings>(scene.GameSettings, "windSpeed"), "windFreq", 1f);
            });
            // The first pull only gets level 1 going. The next line places the ball, lands it,
            // completes the level and waits out the move to level 2.
            play.Do(Start, "frames 2", "mouse 288 276", "down", "mouse 96 156", "up");
            play.Do("ball 6.8 -1", "hit Ground", "trigger LevelCompleteCollider", "wait 2.6", "frames 2");
            // x = 23 is level 2's tee, where the second press at screen (288, 276) must land on
            // the ball.
            Assert.Equal(23f, play.Get<Ball>().Position.x, 3);
            play.Do("mouse 288 276", "down", "mouse 1248 456", "up");

            // On level 2 the press is on the ball at (23, -2.75); the release point is (33, -0.875) in the world.
            float wind = play.Get<WindSpeedGenerator>().AddToVelocity;
            Vector2 velocity = play.Get<Ball>().RigidBall.velocity;
            // A zero wind would hide whether it is added, so the test first requires one.
            Assert.NotEqual(0f, wind);
            // The throw goes opposite the pull, three times its length, with the wind added to
            // both axes. The pull is (33 - 23, -0.875 + 2.75) = (10, 1.875), so the velocity is
            // (-30 + wind, -5.625 + wind).
            Assert.Equal(-10f * 3 + wind, velocity.x, 3);
            Assert.Equal(-1.875f * 3 + wind, velocity.y, 3);
        }

        [Fact]
        public void WindBlowsOnANewSpotAndStopsAtGameOver()
        {
            Play play = Play.Played(windFreq: 1f).Do(Start);
            int speed = play.Get<WindSpeedGenerator>().CurrWindSpeed;
            Transform part = GameObject.Find("WindHolder").transform.GetChild(0);
            Vector3 partPos = part.localPosition;
            play.Do("frames 5");

            Assert.NotEqual(0, speed);
            // The label drops the sign, so -3 reads "3 m/s". The arrow's z angle (0 or 180) and
            // the part's drift carry the direction.
            Assert.Equal(Mathf.Abs(speed) + " m/s", Shown(play, "txtWindSpeed"));
            Assert.Equal(speed > 0 ? 0f : 180f, play.Ui("windArrow").transform.eulerAngles.z, 3);
            Assert.Equal(speed > 0, part.localPosition.x > partPos.x);

            // Closing the game sets the wind to 0 and removes WindHolder, so Find no longer finds
            // it.
            play.Do("press MenuEvent BtnClose", "frames 1");
            Assert.Equal(0, play.Get<WindSpeedGenerator>().CurrWindSpeed);
            Assert.Null(GameObject.Find("WindHolder"));
        }

        [Fact]
        public void ClockRunsOutIntoTimeIsUpAndGameOver()
        {
            Play play = Play.Played().Do(Start, "wait 5");
            // The indicator is half full after 5 s. Precision 1 compares to one decimal place.
            Assert.Equal(0.5f, play.Ui("indicator").GetComponent<Image>().fillAmount, 1);

            play.Do("wait 5.1");
            Assert.Equal("Time is up", Shown(play, "txtGameState"));
            Assert.Contains("sound: clipGameOver", play.Printed);

            // GameOver follows 1.5 s after the message, the same delay as out of bounds and the
            // burst ball.
            play.Do("wait 1.5");
            Assert.Equal(MenuStates.GameOver, play.Menu);
        }

        [Fact]
        public void CoinTouchedHidesAndPays()
        {
            Play play = Play.Played().Do(Start, "down", "wait 0.2", "up", "trigger Coin 1.1");
            LevelsManager.Coin coin = play.Get<LevelsManager>().CurrentLevel.Coins[0];

            Assert.False(coin.CoinTrans.gameObject.activeSelf);
            // Under the "normal" theme a coin is worth 1 to 3, and since the count starts at 0,
            // CoinsCount equals that value.
            Assert.InRange(coin.Value, 1, 3);
            Assert.Equal(coin.Value, PrefsCenter.CoinsCount);
            Assert.Contains("sound: coinSound", play.Printed);
            Assert.Equal("normal", play.Get<Ball>().ColliderBall.sharedMaterial.name);
        }

        [Fact]
        public void HoleMovesToTheNextLevelAndPaysTheChipIn()
        {
            // Hitting the flag pays 5 coins at once, shown as "+5" floating text, before the hole
            // is reached.
            Play play = Play.Played().Do(Start, "down", "wait 0.2", "up", "wait 0.1", "hit Flag");
            Assert.Equal(5, PrefsCenter.CoinsCount);
            Assert.Equal("+5", GameObject.Find("TxtCoinsExtra").GetComponent<TextMesh>().text);

            play.Do("trigger LevelCompleteCollider");
            // A hole after the flag hit reads "Chip in". LevelScore goes from 1 to 2, becomes the
            // best score, and level 2 becomes current.
            Assert.Equal("Chip in", Shown(play, "txtGameState"));
            Assert.Equal(2, play.Get<GameController>().LevelScore);
            Assert.Equal(2, PrefsCenter.LvlBestScore);
            Assert.Same(GameObject.Find("Level2").transform, play.Get<LevelsManager>().CurrentLevel.LevelObj);

            // After 2.6 s the camera has moved one LevelSpan, the ball sits on level 2's tee, and
            // play is back in the timer state with the cursor rotating.
            play.Do("wait 1.5", "wait 1.1");
            Assert.Equal(GolfScene.LevelSpan, Camera.main.transform.position.x, 3);
            Assert.Equal(GolfScene.LevelSpan - 7, play.Get<Ball>().Position.x, 3);
            Assert.Equal(MenuStates.InGameTimer, play.Menu);
            Assert.Equal(PunchStates.Rotate, play.Get<PunchCursor>().CurrentState);
        }

        [Fact]
        public void OutOfBoundsStopsTheBallAndEndsTheGame()
        {
            Play play = Play.Played().Do(Start, "down", "wait 0.2", "up", "trigger BoundRight");

            // The right bound only stops the ball's simulation and shows the text, whereas the
            // left bound in the next test bursts the ball.
            Assert.False(play.Get<Ball>().RigidBall.simulated);
            Assert.Equal("Out of bounds", Shown(play, "txtGameState"));
            play.Do("wait 1.5");
            Assert.Equal(MenuStates.GameOver, play.Menu);
        }

        [Fact]
        public void GameOverBurstsTheBallThenShowsTheMenu()
        {
            Play play = Play.Played().Do(Start, "down", "wait 0.2", "up", "trigger BoundLeft");
            GameObject hurt = GameObject.Find("Hurt");

            // The burst hides the ball and the aim, sets IsHurt, and counts one game over and one
            // point at once. Hurt hides 1.5 s later.
            Assert.False(play.Scene.Ball.activeSelf);
            Assert.True(hurt.GetComponent<Animator>().GetBool("IsHurt"));
            Assert.False(play.Get<PunchCursor>().PunchDirHolder.gameObject.activeSelf);
            Assert.Equal(1, PrefsCenter.GameOversCount);
            Assert.Equal(1, PrefsCenter.TotalPoints);

            play.Do("wait 1.5");
            Assert.False(hurt.activeSelf);
            Assert.Equal(MenuStates.GameOver, play.Menu);
        }

        [Fact]
        public void CloseButtonEndsTheGameAtOnce()
        {
            Play play = Play.Played().Do(Start, "press MenuEvent BtnClose");

            // No delay here: the game-over panel replaces the in-game one in the same step.
            Assert.Equal(MenuStates.GameOver, play.Menu);
            Assert.True(play.Ui("panelGameOver").activeSelf);
            Assert.False(play.Ui("panelInGame").activeSelf);
            Assert.Equal(1, PrefsCenter.GameOversCount);
        }

        [Fact]
        public void GameOverMenuShowsCountsAndItsButtonsWork()
        {
            Play play = Play.Played().Do(Start, "press MenuEvent BtnClose");
            // "panelGameOver/txtCoins" picks the coins label by its path under that panel.
            Assert.Equal("1", Shown(play, "txtLevel"));
            Assert.Equal("0", Shown(play, "panelGameOver/txtCoins"));

            play.Do("press MenuEvent BtnSoundOn", "press MenuEvent BtnLike", "press MenuEvent BtnShare",
                "press MenuEvent BtnLeadeBoards", "press MenuEvent BtnAchievsShow");
            // Sound toggles off, Like and Share open their pages in button order, and the
            // leaderboard and achievement buttons reach Social, which prints "not signed in".
            Assert.False(PrefsCenter.IsSoundOn);
            Assert.Equal("https://example.com/like", Application.OpenedURLs[0]);
            Assert.StartsWith("https://example.com/share?text=", Application.OpenedURLs[1]);
            Assert.Contains("not signed in", play.Printed);

            play.Do("press MenuEvent BtnRestart");
            Assert.Equal(1, play.Get<GameController>().LevelScore);
            Assert.Equal(MenuStates.InGameTimer, play.Menu);
            Assert.True(play.Scene.Ball.activeSelf);
        }

        [Fact]
        public void GiftGivesRandomCoinsThroughTheEarnCoinsPopup()
        {
            Play play = Play.Played(gameOvers: 3).Do(Start, "press MenuEvent BtnClose");
            Assert.True(play.Ui("btnGift").activeSelf);

            play.Do("press MenuEvent BtnGift", "press MenuEvent GiftOpen");
            Assert.Equal(MenuStates.EarnCoins, play.Menu);
            // The label has one leading character before the number, which Substring(1) drops
            // before parsing.
            int coins = int.Parse(Shown(play, "popupEarnCoins/txtCoins").Substring(1));

            play.Do("press MenuEvent BtnGetCoins");
            // The gift is 10 to 50 coins, all added to CoinsCount. Taking it sets GiftCount to the
            // game-over count.
            Assert.InRange(coins, 10, 50);
            Assert.Equal(coins, PrefsCenter.CoinsCount);
            Assert.Equal(PrefsCenter.GameOversCount, PrefsCenter.GiftCount);
            Assert.Equal(MenuStates.GameOver, play.Menu);
        }

        [Fact]
        public void VideoButtonsWorkButNoRewardComes()
        {
            Play play = Play.Played(gameOvers: 2).Do(Start, "press MenuEvent BtnClose");
            Assert.True(play.Ui("btnRewVideo").activeSelf);
            play.Do("press MenuEvent BtnCoins4RewVideo");
            // Pressing the button only counts the request; no coins arrive because no video
            // finishes.
            Assert.Equal(3, PrefsCenter.RewVideoCount);
            Assert.Equal(0, PrefsCenter.CoinsCount);

            // The hook acts as a finished video and opens the revive popup. OK and Close then
            // switch between Revive4Video and GameOver.
            MenuTestEvent.RewardedVideo();
            Assert.True(play.Ui("popupRevive").activeSelf);
            play.Do("press MenuEvent BtnRewVideoOK");
            Assert.Equal(MenuStates.Revive4Video, play.Menu);
            play.Do("press MenuEvent BtnRewVideoClose");
            Assert.Equal(MenuStates.GameOver, play.Menu);
        }

        [Fact]
        public void RateUsYesOpensTheStoreThenTheMenu()
        {
            // With one earlier game over, the next one shows RateUs instead of GameOver once its
            // 1.5 s pass.
            Play play = Play.Played(gameOvers: 1).Do(Start, "down", "up", "trigger BoundLeft", "wait 1.5");
            Assert.Equal(MenuStates.RateUs, play.Menu);
            Assert.True(play.Ui("popupRateUs").activeSelf);

            play.Do("press MenuEvent BtnRateUsYes");
            // Single also checks that no other page was opened.
            Assert.Equal("market://details?id=com.example.golf", Application.OpenedURLs.Single());
            Assert.Equal(MenuStates.GameOver, play.Menu);
        }

        [Fact]
        public void ThemesShopBuysAndAppliesATheme()
        {
            Play play = Play.Played().Do(Start, "press MenuEvent BtnClose", "press MenuEvent BtnThemeshow");
            Transform holder = play.Ui("holder").transform;
            Assert.Equal(6, holder.childCount);
            Assert.Equal("owned", GolfScene.Find(holder.GetChild(0), "TxtPrice").GetComponent<Text>().text);

            // With no coins, selecting desert opens NoCoinPopUp and keeps the current theme.
            play.Do("press desert BtnSelect");
            Assert.True(GameObject.Find("NoCoinPopUp") != null);
            Assert.Equal("normal", PrefsCenter.CurrentTheme);

            // 550 coins buy harbor for 500, leaving 50. The purchase also applies the theme, marks
            // it owned and renames the ball's material.
            PrefsCenter.CoinsCount = 550;
            play.Do("press OnBackEvent hideNoCoin", "press harbor BtnSelect");
            Assert.Equal(50, PrefsCenter.CoinsCount);
            Assert.Equal("harbor", PrefsCenter.CurrentTheme);
            Assert.Equal("owned", GolfScene.Find(GolfScene.Find(holder, "harbor"), "TxtPrice").GetComponent<Text>().text);
            Assert.Equal("harbor", play.Get<Ball>().ColliderBall.sharedMaterial.name);

            play.Do("press MenuEvent BtnThemeBack");
            Assert.Equal(MenuStates.GameOver, play.Menu);

            // Coins worth 0 show whether the restart gives them new values from harbor's range (3 to 6).
            LevelsManager.Coin[] coins = play.Get<LevelsManager>().CurrentLevel.Coins;
            foreach (LevelsManager.Coin coin in coins) { coin.Value = 0; }
            play.Do("press MenuEvent BtnRestart");
            Assert.All(coins, coin => Assert.InRange(coin.Value, 3, 6));
        }

        [Fact]
        public void EscapePausesWithTheExitPopup()
        {
            // Escape pauses at timeScale 0, and a press and release meanwhile leaves the cursor in
            // Rotate, so no shot starts.
            Play play = Play.Played().Do(Start, "key Escape");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(play.Ui("ExitPopUp").activeSelf);
            play.Do("down", "up");
            Assert.Equal(PunchStates.Rotate, play.Get<PunchCursor>().CurrentState);

            play.Do("press OnBackEvent onNoExit");
            Assert.Equal(1f, Time.timeScale);
            // Declining restores the time scale at once, but isPause stays set until 0.6 s have
            // passed.
            Assert.True(OnBackEvent.isPause);
            play.Do("wait 0.6");
            Assert.False(OnBackEvent.isPause);

            play.Do("key Escape", "press OnBackEvent onYesExit");
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void EventsAndTestHooksReachTheirStates()
        {
            Play play = Play.Played().Do(Start);
            // The test hooks reach the same states as the buttons, with no command in between.
            MenuTestEvent.ThemeShow();
            Assert.Equal(MenuStates.ThemeShow, play.Menu);
            MenuTestEvent.EarnCoins(7);
            Assert.Equal(MenuStates.EarnCoins, play.Menu);
            MenuTestEvent.ShowText("hello");
            Assert.Equal("hello", Shown(play, "txtGameState"));
            GameTestEvent.GameOverWithGift();
            Assert.True(play.Ui("btnGift").activeSelf);
            GameTestEvent.LevelComplete(true);
            Assert.Equal(2, play.Get<GameController>().LevelScore);
            GameTestEvent.RestartNewGame();
            Assert.Equal(1, play.Get<GameController>().LevelScore);

            // Moving the ball away shows that OnRestartLevel(false) puts it back on level 1's tee
            // at x = -7.
            play.Scene.Ball.transform.position = new Vector3(3, 3, 0);
            GameEvent.OnRestartLevel(false);
            Assert.Equal(-7f, play.Get<Ball>().Position.x, 3);
            GameEvent.OnNewSpot();
            Assert.Equal(MenuStates.InGameTimer, play.Menu);
        }

        [Fact]
        public void ToolsComputeTextsEdgesFadesAndLoads()
        {
            // Reset alone clears the scene; this test builds its own objects without Play.
            EngineLoop.Reset();
            Transform a = new GameObject("a").transform;
            a.position = new Vector3(1, 1, 0);
            a.localScale = new Vector3(2, 4, 1);
            Transform b = new GameObject("b").transform;
            b.position = new Vector3(1, 3, 0);

            // 50 is 25% of 200. After keeps the text past the last "/".
            Assert.Equal(25, Tools.GetPercentage(200, 50));
            Assert.Equal("c", Tools.After("a/b/c", "/"));
            Assert.Equal("x", Tools.Between("[x]", "[", "]"));
            // a is 2 by 4 around (1, 1), so its left-bottom edge is (1 - 2 / 2, 1 - 4 / 2) = (0,
            // -1).
            Assert.Equal(new Vector2(0, -1), Tools.FindEdge(a, EdgesTypes.LeftBottom));
            Assert.Equal(new Vector2(2, 4), Tools.GetWorldSize(a));
            Assert.Same(b, Tools.FindEdgeTrans(new[] { a, b }, Sides.Right));
            // The full asset path still loads blank.png, named after the file without its
            // extension.
            Assert.Equal("blank", Tools.LoadFromRes<Texture2D>("Assets/Resources/Textures/blank.png").name);

            Material mat = new Material { color = Color.white };
            // The fade is stepped by hand, one 0.05 s frame per MoveNext, so the 0.1 s change ends
            // within a few frames and must land exactly on black.
            System.Collections.IEnumerator fade = Tools.ChangeColor(mat, Color.black, 0.1f);
            EngineLoop.RunFrame(0.05f);
            while (fade.MoveNext())
            {
                EngineLoop.RunFrame(0.05f);
            }
            Assert.Equal(Color.black, mat.color);
        }

        [Fact]
        public void TrailEmitsInFlightAndStaysAtTheHole()
        {
            Play play = Play.Played().Do(Start, "down", "wait 0.2", "up", "ball -5 0", "ball -3 1");
            TrailMaker trail = play.Get<Ball>().Trails;
            // Two positions in flight give the trail at least two nodes while it is emitting under
            // the ball.
            Assert.True(trail.emit);
            Assert.Same(play.Scene.Ball.transform, trail.transform.parent);
            Assert.True(trail.Nodes.Count >= 2);

            play.Do("trigger LevelCompleteCollider");
            // The hole stops emission and detaches the trail, so it stays there instead of
            // following the ball.
            Assert.False(trail.emit);
            Assert.Null(trail.transform.parent);

            play.Do("wait 2.6", "down", "wait 0.2", "up");
            // The next shot on level 2 starts afresh, with at most one node left.
            Assert.True(trail.Nodes.Count <= 1);
        }
    }
}
