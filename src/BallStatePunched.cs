/*
 * Runs the ball's flight after a shot. Start launches the ball, either with an impulse toward the
 * punch cursor or with a preset velocity, and the trigger and collision overrides then react to
 * whatever the ball meets. Update keeps the velocity from before each contact, and
 * OnCollisionEnter2D uses it to decide whether to play the fall sound. Ground contacts set
 * isGroundTouch, which Start, a short coroutine and Stop clear again. That flag chooses the clip
 * and the argument for the level-complete event, and it decides whether hitting the flag pays
 * extra coins. Coin triggers add the coin's value to the saved total, and side bounds stop the
 * simulation and raise the out-of-bounds event.
 */
using System;
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace QuickGolf
{
    public class BallStatePunched : BallState
    {
        private readonly Settings settings;
        private readonly SceneObjSettings scSettings;
        private readonly PunchCursor punchCursor;
        private readonly LevelsManager levelManager;
        private readonly AsyncProcessor asyncProcessor;
        private readonly AudioPlayer auPlayer;
        private readonly WindSpeedGenerator windGener;

        /// <summary>
        /// Chooses the launch branch in Start; punchVel is read only by the Pull branch.
        /// </summary>
        private readonly BallCtrlTypes ballCtrlType;
        private Vector2 punchVel;
        /// <summary>
        /// Set by ground contacts away from the start position while the flag collider is enabled;
        /// read when the ball reaches the hole collider or hits the flag.
        /// </summary>
        private bool isGroundTouch;
        /// <summary>
        /// Sampled each Update only while canMeasure is true; canMeasure is false from a
        /// collision's enter until its exit, so this holds the velocity of the last frame before
        /// the contact rather than the bounced one.
        /// </summary>
        private Vector2 lastVelocity;
        private bool canMeasure;

        /// <summary>
        /// Seconds since the last up or ground contact; a fall sound may play only once this
        /// reaches BallSoundFrequency.
        /// </summary>
        private float timeNoFallSound;

        /// <summary>
        /// Collider names matched below: the level-complete collider by equality, coins by prefix,
        /// and flag, up and ground by substring.
        /// </summary>
        const string STR_LVL_COMPLETE_COLL = "LevelCompleteCollider";
        const string STR_COIN = "Coin";
        const string STR_FLAG = "Flag";
        const string STR_UP = "Up";
        const string STR_GROUND = "Ground";
        const string STR_PLUS = "+";

        /// <summary>
        /// velX and velY form the launch velocity for the Pull control type; RotateAndPower ignores
        /// them.
        /// </summary>
        public BallStatePunched(Settings settings, SceneObjSettings scSettings,
                                Ball ball, PunchCursor punchCursor, LevelsManager lvlManager, AsyncProcessor asyncProcessor,
                                AudioPlayer auPlayer, WindSpeedGenerator windGener, BallCtrlTypes ballCtrlType = BallCtrlTypes.RotateAndPower,
                                float velX = 0, float velY = 0) : base(ball)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.punchCursor = punchCursor;
            this.levelManager = lvlManager;
            this.asyncProcessor = asyncProcessor;
            this.auPlayer = auPlayer;
            this.windGener = windGener;

            this.ballCtrlType = ballCtrlType;
            this.punchVel = new Vector2(velX, velY);
        }

        public TextMesh TxtCoinsExtra { get { return this.scSettings.TxtCoinsExtraAdd; } }

        [Serializable]
        public class SceneObjSettings
        {
            [Tooltip("Extra coins trasnform object")]
            [SerializeField]
            private Transform extraCoins;

            [Tooltip("Text Mest of extra coins")]
            [SerializeField]
            private TextMesh txtCoinsExtraAdd;

            public Transform ExtraCoinsTrans { get { return this.extraCoins; } }
            public TextMesh TxtCoinsExtraAdd { get { return this.txtCoinsExtraAdd; } }
        }

        [Serializable]
        public class Settings
        {
            [Tooltip("Ball punch force")]
            [SerializeField]
            private float punchForce;

            [Tooltip("Ball punch audio clip")]
            [Space(5)]
            [SerializeField]
            private AudioClipHolder punchSound;

            [Tooltip("Ball fall audio clip")]
            [SerializeField]
            private AudioClipHolder fallSound;

            /// <summary>
            /// A ground contact whose pre-contact vertical velocity is below this value passes the
            /// vertical part of the fall sound check.
            /// </summary>
            [Tooltip("Vertical ball velocity start limit, when fall sound will be played")]
            [Space(5)]
            [Range(0, 1)]
            [SerializeField]
            private float lessYVel;

            [Tooltip("Horizontal ball velocity start limit, when fall sound will be played")]
            [SerializeField]
            private float biggerXVel;

            [Tooltip("Frequency, when 'ball fall' sound is allowed to play")]
            [SerializeField]
            private float soundFrequency;

            [Tooltip("Flag collide audio clip")]
            [Space(5)]
            [SerializeField]
            private AudioClipHolder flagSound;

            [Tooltip("Chip in audio clip")]
            [SerializeField]
            private AudioClipHolder chipInSound;

            [Tooltip("Hole In One audio clip")]
            [SerializeField]
            private AudioClipHolder holeInOne;

            [Tooltip("Coin pickup audio clip")]
            [SerializeField]
            private AudioClipHolder coinSound;

            [Tooltip("Material of extra coin icon")]
            [Space(5)]
            [SerializeField]
            private Material matCoinsExtra;

            [Tooltip("Ball material, when level is completed. In different themes is the same ball's PhysicsMaterial2D, when ball is located in HoleUnder")]
            [SerializeField]
            private PhysicsMaterial2D ballMatInHole;

            [SerializeField]
            private string nameBoundRight;

            [SerializeField]
            private string nameBoundLeft;

            /// <summary>
            /// Applied as the rigidbody's linear drag only in the RotateAndPower launch; Pull
            /// launches set drag to zero.
            /// </summary>
            [SerializeField]
            private float linearDrug = 0.4f;

            public float PunchForce { get { return this.punchForce; } }
            public float LinearDrag { get { return this.linearDrug; } }
            public AudioClipHolder PunchSound { get { return this.punchSound; } }
            public AudioClipHolder HoleInOneSound { get { return this.holeInOne; } }
            public AudioClipHolder ChipInSound { get { return this.chipInSound; } }
            public AudioClipHolder FallSound { get { return this.fallSound; } }
            public float BiggerXVel { get { return this.biggerXVel; } }
            public float BallSoundFrequency { get { return this.soundFrequency; } }
            public float LessYVel { get { return this.lessYVel; } }
            public AudioClipHolder FlagSound { get { return this.flagSound; } }
            public AudioClipHolder CoinSound { get { return this.coinSound; } }
            public Material MatCoinsExtra { get { return this.matCoinsExtra; } }
            public PhysicsMaterial2D BallMatInHole { get { return this.ballMatInHole; } }

            public string NameBoundRight { get { return this.nameBoundRight; }}
            public string NameBoundLeft { get { return this.nameBoundLeft; }}
        }

        public override void Start()
        {
            // Starting the timer at the full interval lets the first ground contact of the flight
            // play the fall sound at once.
            this.timeNoFallSound = this.settings.BallSoundFrequency;
            this.scSettings.ExtraCoinsTrans.gameObject.SetActive(false);
            this.canMeasure = true;
            this.isGroundTouch = false;
            // The trail is attached to the ball, centred and cleared so it draws only from the
            // launch point; reaching the hole detaches it again.
            this.ball.Trails.transform.parent = this.ball.TransBall;
            this.ball.Trails.transform.localPosition = new Vector3(0, 0, 0);
            this.ball.Trails.Clear();
            this.ball.Trails.emit = true;

            this.ball.RigidBall.simulated = true;

            switch (this.ballCtrlType)
            {
                case BallCtrlTypes.RotateAndPower:
                    // Worked case: with the cursor dot one unit right of and one unit above the
                    // ball, the direction is (0.707, 0.707) and the angle is 45 degrees. Rotating
                    // the ball makes TransBall.right point that way, so the impulse pushes toward
                    // the dot with a size of PunchForce times PowerCoeff.
                    Vector2 vectorVelocity = (this.punchCursor.LastCursorDot.position - this.ball.Position).normalized;
                    float angle = Mathf.Atan2(vectorVelocity.y, vectorVelocity.x) * Mathf.Rad2Deg;
                    this.ball.TransBall.rotation = Quaternion.Euler(0, 0, angle);
                    this.ball.RigidBall.drag = this.settings.LinearDrag;
                    this.ball.RigidBall.AddForce(this.ball.TransBall.right * this.settings.PunchForce * this.punchCursor.PowerCoeff,ForceMode2D.Impulse);
                    break;
                case BallCtrlTypes.Pull:
                    // Pull sets the velocity directly with no drag, so the flight depends only on
                    // that start velocity, gravity and collisions.
                    this.ball.RigidBall.velocity = this.punchVel;
                    this.ball.RigidBall.drag = 0;
                    this.ball.RigidBall.isKinematic = false;
                    break;
                // Any other control type enables simulation but gives the ball no launch velocity.
                default:
                    break;
            }

            auPlayer.Play(this.ball.AuSource, this.settings.PunchSound);
            // Clears isGroundTouch again after 0.02 seconds, so ground contacts made in the first
            // moments of the launch, such as leaving the start surface, are not counted.
            this.asyncProcessor.StartCoroutine(this.WaitAndGround(0.02f));
        }

        public override void Update()
        {
            this.timeNoFallSound += Time.deltaTime;

            if (this.canMeasure)
            {
                this.lastVelocity = this.ball.RigidBall.velocity;
            }
        }

        public override void OnTriggerEnter2D(Collider2D other)
        {
            // Reaching the hole: isGroundTouch picks the clip and is passed to OnLevelComplete,
            // the trail stops and is left in place in the world, and the ball gets the in-hole
            // physics material.
            if(other.name == STR_LVL_COMPLETE_COLL)
            {
                auPlayer.Play(this.ball.AuSource, this.isGroundTouch ? this.settings.HoleInOneSound : this.settings.ChipInSound);            //HoleInOne or Chip in?
                GameEvent.OnLevelComplete(this.isGroundTouch);
                this.ball.Trails.emit = false;
                this.ball.Trails.transform.parent = null;
                this.ball.ColliderBall.sharedMaterial = this.settings.BallMatInHole;
            }
            else if(other.name == this.settings.NameBoundLeft || other.name == this.settings.NameBoundRight)
            {
                // Turning off simulation freezes the ball where it crossed the bound, before the
                // out-of-bounds event is raised.
                this.ball.RigidBall.simulated = false;
                GameEvent.OnOutOfBounds();
            }
            else if(other.name.StartsWith(STR_COIN))
            {
                // The coin object is hidden before the lookup, so it disappears even when no
                // matching entry is found below.
                other.gameObject.SetActive(false);
                bool isFound = false;

                // Linear search of the current level's coins by transform; the first match adds
                // its Value to the saved coin count and plays the coin sound.
                for (int i = 0; i < this.levelManager.CurrentLevel.Coins.Length; i++)
                {
                    if(other.transform == this.levelManager.CurrentLevel.Coins[i].CoinTrans)
                    {
                        isFound = true;
                        PrefsCenter.CoinsCount += this.levelManager.CurrentLevel.Coins[i].Value;
                        auPlayer.Play(this.ball.AuSource, this.settings.CoinSound);
                        break;
                    }
                }

                if(!isFound)
                {
                    Debug.LogError("Don't find a coin");
                }
            }
        }

        public override void OnCollisionEnter2D(Collision2D other)
        {
            // Any collision stops velocity sampling until OnCollisionExit2D, which keeps the
            // pre-contact velocity available for the checks below.
            this.canMeasure = false;
            if (other.collider.name.Contains(STR_FLAG))
            {
                this.ball.ColliderBall.sharedMaterial = this.settings.BallMatInHole;
                auPlayer.Play(this.ball.AuSource, this.settings.FlagSound);
                // The ball gets a tiny down-left velocity and the flag collider is disabled, so
                // the flag is hit only once and later ground contacts no longer set isGroundTouch.
                this.ball.RigidBall.velocity = new Vector2(-0.1f, -0.1f);
                this.ball.Trails.emit = false;
                this.levelManager.CurrentLevel.Flag.enabled = false;
                if (!this.isGroundTouch)             //ExtraCoins Chip-In
                {
                    this.ExtraCoinsEarn();
                }
            }
            else if(other.collider.name.Contains(STR_UP) || other.collider.name.Contains(STR_GROUND))
            {
                // The fall sound needs three things: at least BallSoundFrequency seconds since the
                // previous contact, a pre-contact velocity that is low enough vertically or fast
                // enough sideways, and the ball more than 0.5 units right of the level's start x.
                // Example: with a frequency of 0.3, two bounces 0.2 s apart give at most one
                // sound, because each contact resets the timer.
                if (this.timeNoFallSound >= this.settings.BallSoundFrequency)
                {
                    if (this.lastVelocity.y < this.settings.LessYVel || Mathf.Abs(this.lastVelocity.x) > this.settings.BiggerXVel)
                    {
                        if(this.ball.Position.x > this.levelManager.CurrentLevel.BallPos.x + 0.5f)
                        {
                            auPlayer.Play(this.ball.AuSource, this.settings.FallSound);
                        }
                    }
                }

                if (this.ball.Position != this.levelManager.CurrentLevel.BallPos && this.levelManager.CurrentLevel.Flag.enabled) //Check when wind blow ball in start position
                {
                    this.isGroundTouch = true;
                }

                // Reset on every up or ground contact, whether or not a sound played.
                this.timeNoFallSound = 0;
            }
        }

        public override void Stop()
        {
            // Clearing the flag means the next flight starts out counted as not having touched the
            // ground.
            this.isGroundTouch = false;
        }

        public override void OnCollisionExit2D(Collision2D coll)
        {
            this.canMeasure = true;
        }

        private void ExtraCoinsEarn()
        {
            // Shows "+N" with N taken from ball.CoinsChipIn, fully opaque, and resets the icon
            // material to white before the fade.
            this.TxtCoinsExtra.text = STR_PLUS + this.ball.CoinsChipIn;
            this.scSettings.ExtraCoinsTrans.gameObject.SetActive(true);
            this.TxtCoinsExtra.color = this.TxtCoinsExtra.color.SetAlpha(1f);
            this.settings.MatCoinsExtra.color = Color.white;

            BoxCollider2D flag = this.levelManager.CurrentLevel.Flag;
            Vector3 flagPos = this.levelManager.CurrentLevel.Flag.gameObject.transform.position;
            Vector3 endPos = new Vector3(flagPos.x, flagPos.y + 2, flagPos.z);
            float time = 1;

            // Example: a flag at y 3 with a local scale y of 2 starts the popup at y 4, and DOMove
            // carries it to y 5 over the same second in which the text and icon fade to alpha 0.
            this.scSettings.ExtraCoinsTrans.SetPos2D(new Vector3(flagPos.x, flagPos.y+ flag.transform.localScale.y / 2));
            this.asyncProcessor.StartCoroutine(Tools.ChangeColor(this.settings.MatCoinsExtra, this.settings.MatCoinsExtra.color.SetAlpha(0), time));
            this.asyncProcessor.StartCoroutine(Tools.ChangeColor(this.TxtCoinsExtra, this.TxtCoinsExtra.color.SetAlpha(0), time));

            this.scSettings.ExtraCoinsTrans.DOMove(endPos, time);
            // The coins are added at once; the animation only displays them.
            PrefsCenter.CoinsCount += this.ball.CoinsChipIn;                //Extra coins chip in
        }

        private IEnumerator WaitAndGround(float waitTime) //Reset isGroundTouch
        {
            yield return new WaitForSeconds(waitTime);
            this.isGroundTouch = false;
        }
    }
}
