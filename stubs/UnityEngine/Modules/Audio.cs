// Stand-in for the engine's AudioSource (UnityEngine): keeps its settings and its playback position on
// the real clock (a clip that does not loop stops at its length); sounds nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_Position;      // seconds into the clip at m_Since
		float m_Since;         // Time.unscaledTime when m_Position was taken

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;

		float Length { get { return clip != null ? clip.length : 0f; } }
		float RawPosition { get { return m_Position + (Time.unscaledTime - m_Since); } }
		bool Ended { get { return !loop && RawPosition >= Length; } }

		public bool isPlaying { get { return m_Playing && clip != null && !Ended; } }

		public float time
		{
			get
			{
				if (!isPlaying) return 0f;
				float len = Length;
				return len > 0f ? RawPosition % len : 0f;
			}
			set
			{
				m_Position = value;
				m_Since = Time.unscaledTime;
			}
		}

		public void Play()
		{
			m_Playing = clip != null;
			m_Position = 0f;
			m_Since = Time.unscaledTime;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Position = 0f;
		}
	}
}
