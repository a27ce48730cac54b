// Stand-in for Unity's Debug: log lines go to standard error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		// A release build.
		public static bool isDebugBuild
		{
			get { return false; }
		}

		// Stand-in only: every error logged (exceptions thrown by the scripts among them), for the tests.
		public static readonly List<string> Errors = new List<string>();

		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Errors.Add(message.ToString());
			Console.Error.WriteLine("Error: " + message);
		}
	}
}
