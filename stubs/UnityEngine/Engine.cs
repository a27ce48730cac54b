// Stand-in for Unity's player loop (stand-in only): one Step runs a frame; keeps the live objects, behaviours and coroutines.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static double time;
		static List<Action> next_frame = new List<Action>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static int FrameCount { get; private set; }

		public static void Step(float deltaTime)
		{
			FrameCount++;
			time += deltaTime;
			Time.deltaTime = deltaTime;
			Input.BeginFrame();

			List<Action> actions = next_frame;
			next_frame = new List<Action>();
			foreach (Action action in actions)
			{
				action();
			}

			objects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			MonoBehaviour[] frame_behaviours = behaviours.ToArray();
			foreach (MonoBehaviour behaviour in frame_behaviours)
			{
				if (behaviour.awoken && !behaviour.started && IsRunning(behaviour))
				{
					behaviour.started = true;
					CallByName(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in frame_behaviours)
			{
				if (behaviour.started && IsRunning(behaviour))
				{
					CallByName(behaviour, "Update");
				}
			}

			coroutines.RemoveAll(c => c.done);
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.done && coroutine.IsDue())
				{
					coroutine.Resume();
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.done && coroutine.wait is WaitForEndOfFrame)
				{
					coroutine.Resume();
				}
			}
			Input.EndFrame();
		}

		static bool IsRunning(MonoBehaviour behaviour)
		{
			return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		internal static void NextFrame(Action action)
		{
			next_frame.Add(action);
		}

		// After a change of the hierarchy: Awake what became active, stop the coroutines of what became inactive.
		internal static void Refresh(GameObject go)
		{
			Awaken(go);
			StopInactiveCoroutines();
		}

		static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in go.components.ToArray())
			{
				if (component is MonoBehaviour behaviour && !behaviour.awoken && !behaviour.destroyed)
				{
					behaviour.awoken = true;
					CallByName(behaviour, "Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Awaken(child.gameObject);
			}
		}

		internal static void StopInactiveCoroutines()
		{
			foreach (Coroutine coroutine in coroutines)
			{
				if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
				{
					coroutine.done = true;
				}
			}
		}

		static void CallByName(MonoBehaviour behaviour, string method_name)
		{
			MethodInfo method = FindMethod(behaviour.GetType(), method_name, false);
			if (method != null && method.GetParameters().Length == 0)
			{
				Call(behaviour, method, null);
			}
		}

		// The most-derived method of that name, whatever its access, taking no parameter or one (preferred when with_value).
		// Stand-in only: public for the player, whose buttons call methods as SendMessage does.
		public static MethodInfo FindMethod(Type type, string method_name, bool with_value)
		{
			var key = (type, method_name, with_value);
			if (methods.TryGetValue(key, out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = method.Name == method_name ? method.GetParameters().Length : 2;
					if (count < 2 && (found == null || count == (with_value ? 1 : 0)))
					{
						found = method;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		// Calls a script method as Unity does: an exception is logged and the game goes on.
		internal static void Call(object target, MethodInfo method, object[] args)
		{
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}
