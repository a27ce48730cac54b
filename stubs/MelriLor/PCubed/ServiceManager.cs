// Stand-in for the SDK's game server services (reached as CoreObjectManager.ServiceManager): none before the connection is ready.
using System.Collections.Generic;

namespace MelriLor.PCubed
{
	public class ServiceManager
	{
		internal List<object> services = new List<object>();

		public T GetService<T>() where T : class
		{
			foreach (object service in services)
			{
				if (service is T)
				{
					return (T)service;
				}
			}
			return null;
		}
	}
}
