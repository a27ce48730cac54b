using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace FourLetters.Tests
{
	// Runs a test body as a new start of the app: the game's assemblies (and this one) are loaded afresh, so no
	// static state of the engine, the singletons or the stand-ins carries over from another test or start.
	// The body must not capture locals: hand it what it needs through the argument.
	public static class App
	{
		static readonly string[] fresh_assemblies = { "FourLetters", "UnityEngine", "FourLetters.Player", "FourLetters.Tests" };

		public static void Run(Action body)
		{
			Invoke(body.Method, new object[0]);
		}

		public static void Run(Action<string> body, string argument)
		{
			Invoke(body.Method, new object[] { argument });
		}

		public static string NewDataFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "fourletters-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		static void Invoke(MethodInfo method, object[] arguments)
		{
			Assembly tests = new FreshContext().LoadFromAssemblyName(typeof(App).Assembly.GetName());
			Type type = tests.GetType(method.DeclaringType.FullName, true);
			MethodInfo fresh_method = type.GetMethod(method.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
			object target = fresh_method.IsStatic ? null : Activator.CreateInstance(type, true);
			try
			{
				fresh_method.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		class FreshContext : AssemblyLoadContext
		{
			protected override Assembly Load(AssemblyName name)
			{
				if (Array.IndexOf(fresh_assemblies, name.Name) < 0)
				{
					return null;
				}
				return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
			}
		}
	}
}
