/*
 * Serialized rate-prompt options; the rate-us popup opens urlStore when the player agrees.
 */
using System;

namespace QuickGolf
{
    [Serializable]
    public class RateData
    {
        public bool isEnabled;
        public int showAfter;
        public string urlStore;
    }
}
