// Stand-in for the Unity engine's audio: clips and sources keep play state by game time; no sound is output.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float m_Length = 1f;

		// For placeholder clips (named by the prefab loader).
		public AudioClip() { }

		public float length { get { return m_Length; } }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_audioClip;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private bool m_PlayOnAwake = true;
		[SerializeField] private float m_SpatialBlend;
		[SerializeField] private bool m_Loop;

		private bool m_played;
		private float m_startTime;

		public AudioClip clip { get { return m_audioClip; } set { m_audioClip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		// Played, not stopped, and looping or not yet past the clip's length.
		public bool isPlaying
		{
			get { return m_played && m_audioClip != null && (m_Loop || Time.time - m_startTime < m_audioClip.length); }
		}

		// Playback position in seconds (0 when not playing).
		public float time
		{
			get
			{
				if (!isPlaying) return 0f;
				float elapsed = Time.time - m_startTime;
				return m_Loop ? elapsed % m_audioClip.length : elapsed;
			}
		}

		public void Play()
		{
			m_played = true;
			m_startTime = Time.time;
		}

		public void Stop()
		{
			m_played = false;
		}
	}
}
