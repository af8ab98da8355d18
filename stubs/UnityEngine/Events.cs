// Stand-in for the Unity engine's events: UnityAction delegates and UnityEvent with runtime listeners only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Runtime listeners: not serialized, so a cloned event starts without them.
		[NonSerialized] private List<Delegate> m_Calls;

		internal List<Delegate> calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

		public void RemoveAllListeners()
		{
			calls.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }

		public void Invoke()
		{
			foreach (Delegate call in calls.ToArray()) ((UnityAction)call)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in calls.ToArray()) ((UnityAction<T0>)call)(arg0);
		}
	}
}
