// Stand-in for the game engine: UnityEngine.Input. Nothing is read from a device: the host (player)
// sets the input through the methods under "Host API" between frames.
//
// Host API:
//   Input.SetMousePosition(Vector3)      where the pointer is (screen pixels, origin bottom-left)
//   Input.SetMouseButton(int, bool)      press (true) or release (false) mouse button 0, 1 or 2
//   Input.SetKey(KeyCode, bool)          press or release a key
//   Input.SetTouches(params Touch[])     the touches from now on (kept until set again; empty = none)
//   Input.Reset()                        nothing held, no touches, pointer at (0, 0, 0)
//
// A press or release counts for GetMouseButtonDown/Up, GetButtonDown/Up and GetKeyDown/Up during the
// first frame that reads input after it was set (the frame is told by Time.frameCount); a button pressed
// and released before that frame still reads as held in it.
// The button "Fire1" is mouse button 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		static readonly object s_Lock = new object();
		static Vector3 s_MousePosition;
		static Touch[] s_Touches = new Touch[0];

		// Held state, and events waiting for the next frame / seen in the current frame.
		static readonly HashSet<int> s_Held = new HashSet<int>();
		static readonly HashSet<int> s_PendingDown = new HashSet<int>();
		static readonly HashSet<int> s_PendingUp = new HashSet<int>();
		static readonly HashSet<int> s_FrameDown = new HashSet<int>();
		static readonly HashSet<int> s_FrameUp = new HashSet<int>();
		static int s_Frame = int.MinValue;

		// Mouse buttons are kept as KeyCode.Mouse0 + button.
		static int MouseCode(int button) { return (int)KeyCode.Mouse0 + button; }

		// Callers hold s_Lock. On the first read in a new frame, the waiting events become that frame's events.
		static void Sync()
		{
			int frame = Time.frameCount;
			if (frame == s_Frame) return;
			s_Frame = frame;
			s_FrameDown.Clear();
			s_FrameUp.Clear();
			s_FrameDown.UnionWith(s_PendingDown);
			s_FrameUp.UnionWith(s_PendingUp);
			s_PendingDown.Clear();
			s_PendingUp.Clear();
		}

		static bool Held(int code) { lock (s_Lock) { Sync(); return s_Held.Contains(code) || s_FrameDown.Contains(code); } }
		static bool Down(int code) { lock (s_Lock) { Sync(); return s_FrameDown.Contains(code); } }
		static bool Up(int code) { lock (s_Lock) { Sync(); return s_FrameUp.Contains(code); } }

		static void Set(int code, bool pressed)
		{
			lock (s_Lock)
			{
				if (pressed) { if (s_Held.Add(code)) s_PendingDown.Add(code); }
				else { if (s_Held.Remove(code)) s_PendingUp.Add(code); }
			}
		}

		// ---- Host API ----

		public static void SetMousePosition(Vector3 position) { lock (s_Lock) { s_MousePosition = position; } }
		public static void SetMouseButton(int button, bool pressed) { Set(MouseCode(button), pressed); }
		public static void SetKey(KeyCode key, bool pressed) { Set((int)key, pressed); }
		public static void SetTouches(params Touch[] touches) { lock (s_Lock) { s_Touches = touches ?? new Touch[0]; } }

		public static void Reset()
		{
			lock (s_Lock)
			{
				s_MousePosition = Vector3.zero;
				s_Touches = new Touch[0];
				s_Held.Clear();
				s_PendingDown.Clear();
				s_PendingUp.Clear();
				s_FrameDown.Clear();
				s_FrameUp.Clear();
				s_Frame = int.MinValue;
			}
		}

		// ---- Engine API ----

		public static Vector3 mousePosition { get { lock (s_Lock) { return s_MousePosition; } } }

		public static bool GetMouseButton(int button) { return Held(MouseCode(button)); }
		public static bool GetMouseButtonDown(int button) { return Down(MouseCode(button)); }
		public static bool GetMouseButtonUp(int button) { return Up(MouseCode(button)); }

		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && GetMouseButton(0); }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && GetMouseButtonUp(0); }

		public static bool GetKey(KeyCode key) { return Held((int)key); }
		public static bool GetKeyDown(KeyCode key) { return Down((int)key); }
		public static bool GetKeyUp(KeyCode key) { return Up((int)key); }

		public static int touchCount { get { lock (s_Lock) { return s_Touches.Length; } } }
		public static Touch GetTouch(int index) { lock (s_Lock) { return s_Touches[index]; } }
		public static Touch[] touches { get { lock (s_Lock) { return (Touch[])s_Touches.Clone(); } } }
	}

	public struct Touch
	{
		public Touch(int fingerId, TouchPhase phase, Vector2 position, Vector2 deltaPosition, int tapCount)
		{
			this.fingerId = fingerId;
			this.phase = phase;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.tapCount = tapCount;
		}

		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}
}
