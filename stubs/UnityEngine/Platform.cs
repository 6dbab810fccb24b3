// Stand-in for Unity 4's Time, Input, Gyroscope, Screen, Debug, SystemInfo, LayerMask, Ray and
// RaycastHit (UnityEngine): fixed frame time (1/30 s), keys and the mouse button pressed through
// Engine.PressKey / Engine.PressMouse, a 640x960 screen, log lines on standard error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Time
	{
		internal const float FrameDelta = 1f / 30f;
		internal static double s_time;
		internal static double s_fixedTime;
		internal static int s_frameCount;
		internal static bool s_inFixed;

		public static float time
		{
			get { return (float)(s_inFixed ? s_fixedTime : s_time); }
		}

		public static float deltaTime
		{
			// deltaTime is a fixed 1/30 s per frame here and never scaled by timeScale, whereas
			// Unity measures each frame and scales it.
			get { return s_inFixed ? fixedDeltaTime : FrameDelta; }
		}

		public static float fixedDeltaTime { get; set; }

		public static float fixedTime
		{
			get { return (float)s_fixedTime; }
		}

		public static float realtimeSinceStartup
		{
			// This gives the stepped game time, not wall-clock time as in Unity.
			get { return (float)s_time; }
		}

		public static int frameCount
		{
			get { return s_frameCount; }
		}

		public static float timeScale { get; set; }

		static Time()
		{
			Reset();
		}

		internal static void Reset()
		{
			s_time = s_fixedTime = 0;
			s_frameCount = 0;
			s_inFixed = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public sealed class Gyroscope
	{
		public bool enabled { get; set; }

		public Quaternion attitude
		{
			// This is always the identity rotation, unlike Unity, which reports the device's
			// orientation.
			get { return Quaternion.identity; }
		}
	}

	public sealed class Input
	{
		static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();	// pressed for the next frame
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static Gyroscope s_gyro = new Gyroscope();
		static bool s_mousePressed, s_mouseDown;		// the left button (a touch), for the next / this frame
		static string s_guiPressed;
		internal static string s_guiButton;			// the GUILayout.Button the press lands on this frame

		internal static void Press(KeyCode k)
		{
			s_pressed.Add(k);
		}

		internal static void PressMouse(string guiButton)
		{
			s_mousePressed = true;
			s_guiPressed = guiButton;
		}

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_pressed);
			s_pressed.Clear();
			s_mouseDown = s_mousePressed;
			s_guiButton = s_guiPressed;
			s_mousePressed = false;
			s_guiPressed = null;
		}

		internal static void Reset()
		{
			s_pressed.Clear();
			s_down.Clear();
			s_mousePressed = s_mouseDown = false;
			s_guiPressed = s_guiButton = null;
			s_gyro = new Gyroscope();
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_down.Contains(key);
		}

		// A press goes down and up within its frame.
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_mouseDown;
		}

		/// <summary>
		/// This is always the origin and touchCount is always 0, unlike Unity, which reports the
		/// real pointer and touches.
		/// </summary>
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Gyroscope gyro
		{
			get { return s_gyro; }
		}
	}

	public sealed class Screen
	{
		/// <summary>
		/// The size and dpi are fixed, whereas Unity reports the actual display.
		/// </summary>
		public static int width
		{
			get { return 640; }
		}

		public static int height
		{
			get { return 960; }
		}

		public static float dpi
		{
			get { return 320f; }
		}
	}

	public sealed class Debug
	{
		static void Write(string level, object message)
		{
			Console.Error.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message)
		{
			Write("log", message);
		}

		public static void LogWarning(object message)
		{
			Write("warn", message);
		}

		public static void LogError(object message)
		{
			Write("error", message);
		}

		public static void LogException(Exception exception)
		{
			Write("error", exception);
		}
	}

	public sealed class SystemInfo
	{
		public static string graphicsDeviceName
		{
			get { return "StandIn"; }
		}

		public static bool supportsImageEffects
		{
			get { return false; }
		}
	}

	public struct LayerMask
	{
		static readonly string[] s_builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };

		public int value;

		public static int NameToLayer(string layerName)
		{
			// Only built-in layer names are known here, so any project-defined layer gives -1,
			// unlike Unity.
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_builtin, layerName);
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}
	}

	public struct Ray
	{
		Vector3 m_origin;
		Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_origin; }
			set { m_origin = value; }
		}

		public Vector3 direction
		{
			get { return m_direction; }
			set { m_direction = value.normalized; }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			// This is always the collider's transform, whereas Unity gives the attached
			// rigidbody's transform when there is one.
			get { return collider == null ? null : collider.transform; }
		}
	}
}
