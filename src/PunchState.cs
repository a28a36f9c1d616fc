/*
 * Base for cursor states: PunchCursor calls Start on entry, Update each tick and Stop on leaving.
 */
using UnityEngine;

namespace QuickGolf
{
	public abstract class PunchState
	{
		protected PunchCursor punchCursor;

		public PunchState(PunchCursor punchCursor)
		{
			this.punchCursor = punchCursor;

		}

		public abstract void Start();

		public abstract void Update();

		public virtual void Stop() {}
	}
}
