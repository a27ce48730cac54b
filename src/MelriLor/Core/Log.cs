namespace MelriLor.Core
{
	public static class Log
	{
		public static void Debug(string format, params object[] args)
		{
			UnityEngine.Debug.Log(Format(format, args));
		}

		public static void Warning(string format, params object[] args)
		{
			UnityEngine.Debug.LogWarning(Format(format, args));
		}

		// Most callers pass a finished message that may hold braces: format only when there are arguments.
		static string Format(string format, object[] args)
		{
			return args.Length > 0 ? string.Format(format, args) : format;
		}
	}
}
