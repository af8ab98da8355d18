// Stand-in for the Unity engine's MonoBehaviour: messages found by name (most-derived, private allowed) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal enum Message { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy }

		static readonly Dictionary<Type, MethodInfo[]> s_messages = new Dictionary<Type, MethodInfo[]>();

		internal bool m_awoken;
		internal bool m_onEnabled;	// OnEnable ran and OnDisable has not
		internal bool m_started;

		// Runs synchronously up to the first yield; refused (null) when the GameObject is inactive.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (m_destroyed || m_gameObject.m_asset || !m_gameObject.activeInHierarchy)
			{
				UnityPlayer.LogError("Coroutine couldn't be started because the game object '" + m_gameObject.m_name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(routine, this);
			Coroutine.s_running.Add(c);
			c.Step();
			return c;
		}

		internal void Send(Message message)
		{
			MethodInfo method = Messages(GetType())[(int)message];
			if (method == null) return;
			try { method.Invoke(this, null); }
			catch (TargetInvocationException e) { UnityPlayer.LogException(e.InnerException); }
		}

		static MethodInfo[] Messages(Type type)
		{
			if (s_messages.TryGetValue(type, out MethodInfo[] methods)) return methods;
			string[] names = Enum.GetNames(typeof(Message));
			methods = new MethodInfo[names.Length];
			for (int i = 0; i < names.Length; i++)
				for (Type t = type; methods[i] == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					methods[i] = t.GetMethod(names[i], BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return s_messages[type] = methods;
		}

		// Awake once, then OnEnable if enabled (the GameObject is active in a scene).
		internal void Wake()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				UnityPlayer.s_behaviours.Add(this);
				Send(Message.Awake);
			}
			if (m_enabled && !m_onEnabled && !m_destroyed && m_gameObject.activeInHierarchy)
			{
				m_onEnabled = true;
				Send(Message.OnEnable);
			}
		}

		internal void Disable()
		{
			if (!m_onEnabled) return;
			m_onEnabled = false;
			Send(Message.OnDisable);
		}

		internal override void EnabledChanged()
		{
			if (!m_awoken || m_destroyed || m_gameObject.m_asset || !m_gameObject.activeInHierarchy) return;
			if (m_enabled) Wake();
			else Disable();
		}
	}
}
