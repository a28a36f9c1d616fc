/*
 * Times the player's shot and shows the current wind. Start refills the countdown and the fill
 * indicator. Update redraws the wind every frame and drains the timer until it runs out, and the
 * close button ends the game through GameEvent.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateTimerShow : MenuState
    {
        [Serializable]
        public class Settings
        {
            [Tooltip("Seconds to make a shot")]
            [SerializeField] private float time = 10f;

            public float TimeMax { get { return time; } }
        }

        private readonly Settings settings;
        private readonly WindSpeedGenerator windGener;
        private readonly AudioPlayer auPlayer;
        private float timeLeft;
        /// <summary>
        /// Latches after the first time-up so OnTimeUp is raised once per Start; the wind keeps
        /// updating afterwards.
        /// </summary>
        private bool isTimeUp;

        public MenuStateTimerShow(MenuHandler menuHandler, Settings settings, WindSpeedGenerator windGener,
            AudioPlayer auPlayer) : base(menuHandler)
        {
            this.settings = settings;
            this.windGener = windGener;
            this.auPlayer = auPlayer;
        }

        public override void Start()
        {
            timeLeft = settings.TimeMax;
            isTimeUp = false;
            menuHandler.Indicator.fillAmount = 1f;
            UpdateWind();

            MenuEvent.OnBtnClose += BtnClose;
        }

        public override void Update()
        {
            UpdateWind();

            if (isTimeUp) return;

            timeLeft -= Time.deltaTime;
            // The fill is the share of time left: with TimeMax 10 and 2.5 s gone, 7.5 / 10 gives
            // 0.75. Clamping turns a negative overshoot into 0.
            menuHandler.Indicator.fillAmount = Mathf.Clamp01(timeLeft / settings.TimeMax);
            if (timeLeft <= 0f)
            {
                isTimeUp = true;
                GameEvent.OnTimeUp();
            }
        }

        public override void Stop()
        {
            menuHandler.ScSettings.WindArrowHolder.SetActive(false);

            MenuEvent.OnBtnClose -= BtnClose;
        }

        private void UpdateWind()
        {
            int speed = windGener.CurrWindSpeed;
            menuHandler.ScSettings.WindArrowHolder.SetActive(speed != 0);
            if (speed == 0) return;

            menuHandler.ScSettings.TxtWindSpeed.text = Mathf.Abs(speed) + MenuHandler.STR_METER_PER_SEC;
            // The sign picks the arrow direction. A speed of 3 shows "3" plus the unit with the
            // arrow at 0 degrees; -3 shows the same text with the arrow turned to 180.
            menuHandler.ScSettings.WindArrow.SetAngleZ(speed > 0 ? 0f : 180f);
        }

        private void BtnClose()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);
            GameEvent.OnGameOverFromClose();
        }
    }
}
