/*
 * Inspector-set pair of an audio clip and its playback volume, exposed read-only.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
	[Serializable]
	public class AudioClipHolder
	{
		[SerializeField]
		private AudioClip sound;
		[Range(0f, 1f)]
		[SerializeField]
		private float volume;

		public AudioClip Sound { get { return sound; } }
		public float Volume { get { return volume; } }
	}
}
