/*
 * Builds a share link from the configured text plus a score and opens it.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class ShareSettings
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] private string text;
            [SerializeField] private string link;

            public string Text { get { return text; } }
            public string Link { get { return link; } }
        }

        private readonly Settings settings;

        public ShareSettings(Settings settings)
        {
            this.settings = settings;
        }

        public void Share(int score)
        {
            // Only the message is escaped: Text "Score: " with score 12 appends "Score%3A%2012" to
            // Link, which is left as it is.
            Application.OpenURL(settings.Link + Uri.EscapeDataString(settings.Text + score));
        }
    }
}
