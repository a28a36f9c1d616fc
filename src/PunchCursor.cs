/*
 * Runs the aiming cursor as a state machine driven by Zenject. Initialize gathers the dot sprites
 * and enters NotShown, then Tick passes every frame to the current state. ChangeState stops the
 * old state, asks the factory for a fresh one and starts it. States share this object to read the
 * dots, the holder and the faded opacity, and to write PowerCoeff. Initialize has to run before
 * Tick, because state stays null until the first ChangeState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class PunchCursor : ITickable, IInitializable
	{
		[Serializable]
		public class SceneObjSettings
		{
			[SerializeField] private GameObject punchDirHolder;

			public GameObject PunchDirHolder { get { return punchDirHolder; } }
		}

		[Serializable]
		public class Settings
		{
			[Tooltip("Opacity of the faded dot")]
			[Range(0f, 1f)]
			[SerializeField] private float dotOpacity;

			public float DotOpacity { get { return dotOpacity; } }
		}

		private readonly SceneObjSettings scSettings;
		private readonly Settings settings;
		private readonly PunchStateFactory stateFactory;
		private PunchState state;
		private PunchStates currentState;

		private Transform lastCursorDot;
		private List<SpriteRenderer> cursorDots = new List<SpriteRenderer>();

		public PunchCursor(SceneObjSettings scSettings, Settings settings, PunchStateFactory stateFactory)
		{
			this.scSettings = scSettings;
			this.settings = settings;
			this.stateFactory = stateFactory;
		}

		public int PowerCoeff { get; set; }
		public Transform PunchDirHolder { get { return scSettings.PunchDirHolder.transform; } }

		public List<SpriteRenderer> CursorDots { get { return cursorDots; } }

		public PunchStates CurrentState { get { return currentState; } }

		public Transform LastCursorDot { get { return lastCursorDot; } }

		public float DotOpacity { get { return settings.DotOpacity; } }

		public void Initialize()
		{
			// Enumerating a Transform yields its direct children, so the dots are the children of
			// the holder's first child, in hierarchy order.
			foreach (Transform trans in scSettings.PunchDirHolder.transform.GetChild(0))
			{
				cursorDots.Add(trans.GetComponent<SpriteRenderer>());
			}
			ChangeState(PunchStates.NotShown);
			// Takes the last entry in that order; an empty dot list makes this index -1 and
			// throws.
			lastCursorDot = cursorDots[cursorDots.Count - 1].transform;
		}

		public void Tick()
		{
			state.Update();
		}

		public void ChangeState(PunchStates state, params object[] constructorArgs)
		{
			if (this.state != null) this.state.Stop();
			currentState = state;
			this.state = stateFactory.Create(state, constructorArgs);
			this.state.Start();
		}


	}
}
