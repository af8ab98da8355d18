// Stand-in for the Unity engine's coroutines: YieldInstruction, WaitForSeconds, Coroutine and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> s_running = new List<Coroutine>();

		readonly IEnumerator m_routine;
		internal readonly MonoBehaviour m_owner;
		internal bool m_done;
		internal bool m_stopped;
		Coroutine m_waitFor;
		double m_resumeAt;
		int m_frame;
		readonly List<Coroutine> m_waiters = new List<Coroutine>();

		internal Coroutine(IEnumerator routine, MonoBehaviour owner) { m_routine = routine; m_owner = owner; }

		// Resumable in a later frame than its last yield, once its wait is over (a stopped inner coroutine never ends the wait).
		internal bool Ready => !m_done && m_frame < Time.s_frameCount
			&& ((object)m_waitFor == null ? Time.s_time + 1e-6 >= m_resumeAt : m_waitFor.m_done && !m_waitFor.m_stopped);

		// Runs to the next yield; when it ends, coroutines waiting on it resume at once.
		internal void Step()
		{
			m_waitFor = null;
			m_resumeAt = 0;
			bool more;
			try { more = m_routine.MoveNext(); }
			catch (Exception e) { UnityPlayer.LogException(e); more = false; }
			if (m_done) return;
			if (!more)
			{
				m_done = true;
				foreach (Coroutine waiter in m_waiters.ToArray())
					if (!waiter.m_done && waiter.m_waitFor == this) waiter.Step();
				return;
			}
			m_frame = Time.s_frameCount;
			object yielded = m_routine.Current;
			if (yielded is WaitForSeconds wait) m_resumeAt = Time.s_time + wait.m_Seconds;
			else if (yielded is Coroutine inner)
			{
				m_waitFor = inner;
				inner.m_waiters.Add(this);
			}
		}

		internal void Stop() { m_done = m_stopped = true; }

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_running)
				if (ReferenceEquals(c.m_owner, owner)) c.Stop();
		}

		internal static void ResumeAll()
		{
			foreach (Coroutine c in s_running.ToArray())
				if (c.Ready) c.Step();
			s_running.RemoveAll(c => c.m_done);
		}
	}
}
