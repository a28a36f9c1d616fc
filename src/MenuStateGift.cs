/*
 * Shows the gift popup. When the player opens it, it records the gift as used and hands a random
 * coin amount to the EarnCoins state, which credits it. Start subscribes the open handler and Stop
 * removes it, so the popup reacts only while this state is active.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateGift : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private GameObject popupGift;

            public GameObject PopupGift { get { return popupGift; } }
        }

        [Serializable]
        public class Settings
        {
            [SerializeField] private int coinsMin;
            [SerializeField] private int coinsMax;

            public int CoinsMin { get { return coinsMin; } }
            public int CoinsMax { get { return coinsMax; } }
        }

        private readonly SceneObjSettings scSettings;
        private readonly Settings settings;
        private readonly AudioPlayer auPlayer;

        public MenuStateGift(MenuHandler menuHandler, SceneObjSettings scSettings, Settings settings,
            AudioPlayer auPlayer) : base(menuHandler)
        {
            this.scSettings = scSettings;
            this.settings = settings;
            this.auPlayer = auPlayer;
        }

        public override void Start()
        {
            scSettings.PopupGift.SetActive(true);

            MenuEvent.OnGiftOpen += GiftOpen;
        }

        public override void Stop()
        {
            scSettings.PopupGift.SetActive(false);

            MenuEvent.OnGiftOpen -= GiftOpen;
        }

        private void GiftOpen()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);
            // Setting GiftCount to the current game-over count resets the gap that the Game Over
            // screen checks against GiftAfter.
            PrefsCenter.GiftCount = PrefsCenter.GameOversCount;
            // The upper argument is CoinsMax + 1, so with min 10 and max 20 the call is
            // RandomInt(10, 21).
            menuHandler.ChangeState(MenuStates.EarnCoins, Tools.RandomInt(settings.CoinsMin, settings.CoinsMax + 1));
        }
    }
}
