/*
 * Base class for ball states: Ball calls Start and Stop around each switch, Update every tick, and
 * the physics hooks as messages arrive.
 */
using UnityEngine;

namespace QuickGolf
{
    public abstract class BallState
    {
        protected Ball ball;

        public BallState(Ball ball)
        {
            this.ball = ball;
        }

        /// <summary>
        /// Hooks default to doing nothing, so subclasses override only what they need.
        /// </summary>
        public virtual void Start() { }

        public virtual void Stop() { }

        public virtual void OnTriggerEnter2D(Collider2D other) { }

        public virtual void OnCollisionEnter2D(Collision2D other) { }

        public virtual void OnCollisionExit2D(Collision2D other) { }

        public abstract void Update();
    }
}
