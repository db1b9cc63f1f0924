// Stand-in for the AndroidAudioBypass plug-in's BypassAudioSource: the device's sound player,
// printed as the clip index and volume.
using UnityEngine;

namespace AndroidAudioBypass
{
    public class BypassAudioSource : MonoBehaviour
    {
        public static BypassAudioSource instance;
        public float m_volume = 1f;

        void Awake()
        {
            instance = this;
        }

        public void Play(int clipIndex)
        {
            Engine.Log("sound " + clipIndex + " at " + m_volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
