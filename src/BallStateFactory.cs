/*
 * Maps each BallStates value to its concrete BallState class. It builds that class through the
 * Zenject container, which injects dependencies and fills the remaining constructor parameters
 * from constructorArgs.
 */
using ModestTree;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class BallStateFactory
    {
        private readonly DiContainer container;

        public BallStateFactory(DiContainer container)
        {
            this.container = container;
        }

        public BallState Create(BallStates state, params object[] constructorArgs)
        {
            switch (state)
            {
                case BallStates.Dead:
                    return container.Instantiate<BallStateDead>(constructorArgs);
                case BallStates.Punched:
                    return container.Instantiate<BallStatePunched>(constructorArgs);
                case BallStates.Start:
                    return container.Instantiate<BallStateStart>(constructorArgs);
                case BallStates.None:
                    return container.Instantiate<BallStateNone>(constructorArgs);
            }

            // Any value without a case reaches this assertion and then returns null.
            Assert.That(false);
            return null;
        }
    }
}
