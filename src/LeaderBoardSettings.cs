using System;
using UnityEngine;

namespace QuickGolf
{
    public class LeaderBoardSettings
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] private string leaderboardId;
            [SerializeField] private string[] achievementIds;

            public string LeaderboardId { get { return leaderboardId; } }
            public string[] AchievementIds { get { return achievementIds; } }
        }

        private readonly Settings settings;

        public LeaderBoardSettings(Settings settings)
        {
            this.settings = settings;
        }

        public void ReportScore(int score)
        {
            Social.ReportScore(score, settings.LeaderboardId, success => Debug.Log("Report score " + score + ": " + success));
        }

        public void ShowLeaderboard()
        {
            Social.ShowLeaderboardUI();
        }

        public void ShowAchievements()
        {
            Social.ShowAchievementsUI();
        }

        public void ResetAchievements()
        {
            foreach (string id in settings.AchievementIds)
            {
                Social.ReportProgress(id, 0.0, success => Debug.Log("Reset achievement " + id + ": " + success));
            }
        }
    }
}
