using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class CameraCtrl : IInitializable, ITickable
    {
        [Serializable]
        public class Settings
        {
            [Tooltip("Seconds the camera takes to move to the next level")]
            [SerializeField] private float moveTime = 1f;

            public float MoveTime { get { return moveTime; } }
        }

        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private Transform cam;

            public Transform Cam { get { return cam; } }
        }

        private readonly Settings settings;
        private readonly SceneObjSettings scSettings;
        private readonly LevelsManager levelManager;
        private bool isMoving;
        private float timeElapsed;
        private Vector2 startPos;

        public CameraCtrl(Settings settings, SceneObjSettings scSettings, LevelsManager levelManager)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.levelManager = levelManager;
        }

        private Vector2 Target { get { return levelManager.CurrentLevel.LevelObj.position; } }

        public void Initialize()
        {
            SetToCurrentLevel();
        }

        public void Tick()
        {
            if (!isMoving) return;

            timeElapsed += Time.deltaTime;
            if (timeElapsed >= settings.MoveTime)
            {
                isMoving = false;
                scSettings.Cam.SetPos2D(Target);
                GameEvent.OnNewSpot();
                return;
            }
            scSettings.Cam.SetPos2D(Vector2.Lerp(startPos, Target, timeElapsed / settings.MoveTime));
        }

        public void SetToCurrentLevel()
        {
            isMoving = false;
            scSettings.Cam.SetPos2D(Target);
        }

        public void MoveToCurrentLevel()
        {
            startPos = scSettings.Cam.position;
            timeElapsed = 0f;
            isMoving = true;
        }
    }
}
