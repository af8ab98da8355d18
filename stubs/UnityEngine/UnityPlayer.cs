// Stand-in for the Unity player loop (host-facing, not Unity API): frames, activation, destruction, reset.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class UnityPlayer
	{
		// Fixed unscaled duration of one frame.
		public static float frameTime = 1f / 30f;

		internal static readonly List<GameObject> s_objects = new List<GameObject>();		// scene objects
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();	// awoken behaviours
		internal static readonly List<(Object obj, double due)> s_destroyQueue = new List<(Object, double)>();

		// One frame: clock, pending Starts, Update, coroutines, LateUpdate, end of frame (destroys, scene load), input.
		public static void Frame()
		{
			// The clock moves by the fixed frameTime times timeScale on every frame, unlike Unity,
			// where deltaTime is measured from the real time that has passed.
			Time.Advance(frameTime);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			MonoBehaviour[] behaviours = s_behaviours.ToArray();
			// The frame has no FixedUpdate or physics step, unlike Unity's player loop, which runs
			// them before Update.
			foreach (MonoBehaviour b in behaviours)
				if (!b.m_destroyed && !b.m_started && b.isActiveAndEnabled)
				{
					b.m_started = true;
					b.Send(MonoBehaviour.Message.Start);
				}
			foreach (MonoBehaviour b in behaviours)
				if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled) b.Send(MonoBehaviour.Message.Update);
			Coroutine.ResumeAll();
			foreach (MonoBehaviour b in behaviours)
				if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled) b.Send(MonoBehaviour.Message.LateUpdate);
			EndOfFrame();
			Input.NextFrame();
		}

		// Runs frames until that much game time has passed.
		public static void Run(float seconds)
		{
			double end = Time.s_time + seconds - 1e-6;
			while (Time.s_time < end && frameTime * Time.s_timeScale > 0f) Frame();
		}

		// Destroys every scene object without messages and clears the loop, scene load, input and Resources cache; Time.time = 0.
		public static void Reset()
		{
			Coroutine.s_running.Clear();
			foreach (GameObject go in s_objects.ToArray()) MarkDestroyed(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_destroyQueue.Clear();
			SceneManager.s_pending = null;
			SceneManager.s_active = default(Scene);
			Input.Clear();
			Resources.s_cache.Clear();
			Time.s_time = 0;
			Time.s_frameCount = 0;
			Time.s_timeScale = 1f;
			Time.s_deltaTime = frameTime;
		}

		static void EndOfFrame()
		{
			foreach ((Object obj, double due) entry in s_destroyQueue.ToArray())
				if (entry.due <= Time.s_time + 1e-6)
				{
					s_destroyQueue.Remove(entry);
					DestroyNow(entry.obj);
				}
			string scene = SceneManager.s_pending;
			if (scene != null)
			{
				SceneManager.s_pending = null;
				foreach (GameObject go in s_objects.ToArray())
					if (!go.m_destroyed && !go.m_persistent && (object)go.m_transform.m_parent == null) DestroyNow(go);
				SceneManager.Loaded(scene);
			}
			s_objects.RemoveAll(go => go.m_destroyed);
		}

		// Called after go's own or a parent's active state (or parent) changed.
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.m_asset || go.m_destroyed) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		// Awake + OnEnable depth first over an object that became active in the hierarchy.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) return;
				if (c is MonoBehaviour mb && !mb.m_destroyed) mb.Wake();
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf && go.activeInHierarchy && !child.m_destroyed) Activate(child.m_gameObject);
		}

		// OnDisable over an object that became inactive; its coroutines stop.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed)
				{
					Coroutine.StopAll(mb);
					mb.Disable();
				}
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf) Deactivate(child.m_gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				if (!go.m_asset && go.activeInHierarchy) Deactivate(go);
				if (!go.m_asset) SendDestroy(go);
				if ((object)go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
				MarkDestroyed(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					Coroutine.StopAll(mb);
					mb.Disable();
					if (mb.m_awoken) mb.Send(MonoBehaviour.Message.OnDestroy);
				}
				c.m_gameObject.m_components.Remove(c);
				c.m_destroyed = true;
			}
			else if (!(obj is Component)) obj.m_destroyed = true;
		}

		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) mb.Send(MonoBehaviour.Message.OnDestroy);
			foreach (Transform child in go.m_transform.m_children.ToArray()) SendDestroy(child.m_gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components)
			{
				if (c is MonoBehaviour mb) Coroutine.StopAll(mb);
				c.m_destroyed = true;
			}
			foreach (Transform child in go.m_transform.m_children) MarkDestroyed(child.m_gameObject);
		}

		/// <summary>
		/// Errors and exceptions only go to standard error here, unlike Unity, which sends them to
		/// its log and console.
		/// </summary>
		internal static void LogError(string message) { Console.Error.WriteLine(message); }
		internal static void LogException(Exception e) { Console.Error.WriteLine(e); }
	}
}
