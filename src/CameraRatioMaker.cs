using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class CameraRatioMaker : IInitializable
    {
        [Serializable]
        public class Settings
        {
            [Tooltip("World width that always fits the screen")]
            [SerializeField] private float worldWidth = 20f;

            public float WorldWidth { get { return worldWidth; } }
        }

        [Serializable]
        public class SceneSettings
        {
            [SerializeField] private Camera cam;

            public Camera Cam { get { return cam; } }
        }

        private readonly Settings settings;
        private readonly SceneSettings scSettings;

        public CameraRatioMaker(Settings settings, SceneSettings scSettings)
        {
            this.settings = settings;
            this.scSettings = scSettings;
        }

        public void Initialize()
        {
            scSettings.Cam.orthographicSize = settings.WorldWidth / scSettings.Cam.aspect / 2f;
        }
    }
}
