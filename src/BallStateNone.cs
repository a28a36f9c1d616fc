/*
 * Idle state in which the ball does nothing; IEStop in BallStateDead switches the ball to it.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class BallStateNone : BallState
    {
        public BallStateNone( Ball ball)
            : base(ball)
        {
        }

        public override void Start()
        {
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
        }


        /// <summary>
        /// A Zenject factory type for creating this state.
        /// </summary>
        public class Factory : Factory<BallStateNone> { }
    }
}
