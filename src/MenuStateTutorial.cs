/*
 * Shows the tutorial that matches the ball control type and waits for a full tap to finish it. On
 * a release that follows a press seen in this state, Update saves that the tutorial was passed and
 * moves to the in-game timer. Stop hides both tutorial objects.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateTutorial : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private GameObject tutorRotateAndPower;
            [SerializeField] private GameObject tutorPull;

            public GameObject TutorRotateAndPower { get { return tutorRotateAndPower; } }
            public GameObject TutorPull { get { return tutorPull; } }
        }

        [Serializable]
        public class Settings
        {
        }

        private readonly SceneObjSettings scSettings;
        /// <summary>
        /// Chooses which tutorial object Start shows; any type other than RotateAndPower or Pull
        /// leaves both hidden.
        /// </summary>
        private readonly BallCtrlTypes type;
        private bool isPressed;

        public MenuStateTutorial(MenuHandler menuHandler, SceneObjSettings scSettings,
            BallCtrlTypes type = BallCtrlTypes.RotateAndPower) : base(menuHandler)
        {
            this.scSettings = scSettings;
            this.type = type;
        }

        public override void Start()
        {
            scSettings.TutorRotateAndPower.SetActive(type == BallCtrlTypes.RotateAndPower);
            scSettings.TutorPull.SetActive(type == BallCtrlTypes.Pull);
        }

        public override void Update()
        {
            // Only a release after a press made here counts, so the tap that started the game does not.
            if (Input.GetMouseButtonDown(0)) isPressed = true;
            if (!isPressed || !Input.GetMouseButtonUp(0)) return;

            // Persisted as 1 in PlayerPrefs, so the passed state survives restarts.
            PrefsCenter.IsTutorialPassed = true;
            menuHandler.ChangeState(MenuStates.InGameTimer);
        }

        public override void Stop()
        {
            scSettings.TutorRotateAndPower.SetActive(false);
            scSettings.TutorPull.SetActive(false);
        }
    }
}
