// Helper of the plug-in stand-ins (no vendor counterpart): delivers their asynchronous answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginCallbacks : MonoBehaviour
{
	static PluginCallbacks runner;
	readonly List<Action> pending = new List<Action>();

	// Queues an answer; it runs in a later Update, after the calling code has returned.
	public static void Later(Action answer)
	{
		if (runner == null)
		{
			GameObject newObj = new GameObject();
			newObj.name = "PluginCallbacks";
			runner = newObj.AddComponent<PluginCallbacks>();
			DontDestroyOnLoad(newObj);
		}
		runner.pending.Add(answer);
	}

	void Update()
	{
		Action[] answers = pending.ToArray();
		pending.Clear();
		foreach (Action answer in answers)
		{
			answer();
		}
	}
}
