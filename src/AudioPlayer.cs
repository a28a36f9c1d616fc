using UnityEngine;

namespace QuickGolf
{
    public class AudioPlayer
    {
        public void Play(AudioSource source, AudioClipHolder clip)
        {
            if (PrefsCenter.IsSoundOn)
            {
                source.PlayOneShot(clip.Sound, clip.Volume);
            }
        }
    }
}
