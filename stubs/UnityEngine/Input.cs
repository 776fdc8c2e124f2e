// Stand-in for Unity's Input (mouse, touches on phone platforms, keys), set by the host one frame at a time, and the OnMouse messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, R = 114, LeftShift = 304 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		internal static Vector3? pressAt;
		internal static KeyCode[] holdNext = new KeyCode[0];
		static bool down, up, pressing;
		static Touch[] touchList = new Touch[0];
		static List<KeyCode> held = new List<KeyCode>(), heldBefore = new List<KeyCode>();
		static GameObject hover, pressed;

		/// <summary>
		/// Here the position is set only when a press comes in; Unity tracks the pointer every
		/// frame.
		/// </summary>
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return touchList; } }
		public static int touchCount { get { return touchList.Length; } }
		/// <summary>
		/// Only button 0 ever reports here; Unity reports the other buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldBefore.Contains(key); }

		internal static void Clear()
		{
			pressAt = null; holdNext = new KeyCode[0];
			down = up = pressing = false;
			touchList = new Touch[0];
			held.Clear(); heldBefore.Clear();
			hover = pressed = null;
			mousePosition = Vector3.zero;
		}

		internal static void NextFrame()
		{
			bool phone = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			up = pressing;
			down = pressAt.HasValue;
			pressing = down;
			if (down) mousePosition = pressAt.Value;
			pressAt = null;
			touchList = phone && (down || up) ? new[] { new Touch { position = mousePosition, phase = down ? TouchPhase.Began : TouchPhase.Ended } } : new Touch[0];
			heldBefore = held;
			held = new List<KeyCode>(holdNext);
			holdNext = new KeyCode[0];
		}

		/// <summary>
		/// Only enter, exit, down and up are sent; Unity also sends OnMouseOver, OnMouseDrag and
		/// OnMouseUpAsButton.
		/// </summary>
		internal static void SendMouseEvents()
		{
			Camera camera = Camera.main;
			RaycastHit hit;
			GameObject over = camera != null && Physics.Raycast(camera.ScreenPointToRay(mousePosition), out hit) ? hit.collider.gameObject : null;
			if (over != hover)
			{
				if (hover) hover.SendMessage("OnMouseExit");
				hover = over;
				if (over) over.SendMessage("OnMouseEnter");
			}
			if (down && over) (pressed = over).SendMessage("OnMouseDown");
			if (up && pressed) { pressed.SendMessage("OnMouseUp"); pressed = null; }
		}
	}
}
