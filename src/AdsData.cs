using System;

namespace QuickGolf
{
    [Serializable]
    public class AdsData
    {
        public bool isAdmobEnabled;
        public string admobIdIOS;
        public string admobIdAndroid;
        public bool isUnityEnabled;
        public int revivePassedLevel;
        public int reviveShowEvery;
        public int interAdChance;
    }
}
