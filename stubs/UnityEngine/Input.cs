// Stands in for UnityEngine.Input, Touch and TouchPhase: keys, touches and acceleration fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
		public float deltaTime { get; set; }
	}

	public class Input
	{
		static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();  // fed, not yet seen by a frame
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Holding = new HashSet<KeyCode>();  // kept down by the host until released
		static Touch[] s_Touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }

		public static Vector3 acceleration { get; set; }

		// Host: GetKeyDown and GetKey are true during the next frame, GetKeyUp during the frame after.
		public static void PressKey(KeyCode key)
		{
			s_Pressed.Add(key);
		}

		// Host: the touches seen until the next call; no argument clears them.
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		internal static void BeginFrame()
		{
			foreach (KeyCode k in s_Pressed) {
				s_Down.Add(k);
				s_Held.Add(k);
			}
			s_Pressed.Clear();
		}

		// The key goes down at the next frame and stays down until ReleaseKey.
		public static void HoldKey(KeyCode key)
		{
			s_Pressed.Add(key);
			s_Holding.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			s_Holding.Remove(key);
		}

		internal static void EndFrame()
		{
			s_Up.Clear();
			s_Up.UnionWith(s_Held);
			s_Up.ExceptWith(s_Holding);
			s_Down.Clear();
			s_Held.IntersectWith(s_Holding);
		}

		internal static void ResetState()
		{
			s_Pressed.Clear();
			s_Down.Clear();
			s_Held.Clear();
			s_Up.Clear();
			s_Holding.Clear();
			s_Touches = new Touch[0];
			acceleration = default(Vector3);
		}
	}
}
