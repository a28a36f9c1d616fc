using UnityEngine;

namespace QuickGolf
{
    public class InitData
    {
        public AdsData Ads;
        public RateData Rate;

        public InitData()
        {
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(Constants._initData).text, this);
        }
    }
}
