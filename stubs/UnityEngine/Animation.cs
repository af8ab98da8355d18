// Stand-in for the Unity engine's legacy Animation: named clip states played by game time (nothing is animated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; } = 0.5f;
	}

	[Serializable]
	public sealed class AnimationState
	{
		[SerializeField] internal string name;
		[SerializeField] internal AnimationClip clip;
		public float speed { get; set; } = 1f;
	}

	public class Animation : Behaviour
	{
		[SerializeField] private AnimationClip m_Animation;
		[SerializeField] private List<AnimationState> m_States = new List<AnimationState>();
		private AnimationState m_playing;
		private double m_playStart;

		public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }

		public AnimationState this[string name] => m_States.Find(s => s.name == name);

		// Playing until clip.length / speed of game time has passed since Play.
		public bool isPlaying => m_playing != null && m_playing.clip != null
			&& Time.s_time - m_playStart < m_playing.clip.length / m_playing.speed - 1e-6;

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState { name = newName, clip = clip });
		}

		// Plays the named state and makes its clip the current clip.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			m_Animation = state.clip;
			m_playing = state;
			m_playStart = Time.s_time;
			return true;
		}

		// Plays the current (default) clip.
		public bool Play()
		{
			if (m_Animation == null) return false;
			AnimationState state = m_States.Find(s => s.clip == m_Animation);
			if (state == null) m_States.Add(state = new AnimationState { name = m_Animation.name, clip = m_Animation });
			return Play(state.name);
		}

		public void CrossFade(string animation) { Play(animation); }

		public void Stop() { m_playing = null; }
	}
}
