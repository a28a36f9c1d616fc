/*
 * Runs the theme shop screen. It shows the themes panel, keeps the coin label and every theme row
 * in step with saved data, and returns to Game Over on back. Refresh runs once on Start and again
 * whenever SignalThemeBuy fires, since a purchase changes both the coin total and a row's owned
 * status. Start and Stop pair the signal listener and the back event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    public class MenuStateTheme : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private GameObject panelThemes;
            [SerializeField] private Text txtCoins;

            public GameObject PanelThemes { get { return panelThemes; } }
            public Text TxtCoins { get { return txtCoins; } }
        }

        [Serializable]
        public class Settings
        {
        }

        private readonly SceneObjSettings scSettings;
        private readonly SignalThemeBuy signalThemeBuy;
        private readonly AudioPlayer auPlayer;

        public MenuStateTheme(MenuHandler menuHandler, SceneObjSettings scSettings, SignalThemeBuy signalThemeBuy,
            AudioPlayer auPlayer) : base(menuHandler)
        {
            this.scSettings = scSettings;
            this.signalThemeBuy = signalThemeBuy;
            this.auPlayer = auPlayer;
        }

        public override void Start()
        {
            scSettings.PanelThemes.SetActive(true);
            Refresh();

            signalThemeBuy.Listen(Refresh);
            MenuEvent.OnBackFromThemes += BackFromThemes;
        }

        public override void Stop()
        {
            scSettings.PanelThemes.SetActive(false);

            signalThemeBuy.Unlisten(Refresh);
            MenuEvent.OnBackFromThemes -= BackFromThemes;
        }

        private void Refresh()
        {
            scSettings.TxtCoins.text = string.Empty + PrefsCenter.CoinsCount;
            // Each UITheme row rereads ownership from PrefsCenter, so a bought theme's price
            // switches to the owned label.
            foreach (UITheme theme in menuHandler.MenuThemes)
            {
                theme.Refresh();
            }
        }

        private void BackFromThemes()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);
            menuHandler.ChangeState(MenuStates.GameOver);
        }
    }
}
