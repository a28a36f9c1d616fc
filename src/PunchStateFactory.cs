/*
 * Turns a PunchStates value into a new state object through the matching Zenject factory, so every
 * ChangeState gets a fresh instance with its own fields.
 */
using ModestTree;

namespace QuickGolf
{
	public class PunchStateFactory
	{
		private readonly PunchStatePower.Factory punchStateFact;
		private readonly PunchStateRotate.Factory punchStateRotateFact;
		private readonly PunchStateNotShown.Factory punchStateNotShownFact;

		public PunchStateFactory(PunchStatePower.Factory punchStateFact, PunchStateRotate.Factory punchStateRotateFact, 
			PunchStateNotShown.Factory punchStateNotShownFact)
		{
			this.punchStateFact = punchStateFact;
			this.punchStateRotateFact = punchStateRotateFact;
			this.punchStateNotShownFact = punchStateNotShownFact;

		}

		public PunchState Create(PunchStates state, params object[] constructorArgs)
		{
			switch (state)
			{
				case PunchStates.Power:
					return punchStateFact.Create();
				case PunchStates.Rotate:
					return punchStateRotateFact.Create();
				case PunchStates.NotShown:
					return punchStateNotShownFact.Create();
			}
			// Any value without a case lands here: the assertion fires and the caller gets null.
			Assert.That(false);
			return null;
		}
	}
}
