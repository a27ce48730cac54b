// Stand-in for Unity's Android bridge: records the share intent that the scripts build; starting its chooser
// records the intent and, on the next frame, answers "SocialShareListener" with OnPostSent("android") as the share would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		const string ExtraIntent = "android.intent.extra.INTENT";

		// Stand-in only: the intents given to startActivity (for a chooser: the intent it offers).
		public static List<AndroidJavaObject> StartedActivities { get; } = new List<AndroidJavaObject>();

		public AndroidJavaObject(string className, params object[] args)
		{
			if (className == "android.content.Intent" && args.Length > 0)
			{
				Action = (string)args[0];
			}
		}

		// Stand-in only: an intent's action, extras and MIME type.
		public string Action { get; }
		public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();
		public string Type { get; private set; }

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "startActivity")
			{
				var intent = (AndroidJavaObject)args[0];
				StartedActivities.Add(intent.Extras.TryGetValue(ExtraIntent, out object offered) ? (AndroidJavaObject)offered : intent);
				Engine.NextFrame(() => GameObject.Find("SocialShareListener")?.SendMessage("OnPostSent", "android"));
			}
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (methodName == "putExtra")
			{
				Extras[(string)args[0]] = args[1];
			}
			else if (methodName == "setType")
			{
				Type = (string)args[0];
			}
			return (ReturnType)(object)this;
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			AndroidJavaObject result;
			if (methodName == "createChooser")
			{
				result = new AndroidJavaObject("android.content.Intent", "android.intent.action.CHOOSER");
				result.Extras[ExtraIntent] = args[0];
				result.Extras["android.intent.extra.TITLE"] = args[1];
			}
			else
			{
				result = new AndroidJavaObject("android.net.Uri", args[0]);
			}
			return (ReturnType)(object)result;
		}

		// Stand-in: no Java reference to release.
		public void Dispose()
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return (FieldType)(object)new AndroidJavaObject("android.app.Activity");
		}
	}
}
