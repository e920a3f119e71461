// Stand-in for the Unity engine's player loop, the part the host program drives: the scene list, the
// frame (Start once, FixedUpdate, Update, then the camera callbacks) and calling a script's method by
// name, private ones too, with a text argument converted to the parameter's type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();

		/// <summary>
		/// Empties the scene, for a new start in the same process.
		/// </summary>
		public static void Clear()
		{
			foreach (GameObject go in scene)
				go.destroyed = true;
			scene.Clear();
		}

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			// In this stub realtimeSinceStartup advances by the given frame time, like Time.time,
			// whereas in Unity it follows the wall clock.
			Time.realtimeSinceStartup += deltaTime;
			foreach (MonoBehaviour script in Running())
			{
				if (!script.started && IsRunning(script))
				{
					script.started = true;
					Send(script, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here, with the frame's deltaTime, whereas
			// Unity runs it at its fixed timestep, zero or more times per frame.
			Call("FixedUpdate");
			Call("Update");
			foreach (Camera camera in Object.FindObjectsOfType<Camera>())
			{
				if (camera.enabled)
				{
					camera.gameObject.SendMessage("OnPreCull");
					camera.gameObject.SendMessage("OnPreRender");
					camera.gameObject.SendMessage("OnPostRender");
				}
			}
			Input.EndFrame();
		}

		public static string PathOf(GameObject go)
		{
			Transform parent = go.transform.parent;
			return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
		}

		/// <summary>
		/// Calls the method on the component when it has one that takes these arguments; answers
		/// whether it had.
		/// </summary>
		public static bool Send(object target, string methodName, params object[] args)
		{
			if (args == null || (args.Length == 1 && args[0] == null))
				args = new object[0];
			for (int pass = 0; pass < 2; pass++)
			{
				for (Type type = target.GetType(); type != null; type = type.BaseType)
				{
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object[] converted;
						if (method.Name == methodName && Fits(method.GetParameters(), args, pass == 1, out converted))
						{
							try
							{
								method.Invoke(target, converted);
							}
							catch (TargetInvocationException e)
							{
								ExceptionDispatchInfo.Capture(e.InnerException).Throw();
							}
							return true;
						}
					}
				}
			}
			return false;
		}

		private static bool Fits(ParameterInfo[] parameters, object[] args, bool convert, out object[] converted)
		{
			converted = new object[args.Length];
			if (parameters.Length != args.Length)
				return false;
			for (int i = 0; i < args.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				if (type.IsInstanceOfType(args[i]))
					converted[i] = args[i];
				else if (!convert)
					return false;
				else
				{
					try
					{
						converted[i] = type.IsEnum ? Enum.Parse(type, args[i].ToString()) : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
					}
					catch
					{
						return false;
					}
				}
			}
			return true;
		}

		internal static void Notify(GameObject go, string methodName)
		{
			foreach (Component component in go.components.ToArray())
			{
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && behaviour.enabled)
					Send(behaviour, methodName);
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
					Notify(child.gameObject, methodName);
			}
		}

		internal static void Remove(GameObject go)
		{
			go.destroyed = true;
			scene.Remove(go);
			foreach (Transform child in go.transform)
				Remove(child.gameObject);
		}

		private static void Call(string methodName)
		{
			foreach (MonoBehaviour script in Running())
			{
				if (IsRunning(script))
					Send(script, methodName);
			}
		}

		private static bool IsRunning(MonoBehaviour script)
		{
			return script.enabled && script.gameObject.activeInHierarchy && script.gameObject.components.Contains(script);
		}

		private static List<MonoBehaviour> Running()
		{
			return new List<MonoBehaviour>(Object.FindObjectsOfType<MonoBehaviour>());
		}
	}
}
