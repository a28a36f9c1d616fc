/*
 * Runs the game-over screen. It hides the in-game HUD and fills in the level score, the saved best
 * score and the coin total. It reports the best score to the leaderboard and decides whether the
 * gift and rewarded-video buttons appear. Button presses arrive as MenuEventGameOver events, which
 * Start subscribes and Stop unsubscribes; most handlers play a click, then switch state or call a
 * service. The gift and video buttons are spaced out by game overs, using marks in PrefsCenter
 * that the Gift state and the video button reset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    public class MenuStateGameOver : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private GameObject panelGameOver;
            [SerializeField] private Text txtBest;
            [SerializeField] private Text txtCoins;
            [SerializeField] private GameObject btnGift;
            [SerializeField] private GameObject btnRewVideo;

            public GameObject PanelGameOver { get { return panelGameOver; } }
            public Text TxtBest { get { return txtBest; } }
            public Text TxtCoins { get { return txtCoins; } }
            public GameObject BtnGift { get { return btnGift; } }
            public GameObject BtnRewVideo { get { return btnRewVideo; } }
        }

        [Serializable]
        public class Settings
        {
            [Tooltip("Game overs between gifts")]
            [SerializeField] private int giftAfter;
            [Tooltip("Game overs between coins for video offers")]
            [SerializeField] private int videoAfter;
            /// <summary>
            /// Coins handed to the EarnCoins state once a rewarded video finishes.
            /// </summary>
            [SerializeField] private int coinsForVideo;
            /// <summary>
            /// Opened unchanged by the like button.
            /// </summary>
            [SerializeField] private string urlLike;

            public int GiftAfter { get { return giftAfter; } }
            public int VideoAfter { get { return videoAfter; } }
            public int CoinsForVideo { get { return coinsForVideo; } }
            public string UrlLike { get { return urlLike; } }
        }

        private readonly SceneObjSettings scSettings;
        private readonly Settings settings;
        private readonly AudioPlayer auPlayer;
        private readonly LeaderBoardSettings leaderBoard;
        private readonly ShareSettings share;
        /// <summary>
        /// Gates both bonus buttons: when false, neither the gift nor the video button is shown,
        /// whatever the counters say.
        /// </summary>
        private readonly bool isBonuses;

        public MenuStateGameOver(MenuHandler menuHandler, SceneObjSettings scSettings, Settings settings,
            AudioPlayer auPlayer, LeaderBoardSettings leaderBoard, ShareSettings share, bool isBonuses = false) : base(menuHandler)
        {
            this.scSettings = scSettings;
            this.settings = settings;
            this.auPlayer = auPlayer;
            this.leaderBoard = leaderBoard;
            this.share = share;
            this.isBonuses = isBonuses;
        }

        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(false);
            menuHandler.BtnClose.SetActive(false);
            scSettings.PanelGameOver.SetActive(true);

            menuHandler.ScSettings.TxtLevel.text = string.Empty + menuHandler.LevelScore;
            scSettings.TxtBest.text = string.Empty + PrefsCenter.LvlBestScore;
            scSettings.TxtCoins.text = string.Empty + PrefsCenter.CoinsCount;

            // A button shows once enough game overs have passed since its last use. With GiftAfter
            // 5, GiftCount 3 and GameOversCount 8, 8 - 3 = 5 >= 5, so the gift button appears;
            // with a count of 7 it stays hidden.
            scSettings.BtnGift.SetActive(isBonuses && PrefsCenter.GameOversCount - PrefsCenter.GiftCount >= settings.GiftAfter);
            scSettings.BtnRewVideo.SetActive(isBonuses && PrefsCenter.GameOversCount - PrefsCenter.RewVideoCount >= settings.VideoAfter);

            // The saved best score, not this round's score, is reported each time this screen is
            // entered.
            leaderBoard.ReportScore(PrefsCenter.LvlBestScore);

            // Each += here is matched by a -= in Stop. Starting twice without stopping would
            // register every handler twice, so one press would run it twice.
            MenuEventGameOver.OnBtnSound += BtnSound;
            MenuEventGameOver.OnBtnRestart += BtnRestart;
            MenuEventGameOver.OnBtnThemesShow += BtnThemesShow;
            MenuEventGameOver.OnBtnRewVideo4Coins += BtnRewVideo4Coins;
            MenuEventGameOver.OnBtnLike += BtnLike;
            MenuEventGameOver.OnBtnGift += BtnGift;
            MenuEventGameOver.OnBtnShare += BtnShare;
            MenuEventGameOver.OnBtnLeadeBoards += BtnLeadeBoards;
            MenuEventGameOver.OnBtnAchievsShow += BtnAchievsShow;
            MenuEventGameOver.OnBtnResetAchievs += BtnResetAchievs;
            // While subscribed, a finished rewarded video leads to the coin reward. The revive
            // popup subscribes its own handler to the same event.
            AdsCtrl.OnRewVideoFinished += RewVideoFinished;
        }

        public override void Stop()
        {
            scSettings.PanelGameOver.SetActive(false);

            MenuEventGameOver.OnBtnSound -= BtnSound;
            MenuEventGameOver.OnBtnRestart -= BtnRestart;
            MenuEventGameOver.OnBtnThemesShow -= BtnThemesShow;
            MenuEventGameOver.OnBtnRewVideo4Coins -= BtnRewVideo4Coins;
            MenuEventGameOver.OnBtnLike -= BtnLike;
            MenuEventGameOver.OnBtnGift -= BtnGift;
            MenuEventGameOver.OnBtnShare -= BtnShare;
            MenuEventGameOver.OnBtnLeadeBoards -= BtnLeadeBoards;
            MenuEventGameOver.OnBtnAchievsShow -= BtnAchievsShow;
            MenuEventGameOver.OnBtnResetAchievs -= BtnResetAchievs;
            AdsCtrl.OnRewVideoFinished -= RewVideoFinished;
        }

        private void Click()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);
        }

        private void BtnSound()
        {
            Click();
            // Flips the persisted sound flag.
            PrefsCenter.IsSoundOn = !PrefsCenter.IsSoundOn;
        }

        private void BtnRestart()
        {
            Click();
            GameEvent.OnRestartGame();
        }

        private void BtnThemesShow()
        {
            Click();
            menuHandler.ChangeState(MenuStates.ThemeShow);
        }

        private void BtnRewVideo4Coins()
        {
            Click();
            // The video mark is reset when the button is pressed, before the video plays, so the
            // button's spacing restarts even if the video is not watched to the end.
            PrefsCenter.RewVideoCount = PrefsCenter.GameOversCount;
            AdsCtrl.GetInstance().RewardedVideo();
        }

        private void RewVideoFinished()
        {
            // Moves to EarnCoins with the configured reward; that state adds the coins and comes
            // back to Game Over.
            menuHandler.ChangeState(MenuStates.EarnCoins, settings.CoinsForVideo);
        }

        private void BtnLike()
        {
            Click();
            Application.OpenURL(settings.UrlLike);
        }

        private void BtnGift()
        {
            Click();
            menuHandler.ChangeState(MenuStates.Gift);
        }

        private void BtnShare()
        {
            Click();
            // Shares this round's level score, while the leaderboard receives the best score.
            share.Share(menuHandler.LevelScore);
        }

        private void BtnLeadeBoards()
        {
            Click();
            leaderBoard.ShowLeaderboard();
        }

        private void BtnAchievsShow()
        {
            Click();
            leaderBoard.ShowAchievements();
        }

        private void BtnResetAchievs()
        {
            Click();
            leaderBoard.ResetAchievements();
        }
    }
}
