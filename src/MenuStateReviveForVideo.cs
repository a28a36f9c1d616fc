/*
 * Offers a revive in exchange for a rewarded video. Pressing OK plays a click and asks AdsCtrl to
 * show the video; the level restarts only when AdsCtrl raises OnRewVideoFinished. Closing the
 * popup goes to Game Over instead. All three handlers are tied to Start and Stop, so a video that
 * finishes after this state stops no longer triggers a restart from here.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateReviveForVideo : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private GameObject popupRevive;

            public GameObject PopupRevive { get { return popupRevive; } }
        }

        private readonly SceneObjSettings scSettings;
        private readonly AudioPlayer auPlayer;

        public MenuStateReviveForVideo(MenuHandler menuHandler, SceneObjSettings scSettings, AudioPlayer auPlayer) : base(menuHandler)
        {
            this.scSettings = scSettings;
            this.auPlayer = auPlayer;
        }

        public override void Start()
        {
            scSettings.PopupRevive.SetActive(true);

            MenuEvent.OnBtnRewVideoOK += BtnRewVideoOK;
            MenuEvent.OnBtnRewVideoClose += BtnRewVideoClose;
            AdsCtrl.OnRewVideoFinished += RewVideoFinished;
        }

        public override void Stop()
        {
            scSettings.PopupRevive.SetActive(false);

            MenuEvent.OnBtnRewVideoOK -= BtnRewVideoOK;
            MenuEvent.OnBtnRewVideoClose -= BtnRewVideoClose;
            AdsCtrl.OnRewVideoFinished -= RewVideoFinished;
        }

        private void BtnRewVideoOK()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);
            AdsCtrl.GetInstance().RewardedVideo();
        }

        private void RewVideoFinished()
        {
            // The false argument goes straight to the restart event; this handler does not change
            // the menu state itself.
            GameEvent.OnRestartLevel(false);
        }

        private void BtnRewVideoClose()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }
    }
}
