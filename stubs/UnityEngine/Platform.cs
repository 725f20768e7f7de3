// Stand-in for the Unity engine: the platform (SystemInfo, QualitySettings, the Android bridge,
// the on-screen keyboard) and physics' values (PhysicsStep.cs moves the bodies and reports contacts).
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }

	public static class QualitySettings
	{
		static int level = (int)QualityLevel.Fantastic;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, Enum.GetValues(typeof(QualityLevel)).Length - 1); }
	}

	public static class SystemInfo
	{
		/// <summary>A hash of the machine's id (/etc/machine-id, else its name), the same on every run.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" }.Where(File.Exists).Select(f => File.ReadAllText(f).Trim()).FirstOrDefault() ?? Environment.MachineName;
				using (var sha = SHA1.Create()) return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(id))).Replace("-", "").ToLowerInvariant();
			}
		}
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	/// <summary>The on-screen keyboard of touch devices; this player has none.</summary>
	public sealed class TouchScreenKeyboard { }

	/// <summary>The Java class bridge of Android: there is no Java here, so each call is logged and gives the type's default.</summary>
	public class AndroidJavaObject
	{
		internal readonly string javaName;
		internal AndroidJavaObject(string name, bool isClass) { javaName = name; }
		public AndroidJavaObject(string className, params object[] args)
		{
			javaName = className;
			Debug.Log("AndroidJavaObject new " + className + "(" + Args(args) + ")");
		}
		internal static string Args(object[] args) { return args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())); }
		internal static T Result<T>(string what)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(what, false) : default(T);
		}
		public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject " + javaName + "." + methodName + "(" + Args(args) + ")"); }
		public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Result<T>(javaName + "." + methodName + "()"); }
		public T GetStatic<T>(string fieldName) { Debug.Log("AndroidJavaObject " + javaName + "." + fieldName); return Result<T>(javaName + "." + fieldName); }
		public T CallStatic<T>(string methodName, params object[] args) { Call(methodName, args); return Result<T>(javaName + "." + methodName + "()"); }
		public override string ToString() { return javaName; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { Debug.Log("AndroidJavaClass " + className); }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	/// <summary>Holds its motion values; AddForce changes the velocity as one physics step of that force would.</summary>
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public void AddForce(float x, float y, float z) { velocity += new Vector3(x, y, z) * (Time.fixedDeltaTime / mass); }
	}

	/// <summary>What OnCollisionEnter gets (sent by PhysicsStep).</summary>
	public class Collision
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
}
