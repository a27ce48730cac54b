using System.Collections.Generic;

namespace MelriLor.Analytics
{
	public class AnalyticEvent
	{
		public AnalyticEvent(string name)
		{
			Name = name;
			Attributes = new Dictionary<string, string>();
		}

		public string Name { get; private set; }

		public Dictionary<string, string> Attributes { get; private set; }

		public AnalyticEvent AddString(string key, string value)
		{
			Attributes[key] = value;
			return this;
		}
	}
}
