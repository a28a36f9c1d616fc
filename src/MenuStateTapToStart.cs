/*
 * Blinks a tap-to-start label while this state is active: Start shows it, every Update recomputes
 * its alpha from global time, and Stop hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    public class MenuStateTapToStart : MenuState
    {
        [Serializable]
        public class SceneSettings
        {
            [SerializeField] private Text txtTapToStart;

            public Text TxtTapToStart { get { return txtTapToStart; } }
        }

        [Serializable]
        public class Settings
        {
            [Tooltip("Blinks of the TapToStart text per second")]
            [SerializeField] private float blinkSpeed = 2f;

            public float BlinkSpeed { get { return blinkSpeed; } }
        }

        private readonly SceneSettings scSettings;
        private readonly Settings settings;

        public MenuStateTapToStart(MenuHandler menuHandler, SceneSettings scSettings, Settings settings) : base(menuHandler)
        {
            this.scSettings = scSettings;
            this.settings = settings;
        }

        public override void Start()
        {
            scSettings.TxtTapToStart.gameObject.SetActive(true);
        }

        public override void Update()
        {
            Text txt = scSettings.TxtTapToStart;
            // PingPong of Time.time * BlinkSpeed over 1 ramps alpha up and back down. With the
            // default of 2, alpha is 0.5 at 0.25 s, 1 at 0.5 s and 0 again at 1 s: one fade in and
            // out per second. Because it uses global time, the phase does not restart when the
            // state is entered.
            txt.color = txt.color.SetAlpha(Mathf.PingPong(Time.time * settings.BlinkSpeed, 1f));
        }

        public override void Stop()
        {
            scSettings.TxtTapToStart.gameObject.SetActive(false);
        }
    }
}
