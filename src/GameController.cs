/*
 * Runs the golf game loop as a small state machine that Zenject ticks each frame, with four
 * states: tap-to-start, waiting, playing and game over. Static GameEvent, PullCtrl and
 * GameTestEvent delegates are subscribed in Initialize and removed in Dispose. Through them the
 * controller learns of level completion, out-of-bounds, time-up, restarts and throws, and it
 * answers by switching ball, punch cursor, wind and MenuHandler states. It keeps persistent
 * PrefsCenter counters (sessions, game overs, points, best score). After an out-of-bounds or
 * time-up, a delayed coroutine picks the rate-us, revive or game over menu and may show an
 * interstitial ad.
 */
using Cyvalin.BallTrajectory;
using ModestTree;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class GameController : IInitializable, ITickable, IDisposable
    {
        /// <summary>
        /// Starts at 1 and rises by one for each completed non-test level. It goes back to 1 on
        /// RestartGame, and it is added to PrefsCenter.TotalPoints once per game over.
        /// </summary>
        public int LevelScore{get; private set;}
        public InitData InitDataObj { get; private set; }

        /// <summary>
        /// The state whose entry work was last done. UpdateGameOver compares it with state so its
        /// counters change only once per game over, and StartingState resets it to Playing.
        /// </summary>
        private GameStates stateCheck;
        private GameStates state = GameStates.WaitingToStart;

        private readonly Settings settings;
        private readonly SceneSettings scSettings;
        private readonly Ball ball;
        private readonly PunchCursor punchCursor;
        private readonly AsyncProcessor asyncProcessor;
        private readonly CameraCtrl cameraCtrl;
        private readonly LevelsManager levelManager;
        private readonly AudioPlayer auPlayer;
        private readonly LeaderBoardSettings.Settings leaderboard;
        private readonly WindSpeedGenerator windGener;
        /// <summary>
        /// Zenject fills this by field injection before Initialize runs. MenuHandler gets this
        /// controller the same way, so the two refer to each other.
        /// </summary>
        [Inject]
        private MenuHandler menuHandler;
        /// <summary>
        /// GameOversCount at the last revive offer. A new offer needs at least reviveShowEvery more
        /// game overs.
        /// </summary>
        private int reviveCount;
        /// <summary>
        /// GameOversCount when the last interstitial was shown. InterstitialAdShow measures the gap
        /// from it.
        /// </summary>
        private int interAdCount;

        public GameController(Settings settings, SceneSettings scSettings, Ball ball, PunchCursor punchCursor, 
            AsyncProcessor asyncProcessor, CameraCtrl cameraCtrl, 
            LevelsManager levelManager, AudioPlayer auPlayer,
            LeaderBoardSettings.Settings leaderboard, WindSpeedGenerator windGener)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.ball = ball;
            this.punchCursor = punchCursor;
            this.asyncProcessor = asyncProcessor;
            this.cameraCtrl = cameraCtrl;
            this.levelManager = levelManager;
            this.auPlayer = auPlayer;
            this.leaderboard = leaderboard;
            this.windGener = windGener;
        }


        public void Initialize()
        {
            LevelScore = 1;
            stateCheck = state;

            InitDataObj = new InitData();
            if (InitDataObj == null) { Debug.LogError("InitDataObj is null"); }

            if (InitDataObj.Ads.isAdmobEnabled)
            {
                AdsCtrl.GetInstance().InitAdmob(InitDataObj);
            }

            // Both marks start at the stored total, so only game overs of this session count
            // towards ads and revives. Example: stored count 12 and interAdChance 3 give the first
            // interstitial once the count reaches 15.
            reviveCount = PrefsCenter.GameOversCount;
            interAdCount = PrefsCenter.GameOversCount;

            // Sound is forced on only in the very first session; later sessions keep the stored
            // choice. Sessions rises on every Initialize.
            if (PrefsCenter.Sessions == 0)
            {
                PrefsCenter.IsSoundOn = true;
            }
            PrefsCenter.Sessions++;

            if (settings.UseTapToStart)
            {
                SetUpTapToStart();
            }

            // The pull control stays off until UpdatePlaying enables it in Pull mode.
            scSettings.PullCtrlObj.enabled = false;

            // These delegates are static, so every handler added here must be removed in Dispose,
            // or the events would keep calling into a disposed controller.
            GameEvent.OnLevelComplete += LevelComplete;
            GameEvent.OnGameOverFromClose += GameOverFromClose;
            GameEvent.OnRestartLevel += RestartLevel;
            GameEvent.OnOutOfBounds += OutOfBounds;
            GameEvent.OnTimeUp += TimeUp;
            GameEvent.OnNewSpot += NewSpot;
            GameEvent.OnRestartGame += RestartGame;

            PullCtrl.OnThrowBall += OnThrowBall;

            GameTestEvent.RestartNewGame += RestartGame;
            GameTestEvent.RestartLevel += TestRestartLevel;
            GameTestEvent.GameOver += TestGameOver;
            GameTestEvent.OnTimeUp += TimeUp;
            GameTestEvent.OutOfBounds += OutOfBounds;
            GameTestEvent.GameOverWithGift += GameOverWithGift;
            GameTestEvent.GameOverWithVideo += GameOverWithVideo;
            GameTestEvent.LevelComplete += LevelComplete;
        }

        public void Dispose()
        {
            GameEvent.OnLevelComplete -= LevelComplete;
            GameEvent.OnGameOverFromClose -= GameOverFromClose;
            GameEvent.OnRestartLevel -= RestartLevel;
            GameEvent.OnOutOfBounds -= OutOfBounds;
            GameEvent.OnTimeUp -= TimeUp;
            GameEvent.OnNewSpot -= NewSpot;
            GameEvent.OnRestartGame -= RestartGame;

            PullCtrl.OnThrowBall -= OnThrowBall;

            GameTestEvent.RestartNewGame -= RestartGame;
            GameTestEvent.RestartLevel -= TestRestartLevel;
            GameTestEvent.GameOver -= TestGameOver;
            GameTestEvent.OnTimeUp -= TimeUp;
            GameTestEvent.OutOfBounds -= OutOfBounds;
            GameTestEvent.GameOverWithGift -= GameOverWithGift;
            GameTestEvent.GameOverWithVideo -= GameOverWithVideo;
            GameTestEvent.LevelComplete -= LevelComplete;
        }

        /// <summary>
        /// Called once per frame, and each case may move on to the next state. WaitingToStart sets
        /// up the round in a single frame and switches to Playing. Playing reads input only while
        /// OnBackEvent.isPause is false, and an unknown state fails the assertion.
        /// </summary>
        public void Tick()
        {
            switch (state)
            {
                case GameStates.TapToStart:
                    UpdateTapToStart();
                    break;
                case GameStates.WaitingToStart:
                    StartingState();
                    break;
                case GameStates.Playing:
                    if (!OnBackEvent.isPause)   { UpdatePlaying(); }
                    break;
                case GameStates.GameOver:
                    UpdateGameOver();
                    break;
                default:
                    Assert.That(false);
                    break;
            }
        }

        #region GameStates
        private enum GameStates{ TapToStart, WaitingToStart, Playing, GameOver}

        private void UpdateTapToStart()
        {
            // Any left click moves on, and the next Tick then runs StartingState.
            if (Input.GetMouseButtonDown(0))
            {
                state = GameStates.WaitingToStart;
            }
        }

        /// <summary>
        /// Runs in a single Tick after start, tap or restart. The cursor is set to Rotate only when
        /// it is hidden, so a cursor that is already shown keeps its state. Until the tutorial is
        /// passed, the tutorial menu takes the timer's place and no wind is generated.
        /// </summary>
        private void StartingState()
        {
            ball.ChangeState(BallStates.Start);

            if (punchCursor.CurrentState == PunchStates.NotShown && settings.BallCtrlType ==  BallCtrlTypes.RotateAndPower)
            {
                punchCursor.ChangeState(PunchStates.Rotate);
            }

            menuHandler.ChangeState(MenuStates.InGameStart);

            if (!PrefsCenter.IsTutorialPassed)
            {
                menuHandler.ChangeState(MenuStates.Tutorial, settings.BallCtrlType);
            }
            else
            {
                windGener.GenerateWindSpeed();
                menuHandler.ChangeState(MenuStates.InGameTimer);
            }

            state = GameStates.Playing;
            // Syncing stateCheck here lets UpdateGameOver notice the later switch to GameOver.
            stateCheck = state;
        }

        private void UpdatePlaying()
        {
            switch (settings.BallCtrlType)
            {
                case BallCtrlTypes.RotateAndPower:
                    // A press turns the cursor from rotating to power; the later release, with the
                    // cursor in Power, hides it and punches the ball. The press check comes first,
                    // so a press and a release in the same frame also shoot.
                    if (punchCursor.CurrentState == PunchStates.Rotate && Input.GetMouseButtonDown(0))
                    {
                        punchCursor.ChangeState(PunchStates.Power);
                    }
                    if (Input.GetMouseButtonUp(0) && punchCursor.CurrentState == PunchStates.Power)
                    {
                        punchCursor.ChangeState(PunchStates.NotShown);
                        ball.ChangeState(BallStates.Punched);
                    }
                    break;
                case BallCtrlTypes.Pull:
                    // Pull mode only arms the pull control. It is enabled once, with its start
                    // point at the ball, and returns at once while it stays enabled. The shot
                    // itself arrives through OnThrowBall.
                    if (scSettings.PullCtrlObj.enabled) {return;}

                    scSettings.PullCtrlObj.enabled = true;
                    scSettings.PullCtrlObj.SetPosPullStartPoint(ball.Position);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Books a game over once. state and stateCheck differ only on the first Tick after the
        /// switch to GameOver and match afterwards, so further game over events before play resumes
        /// add nothing. Example: with LevelScore 4, GameOversCount rises by 1 and TotalPoints by 4.
        /// </summary>
        private void UpdateGameOver()
        {
            if (state == stateCheck) { return; }

            PrefsCenter.GameOversCount++;
            PrefsCenter.TotalPoints += LevelScore;

            ball.ChangeState(BallStates.Dead);
            windGener.StopWind();
            if (settings.BallCtrlType == BallCtrlTypes.RotateAndPower)
            {
                punchCursor.ChangeState(PunchStates.NotShown);
            }

            stateCheck = state;
        }
        #endregion

        /// <summary>
        /// Hides the ball and shows the tap prompt; Tick then waits in TapToStart.
        /// </summary>
        private void SetUpTapToStart()
        {
            ball.SetActive(false);
            menuHandler.ChangeState(MenuStates.TapToStart);
            state = GameStates.TapToStart;
        }

        /// <summary>
        /// isGroundTouch true shows TextHoleInOne and false shows TextChipIn. In level-test mode
        /// the score and level stay the same and no follow-up coroutine runs, but the best-score
        /// check below still happens.
        /// </summary>
        private void LevelComplete(bool isGroundTouch)
        {
            ball.ChangeState(BallStates.None);

            string txtLvlCompl = isGroundTouch ? settings.TextHoleInOne : settings.TextChipIn;

            menuHandler.ChangeState(MenuStates.ShowText, txtLvlCompl);
            windGener.StopWind();

            if (!levelManager.IsLevelTest)
            {
                LevelScore++;
                levelManager.LevelNext();
                asyncProcessor.StartCoroutine(WaitAndLevelComplete(settings.DurTxtState));
            }

            // Example: LevelScore 5 after the increment with a stored best of 4 makes the best 5.
            if (PrefsCenter.LvlBestScore < LevelScore)
            {
                PrefsCenter.LvlBestScore = LevelScore;
            }
        }

        /// <summary>
        /// After the completion text has shown for waitTime seconds, this restores the in-game menu
        /// and sends the camera to the current level, which LevelNext was called to advance before
        /// this started.
        /// </summary>
        private IEnumerator WaitAndLevelComplete(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            menuHandler.ChangeState(MenuStates.InGameStart);
            cameraCtrl.MoveToCurrentLevel();
        }


        #region RestartState
        /// <summary>
        /// Full restart: score back to 1, level manager restarted and camera set to its current
        /// level. RestartState sets up the round again.
        /// </summary>
        private void RestartGame()
        {
            LevelScore = 1;
            levelManager.RestartNewGame();
            RestartState();
            cameraCtrl.SetToCurrentLevel();
        }

        /// <summary>
        /// Replays the current level and keeps the score; isReActiveCoin is passed to LevelsManager
        /// unchanged.
        /// </summary>
        private void RestartLevel(bool isReActiveCoin)
        {
            levelManager.RestartLevel(levelManager.CurrentLevel, isReActiveCoin);
            RestartState();
        }

        /// <summary>
        /// Puts the controller back to WaitingToStart so the next Tick runs StartingState. Hiding
        /// the cursor here lets StartingState turn it back to Rotate, because it only does so from
        /// NotShown.
        /// </summary>
        private void RestartState()
        {
            state = GameStates.WaitingToStart;

            ball.ChangeState(BallStates.Start);
            menuHandler.ChangeState(MenuStates.InGameStart);

            if (settings.BallCtrlType == BallCtrlTypes.RotateAndPower)
            {
                punchCursor.ChangeState(PunchStates.NotShown);
            }
        }
        #endregion


        #region GameOver
        /// <summary>
        /// Game over from the close button: the menu opens at once, with no text or delay, after an
        /// optional interstitial. IsBonusesInMenuGameover is handed to the game over menu.
        /// </summary>
        private void GameOverFromClose()
        {
            state = GameStates.GameOver;

            if (settings.IsInterAdWhenBtnClose)
            {
                InterstitialAdShow();
            }
            menuHandler.ChangeState(MenuStates.GameOver, settings.IsBonusesInMenuGameover);
        }

        /// <summary>
        /// Shows the message and plays the sound, then enters GameOver so the next Tick books the
        /// result. The follow-up menu opens after DurTxtState seconds, and TimeUp below does the
        /// same with its own text.
        /// </summary>
        private void OutOfBounds()
        {
            menuHandler.ChangeState(MenuStates.ShowText, settings.TextOutOfBounds);
            auPlayer.Play(menuHandler.AudioSource, settings.ClipGameOver);
            state = GameStates.GameOver;

            asyncProcessor.StartCoroutine(WaitAndBeforeGameOverMenus(settings.DurTxtState));
        }

        private void TimeUp()
        {
            menuHandler.ChangeState(MenuStates.ShowText, settings.TextTimeIsUp);
            auPlayer.Play(menuHandler.AudioSource, settings.ClipGameOver);
            state = GameStates.GameOver;

            asyncProcessor.StartCoroutine(WaitAndBeforeGameOverMenus(settings.DurTxtState));
        }

        /// <summary>
        /// Picks at most one follow-up, in priority order: rate-us, then revive for video, then an
        /// interstitial plus the game over menu.
        /// </summary>
        private IEnumerator WaitAndBeforeGameOverMenus(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            bool isMenuStateSelect = false;

            // Rate-us is offered only once, because IsRateUs is stored as true when it is shown.
            if (PrefsCenter.GameOversCount >= InitDataObj.Rate.showAfter && !PrefsCenter.IsRateUs && !isMenuStateSelect && InitDataObj.Rate.isEnabled)
            {
                menuHandler.ChangeState(MenuStates.RateUs);
                PrefsCenter.IsRateUs = true;
                isMenuStateSelect = true;
            }

            // A revive needs the required level reached, Unity ads enabled and ready, and enough
            // game overs since the last offer. Example: reviveCount 5, GameOversCount 8 and
            // reviveShowEvery 3 give |8 - 5| = 3 >= 3, so the offer shows and reviveCount becomes
            // 8.
            if (LevelScore >= InitDataObj.Ads.revivePassedLevel && !isMenuStateSelect && InitDataObj.Ads.isUnityEnabled &&
                Mathf.Abs(PrefsCenter.GameOversCount - reviveCount) >= InitDataObj.Ads.reviveShowEvery &&
                AdsCtrl.GetInstance().IsUnityAdsReady())
            {
                reviveCount = PrefsCenter.GameOversCount;
                menuHandler.ChangeState(MenuStates.Revive4Video);
                isMenuStateSelect = true;
            }

            // When neither offer was chosen, an interstitial may show and then the regular game
            // over menu opens.
            if (!isMenuStateSelect)
            {
                InterstitialAdShow();
            }

            if (!isMenuStateSelect)
            {
                menuHandler.ChangeState(MenuStates.GameOver, true);
            }
        }
        #endregion

        /// <summary>
        /// Pull-mode shots arrive here; RotateAndPower shots are handled in UpdatePlaying, so this
        /// returns for them. The wind offset is added to both components: velocity (4, 6) with
        /// AddToVelocity 0.5 becomes (4.5, 6.5).
        /// </summary>
        private void OnThrowBall(Vector2 velocity)
        {
            if (settings.BallCtrlType == BallCtrlTypes.RotateAndPower) {return;}

            ball.ChangeState(BallStates.Punched, settings.BallCtrlType, 
                velocity.x + windGener.AddToVelocity, 
                velocity.y + windGener.AddToVelocity);
        }

        /// <summary>
        /// Shows an Admob interstitial once at least interAdChance game overs have passed since the
        /// last one, then moves the mark. Example: interAdCount 10, GameOversCount 13 and
        /// interAdChance 3 show the ad and set the mark to 13, while a count of 12 shows nothing.
        /// </summary>
        private void InterstitialAdShow()
        {
            if (!InitDataObj.Ads.isAdmobEnabled) { return; }

            int passedGamesCount = Mathf.Abs(PrefsCenter.GameOversCount - interAdCount);
            if (passedGamesCount >= InitDataObj.Ads.interAdChance)
            {
                AdsCtrl.GetInstance().AdmobShowInterstitial();
                interAdCount = PrefsCenter.GameOversCount;
            }
        }

        private void InterstitialAdShowTest()
        {
            Debug.Log(ExtensionMethods.StrColored("InterstitialAdShowTest", DebugColors.lime));
            AdsCtrl.GetInstance().AdmobShowInterstitial();
        }


        /// <summary>
        /// Starts a new shot in the same level: the ball is reset, a new wind is made, the timer is
        /// shown and the cursor goes back to rotating. Game state and score are untouched.
        /// </summary>
        private void NewSpot()
        {
            ball.ChangeState(BallStates.Start);

            windGener.GenerateWindSpeed();
            menuHandler.ChangeState(MenuStates.InGameTimer);

            if (settings.BallCtrlType == BallCtrlTypes.RotateAndPower)
            {
                punchCursor.ChangeState(PunchStates.Rotate);
            }
        }


        #region TEST
        /// <summary>
        /// Test handler that replays the level with isReActiveCoin set to true.
        /// </summary>
        private void TestRestartLevel()
        {
            RestartLevel(true);
        }

        /// <summary>
        /// Opens the game over menu and enters GameOver, which the next Tick books like a real game
        /// over.
        /// </summary>
        private void TestGameOver()
        {
            menuHandler.ChangeState(MenuStates.GameOver);
            state = GameStates.GameOver;
        }

        private void GameOverWithGift()
        {
            // Sets GiftCount from the current GameOversCount before opening the game over menu
            // with true.
            PrefsCenter.GiftCount = PrefsCenter.GameOversCount - 100;
            menuHandler.ChangeState(MenuStates.GameOver, true);
            state = GameStates.GameOver;
        }

        private void GameOverWithVideo()
        {
            // Same as GameOverWithGift, but for RewVideoCount.
            PrefsCenter.RewVideoCount = PrefsCenter.GameOversCount - 100;
            menuHandler.ChangeState(MenuStates.GameOver, true);
            state = GameStates.GameOver;
        }
        #endregion


        /// <summary>
        /// Values set in the inspector and read through getters only. DurTxtState is the number of
        /// seconds the text shows before both the level-complete and game over follow-ups, and
        /// BallCtrlType picks the input path in UpdatePlaying and OnThrowBall.
        /// </summary>
        [Serializable]
        public class Settings
        {
            [SerializeField]
            private bool useTapToStart;
            [Tooltip("Gameover sound effect")]
            [SerializeField]
            private AudioClipHolder clipGameOver;


            [Tooltip("Turn on/off probability of bonus appearance, when player finished game by pressing on BtnClose")]
            [SerializeField]
            private bool bonusesInMenuGameover;
            [Tooltip("Turn on/off probability of interstitial ad appearance, when player finished game by pressing on BtnClose")]
            [SerializeField]
            private bool interAdWhenBtnClose;

            [Tooltip("Duration of TxtState animation. e.g., OutOfBounds, TimesIsUp, etc")]
            [SerializeField]
            private float durTxtState;
            [Space(5)]
            [SerializeField]
            private string textOutOfBounds;
            [SerializeField]
            private string textTimeIsUp;

            [Tooltip("Text, which appears, when ball hits flag and touch ground")]
            [SerializeField]
            private string textHoleInOne;
            [Tooltip("Text, which appears, when ball hits flag without touching ground")]
            [SerializeField]
            private string textChipIn;
            [Space(5)]
            [SerializeField]
            private BallCtrlTypes ballCtrlType;

            public bool UseTapToStart { get{ return useTapToStart; } }
            public AudioClipHolder ClipGameOver { get{ return clipGameOver; } }
            public bool IsBonusesInMenuGameover { get{ return bonusesInMenuGameover; } }
            public bool IsInterAdWhenBtnClose { get{ return interAdWhenBtnClose; } }
            public float DurTxtState { get{ return durTxtState; } }
            public string TextOutOfBounds { get{ return textOutOfBounds; } }
            public string TextTimeIsUp { get{ return textTimeIsUp; } }
            public string TextHoleInOne { get{ return textHoleInOne; } }
            public string TextChipIn { get{ return textChipIn; } }
            public BallCtrlTypes BallCtrlType { get{ return ballCtrlType; } }
        }

        /// <summary>
        /// Scene reference to the pull control that UpdatePlaying enables in Pull mode.
        /// </summary>
        [Serializable]
        public class SceneSettings
        {
            [SerializeField]
            private PullCtrl pullCtrl;

            public PullCtrl PullCtrlObj { get{ return pullCtrl; } }
        }
    }
}
