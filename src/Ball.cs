/*
 * Keeps the ball's scene objects and runs a state machine for the ball's behaviour. Zenject calls
 * Initialize once, which sets the radius, sizes the overlap collider and subscribes to the static
 * BallHooks events. Zenject then calls Tick every frame, and Tick passes the frame on to the
 * current BallState. Physics messages from BallHooks reach the same state. ChangeState swaps
 * states through BallStateFactory.
 */
using System;
using UnityEngine;
using Zenject;


namespace QuickGolf
{
    public class Ball : ITickable, IInitializable
    {
        /// <summary>
        /// Scene references supplied through the constructor; Ball reads its transform, physics,
        /// audio, renderer, overlap collider and trail from here.
        /// </summary>
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private Transform ballObj;
            [SerializeField] private AudioSource auSourceBall;
            [SerializeField] private Rigidbody2D rigiBall;
            [SerializeField] private CircleCollider2D colliderBall;
            [SerializeField] private MeshRenderer meshRen;
            [SerializeField] private CircleCollider2D ballOverlapColl;
            [SerializeField] private Transform ballOverlap;
            [SerializeField, Tooltip("Ball's trail")] private TrailMaker trail;


            
            public Transform BallObj { get { return ballObj; } }

            public AudioSource AuSourceBall { get { return auSourceBall; } }

            public Rigidbody2D RigiBall { get { return rigiBall; } }
            public CircleCollider2D ColliderBall { get { return colliderBall; } }

            public MeshRenderer MeshRen { get { return meshRen; } }

            public CircleCollider2D BallOverlapColl { get { return ballOverlapColl;}}

            public Transform BallOverlap { get { return ballOverlap;} }

            public TrailMaker Trail { get { return trail; } }
        }

        private readonly Ball.SceneObjSettings sceneSettings;
        private readonly BallStateFactory stateFactory;

        /// <summary>
        /// Null until the first ChangeState, so Tick and trigger forwarding do nothing before then.
        /// </summary>
        private BallState state;

        


        public Ball(Ball.SceneObjSettings sceneSettings, BallStateFactory stateFactory)
        {
            this.stateFactory = stateFactory;
            this.sceneSettings = sceneSettings;
        }
        public void Initialize()
        {
            // Radius comes from the transform's x scale, not the collider; a local scale of 0.3
            // gives a radius of 0.3.
            Radius = TransBall.localScale.x;
            // The overlap collider is 40% larger than the physics collider, so a radius of 0.5
            // gives 0.7.
            sceneSettings.BallOverlapColl.radius = sceneSettings.ColliderBall.radius * 1.4f;

            // The BallHooks events are static, so these handlers receive messages from every
            // BallHooks component.
            BallHooks.TriggerEnter2D += OnTriggerEnter2D;
            BallHooks.CollisionEnter2D += OnCollisionEnter2D;
            BallHooks.CollisionExit2D += OnCollisionExit2D;
        }

        public Ball.SceneObjSettings SceneSettings { get { return sceneSettings; } }

        public Rigidbody2D RigidBall { get { return sceneSettings.RigiBall; } }

        public Collider2D ColliderBall { get { return sceneSettings.ColliderBall; } }

        public float Radius { get; private set; }

        public TrailMaker Trails { get { return sceneSettings.Trail; } }


        public Transform TransBall { get { return sceneSettings.BallObj; } }
        public int CoinsChipIn { get; set; }

        public AudioSource AuSource { get { return sceneSettings.AuSourceBall; } }
        public MeshRenderer MeshRen { get { return sceneSettings.MeshRen; } }

        public Vector3 Position
        {
            get { return sceneSettings.BallObj.position; }
            set { sceneSettings.BallObj.position = value; }
        }

        public Quaternion Rotation
        {
            get { return sceneSettings.BallObj.rotation; }
            set
            {
                sceneSettings.BallObj.rotation = value;
            }
        }
        public void Tick()
        {
            if (state != null)
            {
                state.Update();
            }
        }

        public void ClearTrail()
        {
            sceneSettings.Trail.Clear();
        }

        public void SetActive(bool isActive)
        {
            TransBall.gameObject.SetActive(isActive);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other != null && state != null)
            {
                state.OnTriggerEnter2D(other);
            }
        }

        private void OnCollisionEnter2D(Collision2D coll)
        {
            state.OnCollisionEnter2D(coll);
        }

        private void OnCollisionExit2D(Collision2D coll)
        {
            state.OnCollisionExit2D(coll);
        }

        /// <summary>
        /// The old state stops before the new one is built. The new state is stored before its
        /// Start runs, so a state change made inside Start is kept. constructorArgs go to the
        /// factory for constructor parameters the container cannot resolve itself.
        /// </summary>
        public void ChangeState(BallStates state, params object[] constructorArgs)
        {
            if (this.state != null)
            {
                this.state.Stop();
            }

            this.state = stateFactory.Create(state, constructorArgs);
            this.state.Start();
        }

    }
}
