/*
 * Relays Unity's 2D trigger and collision messages from the ball's GameObject to static events,
 * which Ball subscribes to and forwards to its current state.
 */
using UnityEngine;

namespace QuickGolf
{
    public class BallHooks : MonoBehaviour
    {
        public delegate void BallHooksCollider(Collider2D other);
        public static event BallHooksCollider TriggerEnter2D;

        public delegate void BallHooksCollision(Collision2D other);
        public static event BallHooksCollision CollisionEnter2D;
        public static event BallHooksCollision CollisionExit2D;
        
        
        public void OnTriggerEnter2D(Collider2D other)
        {
            TriggerEnter2D.Invoke(other);
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            CollisionEnter2D.Invoke(coll);
        }

        void OnCollisionExit2D(Collision2D coll)
        {
            CollisionExit2D.Invoke(coll);
        }
    }
}
