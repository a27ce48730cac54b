using UnityEngine;

namespace MelriLor.Core
{
	public static class Parameters
	{
		public const string UnknownParamString = "unknown";

		public static string OS
		{
			get { return Application.platform.ToString(); }
		}

		public static string OsVersion
		{
			get { return SystemInfo.operatingSystem; }
		}

		public static string DeviceName
		{
			get { return SystemInfo.deviceModel; }
		}

		public static string Locale
		{
			get { return Application.systemLanguage.ToString(); }
		}

		public static string AppShortName
		{
			get { return "FL"; }
		}

		public static string AppVersion
		{
			get { return string.IsNullOrEmpty(Application.version) ? UnknownParamString : Application.version; }
		}
	}
}
