// Stand-in for the Unity engine: Input, fed by the host. A key pressed with Input.Press is "down"
// in the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		JoystickButton0 = 330, JoystickButton1 = 331
	}

	/// <summary>There is no gyro here: the attitude stays at rest.</summary>
	public class Gyroscope { public bool enabled; public Quaternion attitude { get { return Quaternion.identity; } } }

	public static class Input
	{
		static readonly List<KeyCode> queued = new List<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly Gyroscope gyroscope = new Gyroscope();

		/// <summary>The host presses a key; it is down during the next frame.</summary>
		public static void Press(KeyCode key) { queued.Add(key); }
		internal static void Reset() { queued.Clear(); down.Clear(); }
		internal static void BeginFrame()
		{
			down.Clear();
			foreach (KeyCode k in queued) down.Add(k);
			queued.Clear();
		}
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static Gyroscope gyro { get { return gyroscope; } }
	}
}
