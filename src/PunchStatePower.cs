/*
 * Animates the power meter: every Interval seconds one dot changes. Dots light from first to last,
 * then fade from last back to first, and the cycle repeats. PowerCoeff follows the dot that just
 * changed.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class PunchStatePower : PunchState
	{
		[Serializable]
		public class Settings
		{
			[Tooltip("Alpha channel of selected dot color during power animation")]
			[Range(0f, 1f)]
			[SerializeField] private float alphaSelectedDot;
			[Tooltip("Interval between dots blinking during power animation")]
			[SerializeField] private float interval;

			public float AlphaSelectedCursorDot { get { return alphaSelectedDot; } }
			public float Interval { get { return interval; } }
		}

		private readonly Settings settings;
		private bool isPowerUp;
		private int punchDotsCount;
		private float nextTime;

		public PunchStatePower(PunchCursor punchCursor, Settings settings) : base(punchCursor)
		{
			this.settings = settings;
		}

		public override void Start()
		{
			isPowerUp = true;
			punchDotsCount = punchCursor.CursorDots.Count;
		}

		override public void Update()
		{
			if (Time.time >= nextTime)
			{
				// Scheduled from this tick's time; nextTime starts at 0, so the first Update steps
				// at once.
				nextTime = Time.time + settings.Interval;
				AnimPower();
			}
		}

		/// <summary>
		/// With 3 faded dots, ticks light dots 0, 1, 2 (PowerCoeff 1, 2, 3), one tick only flips
		/// direction, then dots 2, 1, 0 fade (PowerCoeff 3, 2, 1), and one more tick flips back.
		/// </summary>
		private void AnimPower()
		{
			if (isPowerUp)
			{
				int setAlphaFlag = 0;
				for (int i = 0; i < punchDotsCount; i++)
				{
					SpriteRenderer sr = punchCursor.CursorDots[i];
					if (sr.color.a != settings.AlphaSelectedCursorDot)
					{
						setAlphaFlag++;
						sr.SetColorAlpha(settings.AlphaSelectedCursorDot);
						punchCursor.PowerCoeff = i + 1;
						return;
					}
				}
				// Reached only when no dot needed changing, so this tick just reverses direction.
				if (setAlphaFlag == 0)
				{
					isPowerUp = false;
				}
			}
			else if (!isPowerUp)
			{
				int setAlphaFlag = 0;
				for (int i = punchDotsCount - 1; i >= 0; i--)
				{
					SpriteRenderer sr = punchCursor.CursorDots[i];
					if (sr.color.a != punchCursor.DotOpacity)
					{
						setAlphaFlag++;
						sr.SetColorAlpha(punchCursor.DotOpacity);
						punchCursor.PowerCoeff = i + 1;
						return;
					}
				}
				if (setAlphaFlag == 0)
				{
					isPowerUp = true;
				}
			}
		}

		public class Factory : Factory<PunchStatePower> { }

	}
}
