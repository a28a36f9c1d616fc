/*
 * Keeps the game's saved progress and options in Unity PlayerPrefs behind typed static properties.
 * Every getter reads PlayerPrefs on each access and every setter writes straight through, so there
 * is no cached copy to keep in sync. Unset keys read as 0, false or an empty string. Booleans are
 * stored as ints, and theme purchases use one key per theme, built from a prefix and the
 * lowercased name.
 */
using UnityEngine;

namespace QuickGolf
{
    public static class PrefsCenter
    {
        /// <summary>
        /// These strings are the storage keys; changing one leaves values saved under the old key
        /// unreachable.
        /// </summary>
        private const string _coinsCount = "CoinsCount";
        private const string _gameOversCount = "GameOversCount";
        private const string _sessions = "Sessions";
        private const string _totalPoints = "TotalPoints";
        private const string _lvlBestScore = "LvlBestScore";
        private const string _giftCount = "GiftCount";
        private const string _rewVideoCount = "RewVideoCount";
        private const string _isSoundOn = "IsSoundOn";
        private const string _isTutorialPassed = "IsTutorialPassed";
        private const string _isRateUs = "IsRateUs";
        private const string _currentTheme = "CurrentTheme";
        private const string _themeBought = "ThemeBought_";

        /// <summary>
        /// Compound updates such as CoinsCount += 25 are a separate get and set, so a saved 40
        /// becomes 65.
        /// </summary>
        public static int CoinsCount
        {
            get { return PlayerPrefs.GetInt(_coinsCount, 0); }
            set { PlayerPrefs.SetInt(_coinsCount, value); }
        }

        public static int GameOversCount
        {
            get { return PlayerPrefs.GetInt(_gameOversCount, 0); }
            set { PlayerPrefs.SetInt(_gameOversCount, value); }
        }

        public static int Sessions
        {
            get { return PlayerPrefs.GetInt(_sessions, 0); }
            set { PlayerPrefs.SetInt(_sessions, value); }
        }

        public static int TotalPoints
        {
            get { return PlayerPrefs.GetInt(_totalPoints, 0); }
            set { PlayerPrefs.SetInt(_totalPoints, value); }
        }

        public static int LvlBestScore
        {
            get { return PlayerPrefs.GetInt(_lvlBestScore, 0); }
            set { PlayerPrefs.SetInt(_lvlBestScore, value); }
        }

        /// <summary>
        /// Gift and video code assigns GameOversCount here, so this acts as a mark compared against
        /// that counter rather than a tally of uses; RewVideoCount works the same way.
        /// </summary>
        public static int GiftCount
        {
            get { return PlayerPrefs.GetInt(_giftCount, 0); }
            set { PlayerPrefs.SetInt(_giftCount, value); }
        }

        public static int RewVideoCount
        {
            get { return PlayerPrefs.GetInt(_rewVideoCount, 0); }
            set { PlayerPrefs.SetInt(_rewVideoCount, value); }
        }

        /// <summary>
        /// A flag that was never set reads as false, so sound is off until something sets it.
        /// </summary>
        public static bool IsSoundOn
        {
            get { return GetBool(_isSoundOn); }
            set { SetBool(_isSoundOn, value); }
        }

        public static bool IsTutorialPassed
        {
            get { return GetBool(_isTutorialPassed); }
            set { SetBool(_isTutorialPassed, value); }
        }

        public static bool IsRateUs
        {
            get { return GetBool(_isRateUs); }
            set { SetBool(_isRateUs, value); }
        }

        public static string CurrentTheme
        {
            get { return PlayerPrefs.GetString(_currentTheme, string.Empty); }
            set { PlayerPrefs.SetString(_currentTheme, value); }
        }

        public static bool IsThemeBought(string name)
        {
            // Lowercasing makes "Forest" and "forest" share one key, ThemeBought_forest; a null
            // name throws.
            return GetBool(_themeBought + name.ToLower());
        }

        public static void SetThemeBought(string name)
        {
            SetBool(_themeBought + name.ToLower(), true);
        }

        private static bool GetBool(string key)
        {
            // Only a stored 1 counts as true; any other int, including 2, reads as false.
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        private static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
