// Stand-in for the engine's video player (UnityEngine.Video): VideoPlayer, VideoClip, VideoSource. There is
// no decoder: whatever the source, the player prepares at once and plays a blank placeholder video of
// PlaceholderFrames frames at PlaceholderFrameRate on the real clock, then stops at its end.
namespace UnityEngine.Video
{
	public enum VideoSource { VideoClip = 0, Url = 1 }

	public class VideoClip : Object
	{
	}

	public class VideoPlayer : Behaviour
	{
		public delegate void ErrorEventHandler(VideoPlayer source, string message);

		const ulong PlaceholderFrames = 30;
		const float PlaceholderFrameRate = 30f;

		bool m_Prepared, m_Playing, m_Paused;
		float m_Position;      // seconds into the video at m_Since
		float m_Since;         // Time.unscaledTime when m_Position was taken, while running
		Texture m_Texture;

		public VideoSource source { get; set; }
		public string url { get; set; } = "";
		public bool skipOnDrop { get; set; } = true;
		public bool canStep { get { return m_Prepared; } }
		public bool canSetSkipOnDrop { get { return true; } }

		public event ErrorEventHandler errorReceived;

		public bool isPrepared { get { return m_Prepared; } }
		public ulong frameCount { get { return m_Prepared ? PlaceholderFrames : 0; } }
		public Texture texture { get { return m_Prepared ? m_Texture : null; } }

		float Position
		{
			get
			{
				float p = m_Playing && !m_Paused ? m_Position + (Time.unscaledTime - m_Since) : m_Position;
				return System.Math.Min(p, PlaceholderFrames / PlaceholderFrameRate);
			}
		}

		public bool isPlaying { get { return m_Playing && !m_Paused && (ulong)frame < PlaceholderFrames; } }

		// The current frame: -1 before anything is shown, PlaceholderFrames once the end is reached.
		public long frame { get { return m_Prepared && (m_Playing || m_Position > 0f) ? (long)(Position * PlaceholderFrameRate) : -1; } }

		public void Prepare()
		{
			if (m_Prepared) return;
			m_Prepared = true;
			m_Texture = new Texture2D(System.Math.Max(1, Screen.width), System.Math.Max(1, Screen.height));
		}

		public void Play()
		{
			Prepare();
			if (isPlaying) return;
			if (!m_Paused) m_Position = 0f;
			m_Playing = true;
			m_Paused = false;
			m_Since = Time.unscaledTime;
		}

		public void Pause()
		{
			if (!m_Playing || m_Paused) return;
			m_Position = Position;
			m_Paused = true;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Position = 0f;
		}
	}
}
