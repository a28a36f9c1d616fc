/*
 * Shows a popup for a coin reward and adds the coins when the player confirms. The amount is fixed
 * at construction: Gift passes a random amount and Game Over passes the video reward. The popup
 * shows it as "+" followed by the number. The coins reach the saved total only inside GetCoins,
 * which then returns the menu to Game Over.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    public class MenuStateEarnCoins : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private GameObject popupEarnCoins;
            [SerializeField] private Text txtCoins;

            public GameObject PopupEarnCoins { get { return popupEarnCoins; } }
            public Text TxtCoins { get { return txtCoins; } }
        }

        [Serializable]
        public class Settings
        {
        }

        private const string STR_PLUS = "+";

        private readonly SceneObjSettings scSettings;
        private readonly AudioPlayer auPlayer;
        /// <summary>
        /// Coins to grant. It defaults to 0, so a state built without a value shows "+0" and adds
        /// nothing.
        /// </summary>
        private readonly int value;

        public MenuStateEarnCoins(MenuHandler menuHandler, SceneObjSettings scSettings, AudioPlayer auPlayer,
            int value = 0) : base(menuHandler)
        {
            this.scSettings = scSettings;
            this.auPlayer = auPlayer;
            this.value = value;
        }

        public override void Start()
        {
            scSettings.PopupEarnCoins.SetActive(true);
            scSettings.TxtCoins.text = STR_PLUS + value;

            MenuEvent.OnGetCoins += GetCoins;
        }

        public override void Stop()
        {
            scSettings.PopupEarnCoins.SetActive(false);

            MenuEvent.OnGetCoins -= GetCoins;
        }

        private void GetCoins()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);
            // This is a read and then a write of the saved total: with 40 saved and a value of 25,
            // it stores 65.
            PrefsCenter.CoinsCount += value;
            menuHandler.ChangeState(MenuStates.GameOver);
        }
    }
}
