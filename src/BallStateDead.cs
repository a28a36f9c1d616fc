/*
 * Death state: it hides the ball, plays the hurt animation at the ball's last position, and
 * returns the ball to the None state. It does this once the hurt sprite renderer shows the
 * configured last frame. Settings holds the asset sprite, and SceneObjSettings holds the scene's
 * animator and renderer.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class BallStateDead : BallState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField, Tooltip("Animator of Hurt prefab")] private Animator hurt;
            [SerializeField, Tooltip("Last SpriteRenderer in the HurtAnim animation")] 
            private SpriteRenderer hurtSpriteRen;

            public Animator Hurt { get { return hurt; } }

            public SpriteRenderer HurtSpriteRen { get { return hurtSpriteRen; } }
        }

        [Serializable]
        public class Settings
        {
            [SerializeField, Tooltip("Last sprite in the HurtAnim animation")] private Sprite lastPic;

            public Sprite LastPic { get { return lastPic; } }
        }


        private readonly string _isHurt = "IsHurt";

        private readonly BallStateDead.Settings settings;
        private readonly BallStateDead.SceneObjSettings sceneSettings;
        private readonly AsyncProcessor asynProc;
           
        public BallStateDead( BallStateDead.Settings settings, SceneObjSettings sceneSettings, AsyncProcessor asynProc, Ball ball) : base(ball)
        {
            this.settings = settings;
            this.sceneSettings = sceneSettings;
            this.asynProc = asynProc;
        }

        public override void Start()
        {
            // Unparenting the trail first means that deactivating the ball next cannot also
            // deactivate the trail through the hierarchy.
            ball.Trails.transform.parent = null;
            ball.SetActive(false);
            sceneSettings.Hurt.transform.position = ball.Position;
            sceneSettings.Hurt.gameObject.SetActive(true);
            // The IsHurt bool is set at the end of the frame, after the Hurt object has been
            // activated.
            this.asynProc.StartCoroutine(this.IESetBoolToAnimator(true));
        }

        private IEnumerator IESetBoolToAnimator(bool isHurt)
        {
            yield return new WaitForEndOfFrame();

            sceneSettings.Hurt.SetBool(_isHurt, isHurt);
        }


        /// <summary>
        /// Polled every tick: the animation counts as finished when the renderer shows LastPic
        /// while Hurt is still active.
        /// </summary>
        public override void Update()
        {
            if (sceneSettings.HurtSpriteRen.sprite == settings.LastPic && sceneSettings.Hurt.gameObject.activeInHierarchy)
            {
                this.asynProc.StartCoroutine(this.IEStop());
            }
        }

        public override void Stop()
        {
            sceneSettings.Hurt.gameObject.SetActive(false);
        }

        /// <summary>
        /// IEStop deactivates Hurt at the end of the frame, so on the next tick the check in Update
        /// fails. ChangeState then also replaces this state.
        /// </summary>
        private IEnumerator IEStop()
        {
            yield return new WaitForEndOfFrame();

            sceneSettings.Hurt.SetBool(_isHurt, false);
            // Clearing the sprite stops a later death from matching LastPic at once, since Start
            // does not reset the renderer.
            sceneSettings.HurtSpriteRen.sprite = null;
            sceneSettings.Hurt.gameObject.SetActive(false);
            ball.ChangeState(BallStates.None);
        }
    }
}
