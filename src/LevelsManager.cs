using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class LevelsManager : IInitializable, ITickable
    {
        [Serializable]
        public class Coin
        {
            [SerializeField] private Transform coinTrans;

            public Transform CoinTrans { get { return coinTrans; } }
            public int Value { get; set; }
        }

        [Serializable]
        public class Level
        {
            [SerializeField] private Transform levelObj;
            [SerializeField] private Transform ballPos;
            [SerializeField] private BoxCollider2D flag;
            [SerializeField] private Coin[] coins;

            public Transform LevelObj { get { return levelObj; } }
            public Vector3 BallPos { get { return ballPos.position; } }
            public BoxCollider2D Flag { get { return flag; } }
            public Coin[] Coins { get { return coins; } }
        }

        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private Level[] levels;

            public Level[] Levels { get { return levels; } }
        }

        [Serializable]
        public class Settings
        {
            [Tooltip("Stay on the same level after it is completed")]
            [SerializeField] private bool isLevelTest;

            public bool IsLevelTest { get { return isLevelTest; } }
        }

        private readonly Settings settings;
        private readonly SceneObjSettings scSettings;
        private int levelIndex;

        public LevelsManager(Settings settings, SceneObjSettings scSettings)
        {
            this.settings = settings;
            this.scSettings = scSettings;
        }

        public Level CurrentLevel { get; private set; }
        public bool IsLevelTest { get { return settings.IsLevelTest; } }
        public int CoinMin { get; set; }
        public int CoinMax { get; set; }

        public void Initialize()
        {
            SetLevel(0);
        }

        public void Tick()
        {
        }

        public void CoinsSetUp()
        {
            foreach (Level level in scSettings.Levels)
            {
                foreach (Coin coin in level.Coins)
                {
                    coin.Value = Tools.RandomInt(CoinMin, CoinMax + 1);
                    coin.CoinTrans.gameObject.SetActive(true);
                }
            }
        }

        public void LevelNext()
        {
            SetLevel((levelIndex + 1) % scSettings.Levels.Length);
        }

        public void RestartLevel(Level level, bool isReActiveCoin)
        {
            level.Flag.enabled = true;
            if (isReActiveCoin)
            {
                foreach (Coin coin in level.Coins)
                {
                    coin.Value = Tools.RandomInt(CoinMin, CoinMax + 1);
                    coin.CoinTrans.gameObject.SetActive(true);
                }
            }
        }

        public void RestartNewGame()
        {
            SetLevel(0);
        }

        private void SetLevel(int index)
        {
            levelIndex = index;
            CurrentLevel = scSettings.Levels[index];
            RestartLevel(CurrentLevel, true);
        }
    }
}
