using UnityEngine;

namespace VELBEVEX.Utility
{
    /// <summary>
    /// Sits on an animation's object, whose sound sources play with it; OnStopSoundAll stops every
    /// source under it, for example when the animation is skipped.
    /// </summary>
    public class SoundHelper : MonoBehaviour
    {
        public void OnStopSoundAll()
        {
            foreach (var source in GetComponentsInChildren<AudioSource>())
            {
                source.Stop();
            }
        }
    }
}
