// Stand-in for the Unity engine's Input: mouse button 0 and key presses set by the host (SetMouse, PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public sealed class Input
	{
		private static Vector3 s_mousePosition;
		private static bool s_pressed;
		private static bool s_down;
		private static bool s_up;
		private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButton(int button) { return button == 0 && s_pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		// Host: move the pointer and set button 0; a press or release shows during the next frame.
		public static void SetMouse(Vector3 screenPosition, bool pressed)
		{
			s_mousePosition = screenPosition;
			if (pressed && !s_pressed) s_down = true;
			if (!pressed && s_pressed) s_up = true;
			s_pressed = pressed;
		}

		// Host: GetKeyDown(key) is true during the next frame.
		public static void PressKey(KeyCode key)
		{
			s_keysDown.Add(key);
		}

		// End of frame: down/up flags last one frame.
		internal static void NextFrame()
		{
			s_down = false;
			s_up = false;
			s_keysDown.Clear();
		}

		internal static void Clear()
		{
			NextFrame();
			s_pressed = false;
			s_mousePosition = new Vector3(0f, 0f, 0f);
		}
	}
}
