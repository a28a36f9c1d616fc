/*
 * Cursor state that hides the aiming holder on entry and does nothing per frame until it is
 * replaced.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class PunchStateNotShown : PunchState
	{
		public PunchStateNotShown(PunchCursor punchCursor) : base(punchCursor) { }

		override public void Update() { }

		public override void Start()
		{
			punchCursor.PunchDirHolder.gameObject.SetActive(false);
		}

		public class Factory : Factory<PunchStateNotShown> { }

	}
}
