// Stand-in for Unity's Input and KeyCode: keys pressed for the next frame and one touch, as the player sets them (PressKey,
// SetTouch, ReleaseTouch).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> pending_keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> frame_keys = new HashSet<KeyCode>();
		static bool touching;
		static Vector2 touch_position;

		public static bool multiTouchEnabled { get; set; }

		// Stand-in only: the key is down (and held) during the next frame only.
		public static void PressKey(KeyCode key)
		{
			pending_keys.Add(key);
		}

		// Stand-in only: one finger held at the position until ReleaseTouch.
		public static void SetTouch(Vector2 position)
		{
			touching = true;
			touch_position = position;
		}

		public static void ReleaseTouch()
		{
			touching = false;
		}

		internal static void BeginFrame()
		{
			frame_keys = pending_keys;
			pending_keys = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			frame_keys.Clear();
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return frame_keys.Contains(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return frame_keys.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return touching && button == 0;
		}

		public static Vector3 mousePosition
		{
			get { return touch_position; }
		}

		public static int touchCount
		{
			get { return touching ? 1 : 0; }
		}

		public static Touch[] touches
		{
			get { return touching ? new[] { new Touch { position = touch_position } } : new Touch[0]; }
		}
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27
	}
}
