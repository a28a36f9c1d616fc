/*
 * Shows the rate-us popup with two answers. Each answer plays a click and returns to Game Over
 * with the extra argument true; the yes answer first opens the store link from the handler's
 * RateData. The handlers are attached in Start and detached in Stop.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateRateUs : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private GameObject popupRateUs;

            public GameObject PopupRateUs { get { return popupRateUs; } }
        }

        private readonly SceneObjSettings scSettings;
        private readonly AudioPlayer auPlayer;

        public MenuStateRateUs(MenuHandler menuHandler, SceneObjSettings scSettings, AudioPlayer auPlayer) : base(menuHandler)
        {
            this.scSettings = scSettings;
            this.auPlayer = auPlayer;
        }

        public override void Start()
        {
            scSettings.PopupRateUs.SetActive(true);

            MenuEvent.OnRateUsYes += RateUsYes;
            MenuEvent.OnRateUsNo += RateUsNo;
        }

        public override void Stop()
        {
            scSettings.PopupRateUs.SetActive(false);

            MenuEvent.OnRateUsYes -= RateUsYes;
            MenuEvent.OnRateUsNo -= RateUsNo;
        }

        private void RateUsYes()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);
            // urlStore is opened unmodified, and the state change follows right after the call.
            Application.OpenURL(menuHandler.RateDataObj.urlStore);
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }

        private void RateUsNo()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }
    }
}
