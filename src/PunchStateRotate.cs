/*
 * Aiming state that places the direction holder on the ball and shows it with all dots faded. It
 * then swings the holder's z rotation back and forth between AngleEnd and AngleStart each frame
 * until Stop.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class PunchStateRotate : PunchState
	{
		[Serializable]
		public class Settings
		{
			[Tooltip("Start 'PunchDirHolder' angle")]
			[SerializeField] private float angleStart;
			[Tooltip("End 'PunchDirHolder' angle")]
			[SerializeField] private float angleEnd;
			[Tooltip("Speed  PunchDirHolder's rotation")]
			[SerializeField] private float rotateSpeed;

			public float AngleStart { get { return angleStart; } }
			public float AngleEnd { get { return angleEnd; } }
			public float RotateSpeed { get { return rotateSpeed; } }
		}

		private readonly Settings settings;
		private readonly Ball ball;
		private Transform punchDirHolder;
		private Quaternion qStart, qEnd;
		private bool canRotate;
		private float startTime;

		public PunchStateRotate(Settings settings, PunchCursor punchCursor, Ball ball) : base(punchCursor)
		{
			this.settings = settings;
			this.ball = ball;
			punchDirHolder = this.punchCursor.PunchDirHolder;
		}

		public override void Start()
		{
			// Both keep the holder's current x and y angles, so only z changes.
			qStart = Quaternion.Euler(punchDirHolder.eulerAngles.x, punchDirHolder.eulerAngles.y, settings.AngleStart);
			qEnd = Quaternion.Euler(punchDirHolder.eulerAngles.x, punchDirHolder.eulerAngles.y, settings.AngleEnd);
			punchDirHolder.SetPos2D(ball.Position);
			// Matches the first frame of the swing, whose blend factor is 1, so the holder does
			// not jump.
			punchDirHolder.SetAngleZ(settings.AngleEnd);
			punchDirHolder.gameObject.SetActive(true);
			foreach (SpriteRenderer sr in punchCursor.CursorDots) sr.SetColorAlpha(punchCursor.DotOpacity);
			canRotate = true;
		}

		private IEnumerator WaitAndRotateAllow(float waitTime)
		{
			yield return new WaitForSeconds(waitTime);
			canRotate = true;
		}

		override public void Update()
		{
			if (canRotate) AngleChange();
		}

		/// <summary>
		/// Freezing the swing leaves the holder at whatever angle it had reached.
		/// </summary>
		public override void Stop()
		{
			canRotate = false;
			startTime = 0;
		}

		private void AngleChange()
		{
			startTime += Time.deltaTime;
			// The factor (sin(t*RotateSpeed+π/2)+1)/2 starts at 1 (qEnd), reaches 0 (qStart) at
			// t=π/RotateSpeed and returns after 2π/RotateSpeed; with RotateSpeed 2 a full cycle
			// takes about 3.14 s.
			punchDirHolder.rotation = Quaternion.Lerp(qStart, qEnd, (Mathf.Sin(startTime * settings.RotateSpeed + Mathf.PI / 2f) + 1f) / 2f);
		}

		public class Factory : Factory<PunchStateRotate> { }
	}
}
