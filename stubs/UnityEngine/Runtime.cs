// Stand-in for the Unity engine's runtime services: Debug, Time (set by the frame loop), Input (set by
// the host), Resources (builders the host registers) and PlayerPrefs (kept in memory).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float realtimeSinceStartup;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		private static bool held;
		private static bool down;
		private static bool up;

		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonDown(int button) { return down; }
		public static bool GetMouseButtonUp(int button) { return up; }

		/// <summary>
		/// The host presses or lets go; the press or release is seen for one frame.
		/// </summary>
		public static void SetMouseButton(bool pressed)
		{
			down = pressed && !held;
			up = !pressed && held;
			held = pressed;
		}

		internal static void EndFrame()
		{
			down = false;
			up = false;
		}
	}

	public static class Resources
	{
		private static Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();

		public static void Register(string path, Func<Object> builder)
		{
			builders[path] = builder;
		}

		public static Object Load(string path)
		{
			Func<Object> builder;
			return builders.TryGetValue(path, out builder) ? builder() : null;
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}
}
