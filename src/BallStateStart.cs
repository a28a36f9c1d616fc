/*
 * Puts the ball back at the current level's start point, frozen, visible and without a trail,
 * ready for the next shot; Update and Stop do nothing.
 */
using UnityEngine;

namespace QuickGolf
{
    public class BallStateStart : BallState
    {
        LevelsManager levels;

        public BallStateStart(Ball ball, LevelsManager levels) : base(ball)
        {
            this.levels = levels;
        }

        public override void Start()
        {
            this.ball.RigidBall.simulated = false;
            this.ball.RigidBall.velocity = Vector2.zero;
            this.ball.Trails.emit = false;
            this.ball.Trails.Clear();
            this.ball.SetActive(true);

            Vector3 lvlBallPos = levels.CurrentLevel.BallPos;
            // The ball is placed half its radius above the level's BallPos, and the overlap marker
            // is moved to match.
            this.ball.TransBall.SetPos2D(new Vector2(lvlBallPos.x, lvlBallPos.y + this.ball.Radius / 2));
            this.ball.SceneSettings.BallOverlap.position = this.ball.Position;

            this.ball.AuSource.volume = 1;
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
        }
    }
}
